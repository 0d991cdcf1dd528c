/*
 * Shows one skill's current and next-level bonus, the number of free points, and whether the skill
 * can be improved, and sends the upgrade request when the improve button is clicked.
 * CreateControls takes the skill id and data provider from the panel data, falls back to
 * UserHeroDataProvider.Instance, subscribes to the provider's Changed event and fills the bound
 * properties through UpdateControls. ImproveClick sets heroSkillImproveWaiting so that repeat
 * clicks are ignored until a Changed event clears the flag and triggers a refresh. Each refresh
 * ends with CheckHeroSkillRequirement, which leaves the panel once the skill reaches the
 * "requiredLevel" given in the panel data. Clean removes the subscription.
 */
using DictionaryInfo;
using EZData;
using Braredex.Vikings.Server.API;
using UnityEngine;

public class HeroSkillImproveBlock : BaseBlock
{
    /// <summary>
    /// True from an improve click until the next Changed event, and also after
    /// CheckHeroSkillRequirement has called PanelManager.Back; while it is true, clicks and the
    /// required-level check do nothing.
    /// </summary>
    private bool heroSkillImproveWaiting;

    /// <summary>
    /// Copied from Data once, in CreateControls; UpdateControls reads this copy rather than
    /// Data.SkillId.
    /// </summary>
    private int SkillId;

    /// <summary>
    /// Each Property&lt;T&gt; field backs a pair of public members: the Property object itself and
    /// a plain get/set accessor that reads or writes its value.
    /// </summary>
    private readonly Property<string> _privateBlockCaptionTextProperty = new Property<string>();

    private readonly Property<string> _privateCurrentLevelBonusTextProperty = new Property<string>();

    private readonly Property<string> _privateNextLevelBonusTextProperty = new Property<string>();

    private readonly Property<int> _privateLevelBonusFontSizeProperty = new Property<int>();

    private readonly Property<string> _privatePointsPriceTextProperty = new Property<string>();

    private readonly Property<string> _privateImproveBtnTextProperty = new Property<string>();

    private readonly Property<string> _privateDescriptionProperty = new Property<string>();

    private readonly Property<bool> _privateCanLearnProperty = new Property<bool>();

    public HeroSkillImproveBlock(string prefabPath = "Hero/HeroSkillImproveBlock")
        : base(prefabPath)
    {
    }

    public Property<string> BlockCaptionTextProperty
    {
        get
        {
            return _privateBlockCaptionTextProperty;
        }
    }

