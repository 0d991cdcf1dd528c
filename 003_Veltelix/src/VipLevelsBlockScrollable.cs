/*
 * Builds the data model for a VIP levels panel that shows a window of level labels around the
 * user's current VIP level, a slider thumb and fill, and the points still needed for the next
 * level. CreateControls sets the fixed captions, creates one VipLevelItemContext per visible slot
 * and then calls UpdateBlock. UpdateBlock reads the level dictionary and the user's VIP state and
 * writes every display value. The slots must exist before UpdateBlock runs, because it sizes the
 * window from their count. Two click handlers open further panels and play the shared click sound.
 */
using System.Collections.Generic;
using Braredex.Vikings.Server.API.Dictionary;

public class VipLevelsBlockScrollable : VipAccountBaseBlock
{
    /// <summary>
    /// Each EZData property below is exposed twice: as its property object, and through a plain
    /// value wrapper that calls GetValue and SetValue on it.
    /// </summary>
    private readonly EZData.Property<string> _privateCaptionTextProperty = new EZData.Property<string>();
    private readonly EZData.Property<string> _privateCurrentLevelCaptionTextProperty = new EZData.Property<string>();
    private readonly EZData.Property<string> _privateNextLevelDescriptionTextProperty = new EZData.Property<string>();
    private readonly EZData.Property<string> _privateCurrentLevelTextProperty = new EZData.Property<string>();
    private readonly EZData.Property<string> _privateNextLevelTextProperty = new EZData.Property<string>();
    private readonly EZData.Property<string> _privatePointsValueTextProperty = new EZData.Property<string>();
    private readonly EZData.Property<string> _privateThumbTextProperty = new EZData.Property<string>();
    private readonly EZData.Property<string> _privateGetPointsButtonTextProperty = new EZData.Property<string>();
    private readonly EZData.Property<string> _privateBonusButtonTextProperty = new EZData.Property<string>();
    private readonly EZData.Property<float> _privateForegroundValueProperty = new EZData.Property<float>();
    private readonly EZData.Property<float> _privateThumbValueProperty = new EZData.Property<float>();
    private readonly EZData.Property<bool> _privateCurrentIsActiveProperty = new EZData.Property<bool>();
    private readonly EZData.Property<bool> _privateNextIsActiveProperty = new EZData.Property<bool>();
    private readonly EZData.Property<float> _privatePointsValueProperty = new EZData.Property<float>();
    private readonly EZData.Property<float> _privateStepsValueProperty = new EZData.Property<float>();
    private readonly EZData.Property<bool> _privateIsMaxLevelProperty = new EZData.Property<bool>();
    /// <summary>
    /// Holds one entry per visible slot. CreateControls fills it once, and UpdateBlock relabels the
    /// same entries in place rather than replacing them.
    /// </summary>
    private readonly EZData.Collection<VipLevelItemContext> _privateLevelItems = new EZData.Collection<VipLevelItemContext>(false);

    /// <summary>
    /// The share of the slider that one level slot spans, so slot k sits at k times this value.
    /// With nine slots it is 1/8 = 0.125, which puts the first slot at 0 and the ninth at 1.
    /// </summary>
    protected float _sliderStep;

    public VipLevelsBlockScrollable() : base("BuyVipAccount/LevelsBlock")
    {
        // VisibleLevelsCount is virtual, so a derived class's override is already used here,
        // before that class's constructor body runs. The override must therefore not depend on
        // anything that constructor body sets.
        _sliderStep = 1f / (VisibleLevelsCount - 1);
    }

    public EZData.Property<string> CaptionTextProperty
    {
        get
        {
            return _privateCaptionTextProperty;
        }
    }

    public string CaptionText
    {
        get
        {
            return CaptionTextProperty.GetValue();
        }

        set
        {
            CaptionTextProperty.SetValue(value);
        }
    }

    public EZData.Property<string> CurrentLevelCaptionTextProperty
    {
        get
        {
            return _privateCurrentLevelCaptionTextProperty;
        }
    }

    public string CurrentLevelCaptionText
    {
        get
        {
            return CurrentLevelCaptionTextProperty.GetValue();
        }

        set
        {
            CurrentLevelCaptionTextProperty.SetValue(value);
        }
    }

    public EZData.Property<string> NextLevelDescriptionTextProperty
    {
        get
        {
            return _privateNextLevelDescriptionTextProperty;
        }
    }

