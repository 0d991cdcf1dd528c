/*
 * Shows a skill's current and next-level bonus together with a message that there are not enough
 * points, with no improve action. CreateControls picks the provider from the panel data or falls
 * back to UserHeroDataProvider.Instance, then refreshes once before subscribing to Changed. Each
 * Changed event re-runs UpdateControls, which re-reads the skill id from Data. Clean removes the
 * subscription. Unlike the improve block, single-level skills get no special text here, so bonuses
 * are always shown as numbers.
 */
using DictionaryInfo;
using EZData;
using Braredex.Vikings.Server.API;
using UnityEngine;

public class HeroSkillNoPointsBlock : BaseBlock
{
    private int SkillId;

    private readonly Property<string> _privateBlockCaptionTextProperty = new Property<string>();

    private readonly Property<string> _privateCurrentLevelBonusTextProperty = new Property<string>();

    private readonly Property<string> _privateNextLevelBonusTextProperty = new Property<string>();

    private readonly Property<string> _privateDescriptionProperty = new Property<string>();

    private readonly Property<string> _privateNoPointsDescriptionProperty = new Property<string>();

    public HeroSkillNoPointsBlock(string prefabPath = "Hero/HeroSkillNoPointsBlock")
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

    public Property<string> NoPointsDescriptionProperty
    {
        get
        {
            return _privateNoPointsDescriptionProperty;
        }
    }

    public string NoPointsDescription
    {
        get
        {
            return NoPointsDescriptionProperty.GetValue();
        }
        set
        {
            NoPointsDescriptionProperty.SetValue(value);
        }
    }

    public HumanDataProvider HumanProvider { get; protected set; }

    protected override void CreateControls()
    {
        base.CreateControls();
        HumanProvider = Data.HumanProvider;
        if (HumanProvider == null)
        {
            HumanProvider = UserHeroDataProvider.Instance;
        }

        UpdateControls();
        HumanProvider.Changed += new EmptyHandler(HumanChangedHandler);
    }

    private void HumanChangedHandler()
    {
        UpdateControls();
    }

    public override void Clean()
    {
        base.Clean();
        HumanProvider.Changed -= new EmptyHandler(HumanChangedHandler);
    }

    protected override void UpdateControls()
    {
        // Read again on every refresh instead of being cached in CreateControls.
        SkillId = Data.SkillId;
        IHumanSkill dictSkill = null;
        HumanProvider.TryGetDictionarySkillById(SkillId, out dictSkill);
        // A skill with no entry in SkillsLevels is treated as level 0, and then the current bonus
        // is 0 without reading level.Value.
        int skillLevel = 0;
        if (HumanProvider.SkillsLevels.ContainsKey(SkillId))
        {
            skillLevel = HumanProvider.SkillsLevels[SkillId];
        }

        IHumanSkillLevel level = null;
        dictSkill.TryGetLevelById(skillLevel, out level);
        float currentBonus = skillLevel > 0 ? level.Value : 0.0f;
        // The next level is clamped to MaxLevel. With MaxLevel 3, level 1 gives 2 and level 2
        // gives 3, and so does level 3, so at the cap the caption repeats the maximum level.
        int nextLevel = skillLevel + 1 < dictSkill.MaxLevel ? skillLevel + 1 : dictSkill.MaxLevel;
        IHumanSkillLevel nextLevelObject = null;
        dictSkill.TryGetLevelById(nextLevel, out nextLevelObject);
        // If the dictionary has no record for the next level, the next bonus shows the same value
        // as the current bonus.
        float nextBonus = nextLevelObject != null ? nextLevelObject.Value : currentBonus;

        // The caption format receives the clamped next level as its only argument.
        BlockCaptionText = string.Format(HumanProvider.TextProvider.SkillImprovementCaption, nextLevel);
        Description = HumanProvider.TextProvider.GetSkillDescription(SkillId, true);
        // The percent flag decides whether both values go through Helper.FormatPercent or are
        // shown as raw float strings.
        if (dictSkill.IsPercentValue)
        {
            CurrentLevelBonusText = Helper.FormatPercent(currentBonus.ToString());
            NextLevelBonusText = Helper.FormatPercent(nextBonus.ToString());
        }
        else
        {
            CurrentLevelBonusText = currentBonus.ToString();
            NextLevelBonusText = nextBonus.ToString();
        }

        // HumanType 2 gets the doctrine-points message; every other type gets the skill-points
        // message.
        if (HumanProvider.HumanType == 2)
        {
            NoPointsDescription = Language.Advisor.NotEnoughDoctrinePoints;
        }
        else
        {
            NoPointsDescription = Language.PalaceWarrior_AnySkill_Screen.NotEnoughSkillPoints;
        }
    }
}