    public string BlockCaptionText
    {
        get
        {
            return BlockCaptionTextProperty.GetValue();
        }
        set
        {
            BlockCaptionTextProperty.SetValue(value);
        }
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

    public Property<string> NextLevelBonusTextProperty
    {
        get
        {
            return _privateNextLevelBonusTextProperty;
        }
    }

    public string NextLevelBonusText
    {
        get
        {
            return NextLevelBonusTextProperty.GetValue();
        }
        set
        {
            NextLevelBonusTextProperty.SetValue(value);
        }
    }

    public Property<int> LevelBonusFontSizeProperty
    {
        get
        {
            return _privateLevelBonusFontSizeProperty;
        }
    }

    public int LevelBonusFontSize
    {
        get
        {
            return LevelBonusFontSizeProperty.GetValue();
        }
        set
        {
            LevelBonusFontSizeProperty.SetValue(value);
        }
    }

    public Property<string> PointsPriceTextProperty
    {
        get
        {
            return _privatePointsPriceTextProperty;
        }
    }

    public string PointsPriceText
    {
        get
        {
            return PointsPriceTextProperty.GetValue();
        }
        set
        {
            PointsPriceTextProperty.SetValue(value);
        }
    }

    public Property<string> ImproveBtnTextProperty
    {
        get
        {
            return _privateImproveBtnTextProperty;
        }
    }

    public string ImproveBtnText
    {
        get
        {
            return ImproveBtnTextProperty.GetValue();
        }
        set
        {
            ImproveBtnTextProperty.SetValue(value);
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

    public Property<bool> CanLearnProperty
    {
        get
        {
            return _privateCanLearnProperty;
        }
    }

    public bool CanLearn
    {
        get
        {
            return CanLearnProperty.GetValue();
        }
        set
        {
            CanLearnProperty.SetValue(value);
        }
    }

    public HumanDataProvider HumanProvider { get; protected set; }

    /// <summary>
    /// Font size for numeric bonus texts; UpdateControls uses it for skills with more than one
    /// level, and subclasses may override it.
    /// </summary>
    protected virtual int SkillLevelBonusFontSize
    {
        get
        {
            return 30;
        }
    }

    /// <summary>
    /// Smaller font size for the mastered and not-mastered texts that replace the numbers when a
    /// skill has exactly one level.
    /// </summary>
    protected virtual int MasteredSkillLevelBonusFontSize
    {
        get
        {
            return 20;
        }
    }

    /// <summary>
    /// SkillId and HumanProvider must be assigned before UpdateControls runs, because it reads
    /// both. The Changed subscription is made before the first refresh.
    /// </summary>
    protected override void CreateControls()
    {
        base.CreateControls();
        SkillId = Data.SkillId;
        HumanProvider = Data.HumanProvider;
        if (HumanProvider == null)
        {
            HumanProvider = UserHeroDataProvider.Instance;
        }

        HumanProvider.Changed += new EmptyHandler(HeroChangedHandler);
        UpdateControls();
    }

    /// <summary>
    /// C# removes a delegate by matching its target and method, so this new delegate unsubscribes
    /// the one added in CreateControls. Without this, the provider would keep calling into a
    /// cleaned block.
    /// </summary>
    public override void Clean()
    {
        base.Clean();
        HumanProvider.Changed -= new EmptyHandler(HeroChangedHandler);
    }

    /// <summary>
    /// The flag is set before the request goes out, so a second click before any Changed event
    /// returns early and sends nothing.
    /// </summary>
    public virtual void ImproveClick()
    {
        if (heroSkillImproveWaiting)
        {
            return;
        }

        heroSkillImproveWaiting = true;
        SoundManager.Instance.PlaySoundByName("skill_up", string.Empty, null);
        HumanProvider.SendSkillUpgradeToServer(Data.CityId, Data.SkillId);
    }

    /// <summary>
    /// Any Changed event clears the waiting flag, not only the one that follows an upgrade. This
    /// re-enables clicks and recomputes every text.
    /// </summary>
    private void HeroChangedHandler()
    {
        heroSkillImproveWaiting = false;
        UpdateControls();
    }

    /// <summary>
    /// A skill with no entry in SkillsLevels counts as level 0, and level 0 shows a bonus of 0
    /// without reading level.Value. nextLevel is clamped to MaxLevel. With MaxLevel 5: level 2
    /// gives 3, level 4 gives 5, and level 5 stays at 5. At the cap the "next" bonus therefore
    /// equals the current one.
    /// </summary>
    protected override void UpdateControls()
    {
        base.UpdateControls();
        IHumanSkill dictSkill = null;
        HumanProvider.TryGetDictionarySkillById(SkillId, out dictSkill);
        int skillLevel = 0;
        if (HumanProvider.SkillsLevels.ContainsKey(SkillId))
        {
            skillLevel = HumanProvider.SkillsLevels[SkillId];
        }

        IHumanSkillLevel level = null;
        dictSkill.TryGetLevelById(skillLevel, out level);
        float currentBonus = skillLevel > 0 ? level.Value : 0.0f;
        int nextLevel = skillLevel + 1 < dictSkill.MaxLevel ? skillLevel + 1 : dictSkill.MaxLevel;
        IHumanSkillLevel nextLevelObject = null;
        dictSkill.TryGetLevelById(nextLevel, out nextLevelObject);
        // If the dictionary has no record for nextLevel, the next bonus falls back to the current
        // bonus rather than failing.
        float nextBonus = nextLevelObject != null ? nextLevelObject.Value : currentBonus;
        BlockCaptionText = string.Format(HumanProvider.TextProvider.SkillImprovementCaption, nextLevel);
        Description = HumanProvider.TextProvider.GetSkillDescription(SkillId, true);
        // Skills with a single level show the not-mastered and mastered texts in place of numbers.
        // FixTextBindingFormat runs first so a subclass can change its bindings before these texts
        // are set.
        if (dictSkill.MaxLevel == 1)
        {
            FixTextBindingFormat();
            CurrentLevelBonusText = Language.Advisor.SkillNotMastered;
            NextLevelBonusText = Language.Advisor.SkillMastered;
            LevelBonusFontSize = MasteredSkillLevelBonusFontSize;
        }
        else
        {
            if (dictSkill.IsPercentValue)
            {
                // Percent skills send the float's default ToString through Helper.FormatPercent;
                // other skills show the raw number.
                CurrentLevelBonusText = Helper.FormatPercent(currentBonus.ToString());
                NextLevelBonusText = Helper.FormatPercent(nextBonus.ToString());
            }
            else
            {
                CurrentLevelBonusText = currentBonus.ToString();
                NextLevelBonusText = nextBonus.ToString();
            }

            LevelBonusFontSize = SkillLevelBonusFontSize;
        }

        // GetHumanSkillRequirementProblems returns true when there are problems, so the result is
        // negated. It is checked against nextLevel, not the current level.
        bool hasReqs = !DataHelper.GetHumanSkillRequirementProblems(SkillId, nextLevel, HumanProvider);
        int freePointsAvailable = HumanProvider.GetFreeSkillPointsForSkill(dictSkill);
        // All three conditions must hold. For example, level 5 of MaxLevel 5 gives false even with
        // points left, and 0 free points gives false even below the cap.
        CanLearn = hasReqs && skillLevel < dictSkill.MaxLevel && freePointsAvailable > 0;
        // Shows the count of free points available for this skill, computed from the dictionary
        // skill.
        PointsPriceText = freePointsAvailable.ToString();
        ImproveBtnText = Language.Common.Improve;
        // Runs last, so all texts are already refreshed if the panel is about to be left.
        CheckHeroSkillRequirement(skillLevel);
    }

    /// <summary>
    /// Does nothing while a request is pending. Otherwise, with requiredLevel 3 and the skill now
    /// at 3 or higher, it sets the flag and goes back one panel. A requiredLevel of 0 or below
    /// turns the check off.
    /// </summary>
    private void CheckHeroSkillRequirement(int currentLevel)
    {
        if (heroSkillImproveWaiting)
        {
            return;
        }

        var desSkillLvl = Data.Get<int>("requiredLevel");
        if (desSkillLvl > 0 && currentLevel >= desSkillLvl)
        {
            heroSkillImproveWaiting = true;
            PanelManager.Back();
            return;
        }
    }

    /// <summary>
    /// Empty hook that subclasses override. It is called only for single-level skills, just before
    /// their texts are assigned.
    /// </summary>
    protected virtual void FixTextBindingFormat()
    {
    }
}
