/*
 * Lists the unmet requirements for raising a skill to its next level, one RequirementBlockItem per
 * requirement, each preceded by a 6-unit vertical spacer. The list is rebuilt whenever the block
 * becomes visible and whenever HeroSkillUpdated fires. UpdateView hides the block when the upgrade
 * check finds no requirements.
 */
using EZData;

using DictionaryInfo;
using Braredex.Vikings.Server.API;
using UnityEngine;

public class HeroSkillRequirementBlock : BaseBlock
{
    private readonly Property<string> _privateRequirementsTextProperty = new Property<string>();

    public HeroSkillRequirementBlock()
        : base("Hero/HeroSkillRequirementBlock")
    {
    }

    public Property<string> RequirementsTextProperty
    {
        get
        {
            return _privateRequirementsTextProperty;
        }
    }

    public string RequirementsText
    {
        get
        {
            return RequirementsTextProperty.GetValue();
        }
        set
        {
            RequirementsTextProperty.SetValue(value);
        }
    }

    public HumanDataProvider HumanProvider { get; protected set; }

    public override Transform ContentTransform
    {
        get
        {
            return Find("Table");
        }
    }

    /// <summary>
    /// Rebuilds the list, then makes the block visible.
    /// </summary>
    protected override void HeroSkillUpdated()
    {
        base.HeroSkillUpdated();
        UpdateView();
        Visible = true;
    }

    protected override void VisibleChanged()
    {
        base.VisibleChanged();
        if (Visible)
        {
            UpdateView();
        }
    }

    /// <summary>
    /// The provider is resolved before the Data null check, so HumanProvider is set even when
    /// UpdateView returns early.
    /// </summary>
    protected virtual void UpdateView()
    {
        HumanProvider = Data != null ? Data.HumanProvider : null;
        if (HumanProvider == null)
        {
            HumanProvider = UserHeroDataProvider.Instance;
        }

        if (Data == null)
        {
            return;
        }

        // Old rows are removed first, so a refresh does not add the same requirements twice.
        CleanChilds();
        int skillId = Data.SkillId;
        IHumanSkill dictSkill = null;
        HumanProvider.TryGetDictionarySkillById(skillId, out dictSkill);
        int skillLevel = 0;
        if (HumanProvider.SkillsLevels.ContainsKey(skillId))
        {
            skillLevel = HumanProvider.SkillsLevels[skillId];
        }

        // The next level is clamped to MaxLevel. With MaxLevel 4: level 2 gives 3, and level 3 or
        // 4 gives 4.
        int nextLevel = skillLevel + 1 < dictSkill.MaxLevel ? skillLevel + 1 : dictSkill.MaxLevel;
        RequirementsText = string.Format(HumanProvider.TextProvider.SkillRequirementText, nextLevel);
        // Unlike the improve block's check, this one also takes the city id and returns a
        // Condition whose Requirements are listed below.
        Condition problem = DataHelper.GetHumanSkillUpgradeProblems(skillId, nextLevel, HumanProvider, Data.CityId);
        // With no problem or an empty requirement list there is nothing to show, so the block
        // hides itself and builds no rows.
        if (problem == null || problem.Requirements.Count == 0)
        {
            Visible = false;
            return;
        }

        foreach (RequirementBase r in problem.Requirements)
        {
            AddChild<VBorderSpacingControl>(new VBorderSpacingControl(6), -1);
            AddChild<RequirementBlockItem>(IoCSetup.Resolve<RequirementBlockItem>(r), -1);
        }
    }
}