    public string NextLevelDescriptionText
    {
        get
        {
            return NextLevelDescriptionTextProperty.GetValue();
        }

        set
        {
            NextLevelDescriptionTextProperty.SetValue(value);
        }
    }

    public EZData.Property<string> CurrentLevelTextProperty
    {
        get
        {
            return _privateCurrentLevelTextProperty;
        }
    }

    public string CurrentLevelText
    {
        get
        {
            return CurrentLevelTextProperty.GetValue();
        }

        set
        {
            CurrentLevelTextProperty.SetValue(value);
        }
    }

    public EZData.Property<string> NextLevelTextProperty
    {
        get
        {
            return _privateNextLevelTextProperty;
        }
    }

    public string NextLevelText
    {
        get
        {
            return NextLevelTextProperty.GetValue();
        }

        set
        {
            NextLevelTextProperty.SetValue(value);
        }
    }

    public EZData.Property<string> PointsValueTextProperty
    {
        get
        {
            return _privatePointsValueTextProperty;
        }
    }

    public string PointsValueText
    {
        get
        {
            return PointsValueTextProperty.GetValue();
        }

        set
        {
            PointsValueTextProperty.SetValue(value);
        }
    }

    public EZData.Property<string> ThumbTextProperty
    {
        get
        {
            return _privateThumbTextProperty;
        }
    }

    public string ThumbText
    {
        get
        {
            return ThumbTextProperty.GetValue();
        }

        set
        {
            ThumbTextProperty.SetValue(value);
        }
    }

    public EZData.Property<string> GetPointsButtonTextProperty
    {
        get
        {
            return _privateGetPointsButtonTextProperty;
        }
    }

    public string GetPointsButtonText
    {
        get
        {
            return GetPointsButtonTextProperty.GetValue();
        }

        set
        {
            GetPointsButtonTextProperty.SetValue(value);
        }
    }

    public EZData.Property<string> BonusButtonTextProperty
    {
        get
        {
            return _privateBonusButtonTextProperty;
        }
    }

    public string BonusButtonText
    {
        get
        {
            return BonusButtonTextProperty.GetValue();
        }

        set
        {
            BonusButtonTextProperty.SetValue(value);
        }
    }

    public EZData.Property<float> ForegroundValueProperty
    {
        get
        {
            return _privateForegroundValueProperty;
        }
    }

    public float ForegroundValue
    {
        get
        {
            return ForegroundValueProperty.GetValue();
        }

        set
        {
            ForegroundValueProperty.SetValue(value);
        }
    }

    public EZData.Property<float> ThumbValueProperty
    {
        get
        {
            return _privateThumbValueProperty;
        }
    }

    public float ThumbValue
    {
        get
        {
            return ThumbValueProperty.GetValue();
        }

        set
        {
            ThumbValueProperty.SetValue(value);
        }
    }

    public EZData.Property<bool> CurrentIsActiveProperty
    {
        get
        {
            return _privateCurrentIsActiveProperty;
        }
    }

    public bool CurrentIsActive
    {
        get
        {
            return CurrentIsActiveProperty.GetValue();
        }

        set
        {
            CurrentIsActiveProperty.SetValue(value);
        }
    }

    public EZData.Property<bool> NextIsActiveProperty
    {
        get
        {
            return _privateNextIsActiveProperty;
        }
    }

    public bool NextIsActive
    {
        get
        {
            return NextIsActiveProperty.GetValue();
        }

        set
        {
            NextIsActiveProperty.SetValue(value);
        }
    }

    public EZData.Property<float> PointsValueProperty
    {
        get
        {
            return _privatePointsValueProperty;
        }
    }

    public float PointsValue
    {
        get
        {
            return PointsValueProperty.GetValue();
        }

        set
        {
            PointsValueProperty.SetValue(value);
        }
    }

    public EZData.Property<float> StepsValueProperty
    {
        get
        {
            return _privateStepsValueProperty;
        }
    }

    public float StepsValue
    {
        get
        {
            return StepsValueProperty.GetValue();
        }

        set
        {
            StepsValueProperty.SetValue(value);
        }
    }

    public EZData.Property<bool> IsMaxLevelProperty
    {
        get
        {
            return _privateIsMaxLevelProperty;
        }
    }

