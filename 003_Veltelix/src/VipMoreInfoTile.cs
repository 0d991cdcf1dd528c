/*
 * Models one collapsible tile for a single VIP level, identified by the id it is built with.
 * CreateControls sets the level caption and derives the tile's state flags from the user's VIP
 * level and status. It can also build one characteristic row per listed boost, and it subscribes
 * to VIP status changes so the flags refresh; Clean removes that subscription. While the tile's
 * level is the active one, every frame rewrites the activated text with the remaining time.
 * Clicking toggles the rows and the tile height, and reports the new state through
 * ClickShowHandler.
 */
using System.Collections.Generic;
using Braredex.Vikings.Server.API.Dictionary;

public class VipMoreInfoTile : DynamicControl
{
    /// <summary>
    /// Each EZData property is exposed both as its property object and through a value wrapper over
    /// GetValue and SetValue.
    /// </summary>
    private readonly EZData.Property<string> _privateLevelTextProperty = new EZData.Property<string>();
    private readonly EZData.Property<string> _privateNotEnoughtPointsTextProperty = new EZData.Property<string>();
    private readonly EZData.Property<string> _privateIsActivatedTextProperty = new EZData.Property<string>();
    private readonly EZData.Property<string> _privateTimerTextProperty = new EZData.Property<string>();
    private readonly EZData.Property<string> _privateLevelValueTextProperty = new EZData.Property<string>();
    private readonly EZData.Property<bool> _privateIsLessProperty = new EZData.Property<bool>();
    private readonly EZData.Property<bool> _privateIsMoreProperty = new EZData.Property<bool>();
    private readonly EZData.Property<bool> _privateIsActiveProperty = new EZData.Property<bool>();
    private readonly EZData.Property<bool> _privateIsShowProperty = new EZData.Property<bool>();
    private readonly EZData.Property<bool> _privateClickEffectEnableProperty = new EZData.Property<bool>();

    /// <summary>
    /// Holds the rows built by Initialize and stays null until Initialize runs. ShowAdditionalInfo
    /// loops over them, so when InitializeOnStart is false a subclass must call Initialize before
    /// the tile is shown or hidden.
    /// </summary>
    protected List<VipCharacteristicItemTile> _tiles;

    /// <summary>
    /// An optional callback that receives the tile's level id and whether the tile is now expanded.
    /// OnClick skips it when it is unset.
    /// </summary>
    public Parameter2Handler<int, bool> ClickShowHandler;

    protected const int BASE_HEIGHT = 100;

    /// <summary>
    /// The VIP level this tile describes. It serves as the level dictionary key, appears in the
    /// caption, and is used in every comparison with the user's level.
    /// </summary>
    private readonly int _id;

    /// <summary>
    /// The total height of the rows added by Initialize, at 40 per row by default. It is added to
    /// the base height only while the tile is expanded.
    /// </summary>
    protected int _additionalHeight;

    public VipMoreInfoTile(int id) : base("BuyVipAccount/MoreInfoTile")
    {
        _id = id;
    }

    public EZData.Property<string> LevelTextProperty
    {
        get
        {
            return _privateLevelTextProperty;
        }
    }

    public string LevelText
    {
        get
        {
            return LevelTextProperty.GetValue();
        }

        set
        {
            LevelTextProperty.SetValue(value);
        }
    }

    public EZData.Property<string> NotEnoughtPointsTextProperty
    {
        get
        {
            return _privateNotEnoughtPointsTextProperty;
        }
    }

    public string NotEnoughtPointsText
    {
        get
        {
            return NotEnoughtPointsTextProperty.GetValue();
        }

        set
        {
            NotEnoughtPointsTextProperty.SetValue(value);
        }
    }

    public EZData.Property<string> IsActivatedTextProperty
    {
        get
        {
            return _privateIsActivatedTextProperty;
        }
    }

    public string IsActivatedText
    {
        get
        {
            return IsActivatedTextProperty.GetValue();
        }

        set
        {
            IsActivatedTextProperty.SetValue(value);
        }
    }

    public EZData.Property<string> TimerTextProperty
    {
        get
        {
            return _privateTimerTextProperty;
        }
    }

