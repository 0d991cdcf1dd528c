/*
 * Explains that energy is too low to attack the invaders and offers three ways out. The research
 * button opens the research screen on one of two rituals, picked by whether the disease ritual is
 * at its maximum level. The skills button opens the details of the first hero skill of the
 * counselor-mission type, and close goes back. CreateControls only sets the localized texts.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using Braredex.Vikings.Server.API.Dictionary;

using Data;
using static Language;
using EZData;
using DictionaryInfo;


class NotStudiedResearchBlock : DynamicControl
{
    #region Properties

    private readonly Property<string> _privateErrorTextProperty = new Property<string>();

    private readonly Property<string> _privateResearchButtonTextProperty = new Property<string>();

    private readonly Property<string> _privateSkillsButtonTextProperty = new Property<string>();

    private readonly Property<string> _privateCloseButtonTextProperty = new Property<string>();

    public NotStudiedResearchBlock() : base("Monsters/NotStudiedResearchBlock")
    {
    }

    public Property<string> ErrorTextProperty
    {
        get { return _privateErrorTextProperty; }
    }

    public string ErrorText
    {
        get { return ErrorTextProperty.GetValue(); }
        set { ErrorTextProperty.SetValue(value); }
    }

    public Property<string> ResearchButtonTextProperty
    {
        get { return _privateResearchButtonTextProperty; }
    }

    public string ResearchButtonText
    {
        get { return ResearchButtonTextProperty.GetValue(); }
        set { ResearchButtonTextProperty.SetValue(value); }
    }

    public Property<string> SkillsButtonTextProperty
    {
        get { return _privateSkillsButtonTextProperty; }
    }

    public string SkillsButtonText
    {
        get { return SkillsButtonTextProperty.GetValue(); }
        set { SkillsButtonTextProperty.SetValue(value); }
    }

    public Property<string> CloseButtonTextProperty
    {
        get { return _privateCloseButtonTextProperty; }
    }

    public string CloseButtonText
    {
        get { return CloseButtonTextProperty.GetValue(); }
        set { CloseButtonTextProperty.SetValue(value); }
    }

    #endregion
    #region Events handlers
    public void ResearchClick()
    {
        // Focuses the disease ritual while the user's level in it is below its maximum; once it is
        // maxed, the fog ritual is shown instead.
        PanelManager.OpenResearches(Data.CityId,
            DataHelper.GetUserResearchLevel(ResearchType.DarkWizardRitualOfDisease) < DataHelper.GetResearch(ResearchType.DarkWizardRitualOfDisease).MaxLevel ? ResearchType.DarkWizardRitualOfDisease : ResearchType.DarkWizardRitualOfFog);
    }
    public void SkillsClick()
    {
        // Opens only the first skill of the matching type in the dictionary's enumeration order.
        // If no skill matches, the click does nothing.
        foreach (var skill in CoreBase.Game.Dictionary.HeroSkills)
        {
            if (skill.Value.Type != HeroSkillsType.castForCounselorMissions) continue;

            // The panel type is resolved through IoCSetup, so a registered subtype of
            // HeroSkillDetailsPanel may open instead.
            PanelManager.Instance.OpenPanel(IoCSetup.ResolveType<HeroSkillDetailsPanel>(), new PanelData()
            {
                CityId = Data.CityId,
                SkillId = skill.Value.Id
            });
            return;
        }
    }
    public void CloseClick()
    {
        PanelManager.Back();
    }


    #endregion

    #region Overrides of DynamicControl

    protected override void CreateControls()
    {
        base.CreateControls();
        // All four texts are fixed localized strings; nothing here depends on the panel data.
        ErrorText = Language.Message.NotEnoughEnergyForAttackInvaders;
        ResearchButtonText = Common.KnowledgeBtn;
        SkillsButtonText = Common.SkillBtn;
        CloseButtonText = Common.Close;

    }

    #endregion
}