    public bool IsMaxLevel
    {
        get
        {
            return IsMaxLevelProperty.GetValue();
        }

        set
        {
            IsMaxLevelProperty.SetValue(value);
        }
    }

    public EZData.Collection<VipLevelItemContext> LevelItems
    {
        get
        {
            return _privateLevelItems;
        }
    }

    /// <summary>
    /// The number of level slots shown at once. It drives the slider step, StepsValue, how many
    /// item contexts are created and the window width in UpdateBlock. An odd count centres the
    /// current level: with 9 slots, four lie on each side.
    /// </summary>
    protected virtual int VisibleLevelsCount
    {
        get
        {
            return 9;
        }
    }

    protected override void CreateControls()
    {
        base.CreateControls();

        CaptionText = Language.Vip_Dialog.VipLevels;
        GetPointsButtonText = Language.Common.GetPoints;
        BonusButtonText = Language.Vip_Bonuses_Screen.Win_Name;

        StepsValue = VisibleLevelsCount;

        // The slots are created before UpdateBlock because UpdateBlock takes the window half-width
        // from LevelItems.Count and labels each entry by its index.
        for (int i = 0; i < VisibleLevelsCount; i++)
        {
            LevelItems.Add(new VipLevelItemContext());
        }

        UpdateBlock();
    }

    /// <summary>
    /// Opens the VIP points item panel for the user's current city and plays the click sound. The
    /// panel type is passed directly here, while OnBonusClick resolves its type through IoCSetup.
    /// </summary>
    public void OnPointsClick()
    {
        // Packs the values the panel is opened with: the item type and group, the caption and the
        // current city id, each under its own string key.
        var panelData = new PanelData();
        panelData.Set("itemType", ItemType.VipPoints);
        panelData.Set("itemGroup", ItemGroup.WorldMapActionItems);
        panelData.Set("captionName", Language.Vip_Dialog.Connected_Win_Name_PurchaseVipPoints);
        panelData.Set("cityId", CoreBase.Game.User.CurrentCityId);

        PanelManager.Instance.OpenPanel(typeof(VipItemsPanel), panelData);

        SoundManager.Instance.PlaySoundByName("click_base");
    }

    public void OnBonusClick()
    {
        PanelManager.Instance.OpenPanel(IoCSetup.ResolveType<VipAccountInfoPanel>());
        SoundManager.Instance.PlaySoundByName("click_base");
    }

