/*
 * Shows one required skill as a row with its icon and a text made of the skill name and the
 * required level. The requirement is given to the constructor. CreateControls looks the skill up
 * in the game dictionary by its id and takes the name from the text provider of the panel data's
 * provider, or of UserHeroDataProvider.Instance when there is none.
 */
using EZData;

using System.Collections.Generic;
using DictionaryInfo;
using Braredex.Vikings.Server.API;
using UnityEngine;

public class HeroSkillRequirementItem : BaseBlock
{
    private readonly HeroSkillRequirement _requirement;

    private readonly Property<Texture2D> _privateIconImageProperty = new Property<Texture2D>();

    private readonly Property<string> _privateTextProperty = new Property<string>();

    public HeroSkillRequirementItem(HeroSkillRequirement requirement)
        : base("Hero/HeroSkillRequirementItem")
    {
        _requirement = requirement;
    }

    public Property<Texture2D> IconImageProperty
    {
        get
        {
            return _privateIconImageProperty;
        }
    }

    public Texture2D IconImage
    {
        get
        {
            return IconImageProperty.GetValue();
        }
        set
        {
            IconImageProperty.SetValue(value);
        }
    }

    public Property<string> TextProperty
    {
        get
        {
            return _privateTextProperty;
        }
    }

    public string Text
    {
        get
        {
            return TextProperty.GetValue();
        }
        set
        {
            TextProperty.SetValue(value);
        }
    }

    protected override void CreateControls()
    {
        base.CreateControls();
        HeroSkill dictSkill = CoreBase.Game.Dictionary.HeroSkills[_requirement.SkillId];
        HumanDataProvider humanProvider = Data.HumanProvider;
        if (humanProvider == null)
        {
            humanProvider = UserHeroDataProvider.Instance;
        }

        // For a requirement at level 3, the text is the skill name followed by "(3 " and the
        // localized level word, closed by ")".
        Text = string.Format("{0} ({1} {2})", humanProvider.TextProvider.GetSkillName(_requirement.SkillId, false), _requirement.Level, Language.PalaceWarrior_AnySkill_Screen.Level);
        // The icon is bound only when the dictionary skill has one; otherwise IconImage keeps its
        // previous value.
        if (dictSkill.Icon != null)
        {
            SetImage(IconImageProperty, dictSkill.Icon, false);
        }
    }
}
