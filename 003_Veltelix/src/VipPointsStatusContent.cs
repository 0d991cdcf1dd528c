/*
 * Fills a compact VIP progress control, built on the hero spell power bar control, with the user's
 * current level, the next level, a points text and a progress value. CreateControls sets the
 * title, fills all values through UpdateBlock, then subscribes to VIP status changes so the values
 * refresh on every change; Clean removes that subscription. UpdateBlock follows the same level
 * rules as the scrollable levels block, but writes no level window or slider positions.
 */
using Braredex.Vikings.Server.API.Dictionary;

public class VipPointsStatusContent : HeroSpellPowerBarControl
{
    /// <summary>
    /// Each EZData property is exposed both as its property object and through a value wrapper over
    /// GetValue and SetValue.
    /// </summary>
    private readonly EZData.Property<bool> _privateIsActiveProperty = new EZData.Property<bool>();
    private readonly EZData.Property<string> _privateVipCaptionTextProperty = new EZData.Property<string>();
    private readonly EZData.Property<string> _privateCurrentLevelCaptionTextProperty = new EZData.Property<string>();
    private readonly EZData.Property<string> _privateCurrentLevelTextProperty = new EZData.Property<string>();
    private readonly EZData.Property<string> _privateNextLevelTextProperty = new EZData.Property<string>();
    private readonly EZData.Property<string> _privateNextLevelDescriptionTextProperty = new EZData.Property<string>();
    private readonly EZData.Property<string> _privatePointsValueTextProperty = new EZData.Property<string>();
    private readonly EZData.Property<bool> _privateCurrentIsActiveProperty = new EZData.Property<bool>();
    private readonly EZData.Property<bool> _privateNextIsActiveProperty = new EZData.Property<bool>();
    private readonly EZData.Property<float> _privatePointsValueProperty = new EZData.Property<float>();
    private readonly EZData.Property<bool> _privateIsMaxLevelProperty = new EZData.Property<bool>();

    private string _vipCaptionText;
    private string _timerText;

    public VipPointsStatusContent() : base("Vip/VipPointsStatusControl")
    {
    }

    public EZData.Property<bool> IsActiveProperty
    {
        get
        {
            return _privateIsActiveProperty;
        }
    }

    public bool IsActive
    {
        get
        {
            return IsActiveProperty.GetValue();
        }

        set
        {
            IsActiveProperty.SetValue(value);
        }
    }

    public EZData.Property<string> VipCaptionTextProperty
    {
        get
        {
            return _privateVipCaptionTextProperty;
        }
    }

    public string VipCaptionText
    {
        get
        {
            return VipCaptionTextProperty.GetValue();
        }

        set
        {
            VipCaptionTextProperty.SetValue(value);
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

    public override void Clean()
    {
        base.Clean();

        // This removal pairs with the subscription in CreateControls. Without it, the status
        // manager keeps a reference to this control and keeps calling UpdateBlock.
        CoreBase.Game.VipStatusManager.Changed -= VipStatusChangedHandler;
    }

    protected override void CreateControls()
    {
        base.CreateControls();

        Title = Language.Vip_Dialog.Win_Name;

        // Values are filled before subscribing, so the control shows the current state even if no
        // change event follows.
        UpdateBlock();

        CoreBase.Game.VipStatusManager.Changed += VipStatusChangedHandler;
    }

    protected void UpdateBlock()
    {
        // Levels are numbered 1 to Count, so the count is both the top level and a valid
        // dictionary key.
        int maxLevelValue = CoreBase.Game.Dictionary.VipLevels.Count;

        var currentVipLevel = CoreBase.Game.User.VipStatusData.Id;

        // With 10 levels, level 4 gives a next level of 5, while level 10 stays at 10.
        int nextLevel = CoreBase.Game.User.VipStatusData.Id < maxLevelValue ? currentVipLevel + 1 : maxLevelValue;

        InitCurrentLevelCaptionText(currentVipLevel);

        // Below the top level, the text reads points over the next threshold, for example
        // "800/2,000". At the top level only the top threshold is shown.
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

        // IsMaxLevel and the description text follow the same test, the user's level against
        // Count.
        IsMaxLevel = currentVipLevel == maxLevelValue;
        // This is the only progress value here; it is taken from DataHelper for the next level.
        PointsValue = DataHelper.GetPositionOnCurrentVipSlider(nextLevel);

        // At the top level the labels show the last two levels, for example 9 and 10 of 10,
        // instead of 10 and 10.
        int previousLevel = CoreBase.Game.User.VipStatusData.Id < maxLevelValue ? CoreBase.Game.User.VipStatusData.Id : maxLevelValue - 1;

        CurrentLevelText = previousLevel.ToString();
        NextLevelText = nextLevel.ToString();

        // With Active status, exactly one label is marked: the left one below the top level, and
        // the right one at the top level.
        InitCurrentIsActive(previousLevel);
        InitNextIsActive(nextLevel);
    }

    protected virtual void InitCurrentIsActive(int previousLevel)
    {
        // True only when the left label holds the user's own level and the VIP status is Active.
        CurrentIsActive = previousLevel == CoreBase.Game.User.VipStatusData.Id && CoreBase.Game.User.VipStatus == VipStatusType.Active;
    }

    protected virtual void InitNextIsActive(int nextLevel)
    {
        // True only when the right label holds the user's own level, which happens only at the top
        // level.
        NextIsActive = nextLevel == CoreBase.Game.User.VipStatusData.Id && CoreBase.Game.User.VipStatus == VipStatusType.Active;
    }

    protected virtual void InitNextLevelDescriptionText(int nextLevel, bool isMaxLevel)
    {
        if (!isMaxLevel)
        {
            // The localized template becomes the format string, and its {0} receives the coloured
            // count of missing points. For example, a threshold of 2,000 with 800 points gives
            // "1,200".
            NextLevelDescriptionText = string.Format("[E4BB5A]" + Language.Vip_Dialog.YouNeedVipPointsToGetNextLevel + "[-]",
                 "[FFE49C]" + Helper.FormatNumberWithSeparator(CoreBase.Game.Dictionary.VipLevels[nextLevel].Points - CoreBase.Game.User.VipPoints, ",") + "[-]");
        }
        else
        {
            NextLevelDescriptionText = "[FFE49C]" + Language.Vip_Dialog.ReachedMaxLevelOfVip + "[-]";
        }
    }

    protected virtual void InitCurrentLevelCaptionText(int currentLevel)
    {
        // Places the coloured current level into the localized caption's {0}.
        CurrentLevelCaptionText = string.Format("[E4BB5A]" + Language.Vip_Dialog.CurrentVipLevel + "[-]", "[FFE49C]" + currentLevel + "[-]");
    }

    /// <summary>
    /// Any status change rereads everything from CoreBase.Game.User; the event's data argument is
    /// not used.
    /// </summary>
    private void VipStatusChangedHandler(VipStatusData data)
    {
        UpdateBlock();
    }
}