    public override void UpdateBlock()
    {
        // Levels are treated as numbered 1 to Count. The count doubles as the top level and is
        // used directly as a dictionary key below.
        int maxLevelValue = CoreBase.Game.Dictionary.VipLevels.Count;

        var currentVipLevel = CoreBase.Game.User.VipStatusData.Id;

        // The next level is one above the current level, and is held at the top level once the
        // user is there. With 15 levels, level 7 gives 8 and level 15 gives 15.
        int nextLevel = CoreBase.Game.User.VipStatusData.Id < maxLevelValue ? currentVipLevel + 1 : maxLevelValue;

        // This is half the slot count, rounded down by integer division, so 9 slots give 4 labels
        // on each side of the current level.
        var hidedItemsCount = LevelItems.Count / 2;

        var minLevel = currentVipLevel - hidedItemsCount;
        var maxLevel = currentVipLevel + hidedItemsCount;

        // Near the bottom, the window is pinned to start at level 1. For example, current level 2
        // gives -2..6, which shifts to 1..9.
        if (minLevel < 1)
        {
            minLevel = 1;
            maxLevel = minLevel + VisibleLevelsCount - 1;
        }

        // Near the top, the window is pinned to end at the last level. For example, current level
        // 14 of 15 gives 10..18, which shifts to 7..15.
        if (maxLevel > maxLevelValue)
        {
            maxLevel = maxLevelValue;
            minLevel = maxLevel - VisibleLevelsCount + 1;
        }

        // Labels come only from minLevel and the slot index; maxLevel is used only to shift the
        // window. For the 7..15 window, slot 0 reads "7" and slot 8 reads "15".
        for (int i = 0; i < LevelItems.Count; i++)
        {
            VipLevelItemContext item = LevelItems.GetItem(i);
            item.LevelText = (minLevel + i).ToString();
        }

        InitCurrentLevelCaptionText(currentVipLevel);

        // Below the top level, the text pairs the user's points with the next threshold, for
        // example "1,200/5,000". At the top level it shows only the top level's threshold.
        if (currentVipLevel < maxLevelValue)
        {
            PointsValueText = Helper.FormatNumberWithSeparator(CoreBase.Game.User.VipPoints, ",") + "/" + Helper.FormatNumberWithSeparator(CoreBase.Game.Dictionary.VipLevels[nextLevel].Points, ",");
            InitNextLevelDescriptionText(nextLevel, false);
        }
        else
        {
            PointsValueText = Helper.FormatNumberWithSeparator(CoreBase.Game.Dictionary.VipLevels[maxLevelValue].Points, ",");
            InitNextLevelDescriptionText(nextLevel, true);
        }

        IsMaxLevel = currentVipLevel == maxLevelValue;
        // PointsValue must be set before the slider positions, because ForegroundValue is derived
        // from it.
        PointsValue = DataHelper.GetPositionOnCurrentVipSlider(nextLevel);

        // The thumb sits at the current level's slot within the window. For current level 5 in
        // window 1..9, it is 0.125 × 4 = 0.5.
        ThumbValue = _sliderStep * (currentVipLevel - minLevel);
        // The fill extends past the thumb by PointsValue times one slot width. With the thumb at
        // 0.5 and PointsValue at 0.4, it reaches 0.5 + 0.125 × 0.4 = 0.55.
        ForegroundValue = ThumbValue + _sliderStep * PointsValue;

        // Below the top level, the two end labels show the current and next level. At the top they
        // show the last two levels, for example 14 and 15 of 15, while ThumbText still shows the
        // current level.
        int previousLevel = CoreBase.Game.User.VipStatusData.Id < maxLevelValue ? CoreBase.Game.User.VipStatusData.Id : maxLevelValue - 1;

        CurrentLevelText = previousLevel.ToString();
        ThumbText = currentVipLevel.ToString();
        NextLevelText = nextLevel.ToString();

        // This runs after the level values are final. With Active status and a level within
        // 1..Count, exactly one end label is marked. Below the top it is the left label. At the
        // top it is the right label, since only there does nextLevel equal the user's level.
        InitCurrentIsActive(previousLevel);
        InitNextIsActive(nextLevel);
    }

    /// <summary>
    /// Marks the left label only when it holds the user's own level and the VIP status is Active.
    /// </summary>
    protected virtual void InitCurrentIsActive(int previousLevel)
    {
        CurrentIsActive = previousLevel == CoreBase.Game.User.VipStatusData.Id && CoreBase.Game.User.VipStatus == VipStatusType.Active;
    }

    /// <summary>
    /// Marks the right label only when it holds the user's own level, which happens only at the top
    /// level, and the status is Active.
    /// </summary>
    protected virtual void InitNextIsActive(int nextLevel)
    {
        NextIsActive = nextLevel == CoreBase.Game.User.VipStatusData.Id && CoreBase.Game.User.VipStatus == VipStatusType.Active;
    }

    /// <summary>
    /// The localized template is joined into the format string itself, so its {0} receives the
    /// coloured number and any other brace in it is read as a format item. The number is the next
    /// threshold minus the user's points, for example 5,000 − 1,200 gives "3,800". The [RRGGBB] …
    /// [-] codes wrap each part in colour markup.
    /// </summary>
    protected virtual void InitNextLevelDescriptionText(int nextLevel, bool isMaxLevel)
    {
        if (!isMaxLevel)
        {
            NextLevelDescriptionText = string.Format("[E4BB5A]" + Language.Vip_Dialog.YouNeedVipPointsToGetNextLevel + "[-]",
                "[FFE49C]" + Helper.FormatNumberWithSeparator(CoreBase.Game.Dictionary.VipLevels[nextLevel].Points - CoreBase.Game.User.VipPoints, ",") + "[-]");
        }
        else
        {
            NextLevelDescriptionText = "[FFE49C]" + Language.Vip_Dialog.ReachedMaxLevelOfVip + "[-]";
        }
    }

    /// <summary>
    /// Places the coloured level number into the localized caption's {0}, with the caption and the
    /// number wrapped in different colour codes.
    /// </summary>
    protected virtual void InitCurrentLevelCaptionText(int currentLevel)
    {
        CurrentLevelCaptionText = string.Format("[E4BB5A]" + Language.Vip_Dialog.CurrentVipLevel + "[-]", "[FFE49C]" + currentLevel + "[-]");
    }
}
