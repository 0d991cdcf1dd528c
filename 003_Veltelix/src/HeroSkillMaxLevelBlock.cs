/*
 * Shows the description and current bonus of a skill, with no next-level or learn controls.
 * CreateControls uses the provider from the panel data if there is one. Otherwise it uses the
 * hero-set provider when "setId" is positive, or the user hero provider when it is not. It then
 * refreshes once and subscribes to Changed, so every later change refreshes again. UpdateControls
 * re-reads the skill id from Data each time. Clean removes the subscription.
 */
using DictionaryInfo;
using EZData;
using Braredex.Vikings.Server.API;
using UnityEngine;

public class HeroSkillMaxLevelBlock : BaseBlock
{
    private int SkillId;
    /// <summary>
    /// Read from the panel data key "setId" in CreateControls; a positive value selects the per-set
    /// provider when no provider is given.
    /// </summary>
    public int SetId;

    private readonly Property<string> _privateCurrentLevelBonusTextProperty = new Property<string>();
    private readonly Property<string> _privateDescriptionProperty = new Property<string>();

    public HeroSkillMaxLevelBlock(string prefabPath = "Hero/HeroSkillMaxLevelBlock")
        : base(prefabPath)
    {
    }

    public Property<string> CurrentLevelBonusTextProperty
    {
        get
        {
            return _privateCurrentLevelBonusTextProperty;
        }
    }

    public string CurrentLevelBonusText
    {
        get
        {
            return CurrentLevelBonusTextProperty.GetValue();
        }
        set
        {
            CurrentLevelBonusTextProperty.SetValue(value);
        }
    }

    public Property<string> DescriptionProperty
    {
        get
        {
            return _privateDescriptionProperty;
        }
    }

    public string Description
    {
        get
        {
            return DescriptionProperty.GetValue();
        }
        set
        {
            DescriptionProperty.SetValue(value);
        }
    }

    public HumanDataProvider HumanProvider { get; protected set; }

    protected override void CreateControls()
    {
        base.CreateControls();
        SetId = Data.Get<int>("setId");
        HumanProvider = Data.HumanProvider;
        if (HumanProvider == null)
        {
            if (SetId > 0)
            {
                HumanProvider = UserHeroSetDataProvider.InstanceForSetId(SetId);
            }
            else
            {
                HumanProvider = UserHeroDataProvider.Instance;
            }
        }

        UpdateControls();
        HumanProvider.Changed += new EmptyHandler(HumanChangedHandler);
    }

    public override void Clean()
    {
        base.Clean();
        HumanProvider.Changed -= new EmptyHandler(HumanChangedHandler);
    }

    private void HumanChangedHandler()
    {
        UpdateControls();
    }

    protected override void UpdateControls()
    {
        // Re-read on every refresh, so a change to Data.SkillId shows up on the next Changed
        // event.
        SkillId = Data.SkillId;
        IHumanSkill dictSkill = null;
        HumanProvider.TryGetDictionarySkillById(SkillId, out dictSkill);
        int skillLevel = 0;
        if (HumanProvider.SkillsLevels.ContainsKey(SkillId))
        {
            skillLevel = HumanProvider.SkillsLevels[SkillId];
        }

        IHumanSkillLevel level = null;
        dictSkill.TryGetLevelById(skillLevel, out level);
        // A missing entry in SkillsLevels means level 0, which shows 0 and never reads
        // level.Value.
        float currentBonus = skillLevel > 0 ? level.Value : 0.0f;
        Description = HumanProvider.TextProvider.GetSkillDescription(SkillId, true);
        // A single-level skill always shows the mastered text, whatever skillLevel is. Multi-level
        // skills show the number, as a percent when IsPercentValue is set.
        if (dictSkill.MaxLevel == 1)
        {
            FixTextBindingFormat();
            CurrentLevelBonusText = Language.Advisor.SkillMastered;
        }
        else
        {
            if (dictSkill.IsPercentValue)
            {
                CurrentLevelBonusText = Helper.FormatPercent(currentBonus.ToString());
            }
            else
            {
                CurrentLevelBonusText = currentBonus.ToString();
            }
        }
    }

    /// <summary>
    /// Empty hook that subclasses override; it runs before the mastered text is set.
    /// </summary>
    protected virtual void FixTextBindingFormat()
    {
    }
}