    public string TimerText
    {
        get
        {
            return TimerTextProperty.GetValue();
        }

        set
        {
            TimerTextProperty.SetValue(value);
        }
    }

    public EZData.Property<string> LevelValueTextProperty
    {
        get
        {
            return _privateLevelValueTextProperty;
        }
    }

    public string LevelValueText
    {
        get
        {
            return LevelValueTextProperty.GetValue();
        }

        set
        {
            LevelValueTextProperty.SetValue(value);
        }
    }

    public EZData.Property<bool> IsLessProperty
    {
        get
        {
            return _privateIsLessProperty;
        }
    }

    public bool IsLess
    {
        get
        {
            return IsLessProperty.GetValue();
        }

        set
        {
            IsLessProperty.SetValue(value);
        }
    }

    public EZData.Property<bool> IsMoreProperty
    {
        get
        {
            return _privateIsMoreProperty;
        }
    }

    public bool IsMore
    {
        get
        {
            return IsMoreProperty.GetValue();
        }

        set
        {
            IsMoreProperty.SetValue(value);
        }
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

    public EZData.Property<bool> IsShowProperty
    {
        get
        {
            return _privateIsShowProperty;
        }
    }

    public bool IsShow
    {
        get
        {
            return IsShowProperty.GetValue();
        }

        set
        {
            IsShowProperty.SetValue(value);
        }
    }

    public EZData.Property<bool> ClickEffectEnableProperty
    {
        get
        {
            return _privateClickEffectEnableProperty;
        }
    }

    public bool ClickEffectEnable
    {
        get
        {
            return ClickEffectEnableProperty.GetValue();
        }

        set
        {
            ClickEffectEnableProperty.SetValue(value);
        }
    }

    /// <summary>
    /// When collapsed this equals BaseHeightValue; when expanded it adds the row heights, for
    /// example 100 + 3 × 40 = 220.
    /// </summary>
    public int TileHeight
    {
        get; protected set;
    }

    /// <summary>
    /// Subclasses return false to postpone building the rows, in which case CreateControls skips
    /// Initialize.
    /// </summary>
    protected virtual bool InitializeOnStart
    {
        get
        {
            return true;
        }
    }

    public override UnityEngine.Transform ContentTransform
    {
        get
        {
            return Find("Panel/ItemsContainer");
        }
    }

    protected override void CreateControls()
    {
        base.CreateControls();

        LevelText = string.Format(Language.Vip_Bonuses_Screen.Level, _id);

        // The flags are set before the rows are built and before subscribing, so the tile starts
        // out matching the current status.
        UpdateBlock();

        if (InitializeOnStart)
        {
            Initialize();
        }

        // Every tile starts collapsed, at the base height.
        TileHeight = BaseHeightValue;

        // This subscription is paired with the removal in Clean; until Clean runs, the manager
        // keeps calling this tile's handler.
        CoreBase.Game.VipStatusManager.Changed += VipStatusChangedHandler;
    }

    protected void Initialize()
    {
        _tiles = new List<VipCharacteristicItemTile>();

        int index = 0;
        var boosts =  CoreBase.Game.Dictionary.VipLevels[_id].Boosts;
        foreach (KeyValuePair<BoostType, VipLevelBoostData> item in boosts)
        {
            // A jewelry or rune instant boost is skipped when the next BoostType value is a boost
            // of the same kind. As a result, a run of consecutive such keys yields a single row,
            // for its last key. For example, keys 10, 11 and 12 that are all jewelry instant
            // boosts produce one row, for 12.
            if ( (item.Value.IsJewelryInstantBoost && boosts.ContainsKey(item.Key + 1) && boosts[item.Key + 1].IsJewelryInstantBoost)
                    || (item.Value.IsRuneInstantBoost && boosts.ContainsKey(item.Key + 1) && boosts[item.Key + 1].IsRuneInstantBoost))
                continue;

            bool isLast = index == CoreBase.Game.Dictionary.VipLevels[_id].Boosts.Count - 1;

            var vipCharacteristicItemTile = new VipCharacteristicItemTile("BuyVipAccount/CharacteristicItemTile", item.Value)
            {
                IsLast = isLast
            };
            AddChild(vipCharacteristicItemTile);

            // The height grows only for rows actually added, so skipped boosts contribute nothing.
            _additionalHeight += TileHeightValue;

            _tiles.Add(vipCharacteristicItemTile);

            index++;
        }
    }

    public override void Clean()
    {
        base.Clean();

        CoreBase.Game.VipStatusManager.Changed -= VipStatusChangedHandler;
    }

    protected override void FrameUpdate()
    {
        base.FrameUpdate();

        // Skipped while the tile is inactive or when there is no user object, since
        // SetIsActivatedText reads the user's VipStatusData.
        if (IsActive && CoreBase.Game.User != null)
        {
            SetIsActivatedText();
        }
    }

    protected virtual void SetIsActivatedText()
    {
        // Appends the remaining VIP time, converted by Helper.SecondsToString, after the localized
        // active word.
        IsActivatedText = Language.Vip_Dialog.Active + " [b]" + Helper.SecondsToString(CoreBase.Game.User.VipStatusData.RemainingTime, " ") + "[-]";
    }

    /// <summary>
    /// Expands the tile without the click sound or the ClickShowHandler call that OnClick adds.
    /// </summary>
    public void ForceShow()
    {
        ShowAdditionalInfo(true);
    }

    public void ForceHide()
    {
        ShowAdditionalInfo(false);
    }

    public void OnClick()
    {
        // IsShow is read after the toggle, so the callback below receives the new state.
        ShowAdditionalInfo(!IsShow);

        SoundManager.Instance.PlaySoundByName("click_base");

        if (ClickShowHandler != null)
        {
            ClickShowHandler(_id, IsShow);
        }
    }

    /// <summary>
    /// Holds the press effect on until PressEnd clears it.
    /// </summary>
    public void PressStart()
    {
        ClickEffectEnable = true;
    }

    public void PressEnd()
    {
        ClickEffectEnable = false;
    }

    private void VipStatusChangedHandler(VipStatusData v)
    {
        UpdateBlock();
    }

    private void UpdateBlock()
    {
        // At most one of these three flags is true. IsMore means the level has not been reached.
        // IsLess means it is below the user's level, or it is the user's level with InActive
        // status. IsActive means it is the user's level with Active status. For example, with the
        // user at 5 and Active, tile 7 is IsMore, tile 3 is IsLess and tile 5 is IsActive.
        IsMore = CoreBase.Game.User.VipStatusData.Id < _id;
        IsLess = CoreBase.Game.User.VipStatusData.Id > _id || (CoreBase.Game.User.VipStatusData.Id == _id && CoreBase.Game.User.VipStatus == VipStatusType.InActive);
        IsActive = CoreBase.Game.User.VipStatusData.Id == _id && CoreBase.Game.User.VipStatus == VipStatusType.Active;

        if (IsMore)
        {
            // Shows the points still missing for a level not yet reached, for example 5,000 −
            // 1,200 gives "3,800".
            NotEnoughtPointsText = string.Format(Language.Vip_Bonuses_Screen.NotEnoughVipPoints, Helper.FormatNumberWithSeparator(CoreBase.Game.Dictionary.VipLevels[_id].Points - CoreBase.Game.User.VipPoints, ","));
        }
        if (IsActive)
        {
            // Only the plain active word is set here; FrameUpdate replaces it with the timed text
            // on later frames.
            IsActivatedText = Language.Vip_Dialog.Active;
        }

        LevelValueText = _id.ToString();
    }

    /// <summary>
    /// Subclasses can override both heights; by default they are 100 for the tile body and 40 per
    /// row.
    /// </summary>
    protected virtual int BaseHeightValue
    {
        get
        {
            return BASE_HEIGHT;
        }
    }

    protected virtual int TileHeightValue
    {
        get
        {
            return 40;
        }
    }

    /// <summary>
    /// Pushes the new state to each row, then sets TileHeight before Update is called, so Update
    /// already sees the new height.
    /// </summary>
    protected virtual void ShowAdditionalInfo(bool isShow)
    {
        IsShow = isShow;
        foreach (var tile in _tiles)
        {
            tile.UpdateTile(IsShow);
        }

        TileHeight = IsShow ? BaseHeightValue + _additionalHeight : BaseHeightValue;
        this.Update();
    }
}
