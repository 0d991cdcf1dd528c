/*
 * Fills the info block of wonder-related system mails from the mail's subtype. CreateControls
 * branches on SubType to build coloured Info text and, for two subtypes, X and Y. It then sets
 * coordinate visibility, icon offset, avatar, icon image, dignity corners and prefab height, and
 * finally runs the vertical layout. The virtual GetIconX, GetIconY, GetIconPath and GetWonderIcon
 * let subclasses change the icon's placement and source. Clicking the avatar subscribes to
 * statistic replies for the dignity leader. StatisticReceived or Clean removes that subscription.
 * PreferableSize repeats the height rule so it matches PrefabHeight.
 */
using System.Collections.Generic;

using Data;

using EZData;

using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;

using UnityEngine;

public class WonderInfoSystemMailControl : InfoSystemMailControl {
    /// <summary>
    /// Set in CreateControls and possibly null, so EffectSetActive checks it.
    /// </summary>
    private UIWidget _effectWidget;

    private readonly Property<bool> _privateAvatarVisibleProperty = new Property<bool>();
    private readonly Property<Texture2D> _privateAvatarProperty = new Property<Texture2D>();
    private readonly Property<Vector3> _privateIconPositionProperty = new Property<Vector3>();
    private readonly Property<Texture2D> _privateIconProperty = new Property<Texture2D>();
    private readonly Property<int> _privatePositionXProperty = new Property<int>();
    private readonly Property<int> _privatePositionYProperty = new Property<int>();
    private readonly Property<bool> _privateCoordsVisibleProperty = new Property<bool>();
    private readonly Property<int> _privatePrefabHeightProperty = new Property<int>();
    private readonly Property<bool> _privateDignityCornersVisibleProperty = new Property<bool>();

    /// <summary>
    /// A null or empty prefab falls back to "InfoWonderBlock".
    /// </summary>
    public WonderInfoSystemMailControl(string prefab = null) : base(string.IsNullOrEmpty(prefab) ? "InfoWonderBlock" : prefab) {
    }

    public Property<bool> AvatarVisibleProperty { get { return _privateAvatarVisibleProperty; } }

    public bool AvatarVisible {
        get { return AvatarVisibleProperty.GetValue(); }
        set { AvatarVisibleProperty.SetValue(value); }
    }

    public Property<Texture2D> AvatarProperty { get { return _privateAvatarProperty; } }

    public Texture2D Avatar {
        get { return AvatarProperty.GetValue(); }
        set { AvatarProperty.SetValue(value); }
    }

    public Property<Vector3> IconPositionProperty { get { return _privateIconPositionProperty; } }

    public Vector3 IconPosition {
        get { return IconPositionProperty.GetValue(); }
        set { IconPositionProperty.SetValue(value); }
    }

    public Property<Texture2D> IconProperty { get { return _privateIconProperty; } }

    public Texture2D Icon {
        get { return IconProperty.GetValue(); }
        set { IconProperty.SetValue(value); }
    }

    public Property<int> PositionXProperty { get { return _privatePositionXProperty; } }

    public int PositionX {
        get { return PositionXProperty.GetValue(); }
        set { PositionXProperty.SetValue(value); }
    }

    public Property<int> PositionYProperty { get { return _privatePositionYProperty; } }

    public int PositionY {
        get { return PositionYProperty.GetValue(); }
        set { PositionYProperty.SetValue(value); }
    }

    public Property<bool> CoordsVisibleProperty { get { return _privateCoordsVisibleProperty; } }

    public bool CoordsVisible {
        get { return CoordsVisibleProperty.GetValue(); }
        set { CoordsVisibleProperty.SetValue(value); }
    }

    public Property<int> PrefabHeightProperty { get { return _privatePrefabHeightProperty; } }

    public int PrefabHeight {
        get { return PrefabHeightProperty.GetValue(); }
        set { PrefabHeightProperty.SetValue(value); }
    }

    public Property<bool> DignityCornersVisibleProperty { get { return _privateDignityCornersVisibleProperty; } }

    public bool DignityCornersVisible {
        get { return DignityCornersVisibleProperty.GetValue(); }
        set { DignityCornersVisibleProperty.SetValue(value); }
    }

    /// <summary>
    /// Requests the applying leader's statistic; StatisticReceived unsubscribes after his reply,
    /// and Clean also removes it.
    /// </summary>
    public void AvatarClick() {
        CoreBase.Game.EnemyManager.StatisticReceived += StatisticReceived;
        CoreBase.Game.EnemyManager.RequestStatistic(Mail.System.DignityApplyLeader.Id);
    }

    public void CoordsClick() {
        // The point is taken from the mail's own coordinates and kingdom, not from the PositionX
        // and PositionY properties.
        CoreBase.Game.KingdomManager.NavigateToLocation(new Point(System.PositionX, System.PositionY, System.KingdomId), true);
    }

    /// <summary>
    /// The icon gets no vertical offset unless a subclass overrides this.
    /// </summary>
    protected virtual int GetIconY() {
        return 0;
    }

    protected virtual int GetIconX() {
        // The two subtypes shifted left by 90 are the same two that make the avatar visible.
        switch(System.SubType) {
            case SystemMailType.PlayerLostWonder:
            case SystemMailType.EmperorGeneratesHirdmenDignity:
                return -90;
        }

        return 0;
    }

    protected virtual string GetIconPath() {
        // Dignity mails use the dignity's image and regain mails use the effect dignity's image.
        // Every other subtype uses the wonder icon.
        switch(System.SubType) {
            case SystemMailType.EmperorGeneratesHirdmenDignity:
                return CoreBase.Game.Dictionary.Dignities[System.DignityId].Image;
            case SystemMailType.KingdomHoldGiantDignityRegain:
                return CoreBase.Game.Dictionary.EffectDignities[System.EffectDignityId].Image;
            default:
                return GetWonderIcon();
        }
    }

    protected virtual string GetWonderIcon() {
        // The kingdom is found by the mail's KingdomId, and its WonderType then picks the wonder
        // whose small email icon is used.
        return CoreBase.Game.Dictionary.Wonders[CoreBase.Game.KingdomManager.KingdomsById[System.KingdomId].WonderType].EmailIconSmall;
    }

    protected override void CreateControls() {
        base.CreateControls();

        SystemMailType mailType = System.SubType;

        // Each message is wrapped in NGUI colour tags, where "[dca563]" starts a colour and "[-]"
        // ends it. Subtypes not listed leave Info unset.
        switch(mailType) {
            case SystemMailType.RuinsLootAbandonedNatareRevealed:
                Info = " [dca563]" + Language.Types_Of_System_Messages.Message[(int)mailType] + "[-] ";
                break;
            case SystemMailType.WonderRuinsUnderAttack:
                // Text and coordinates are set only for Bookmark, Fort and Gate locations, and
                // both branches do the same. Other location types leave Info, PositionX and
                // PositionY unset.
                switch(System.LocationType) {
                    case LocationType.Bookmark:
                        Info = " [dca563]" + Language.Types_Of_System_Messages.Message[(int)mailType] + "[-] ";

                        PositionX = System.PositionX;
                        PositionY = System.PositionY;
                        break;
                    case LocationType.Fort:
                    case LocationType.Gate:
                        Info = " [dca563]" + Language.Types_Of_System_Messages.Message[(int)mailType] + "[-] ";

                        PositionX = System.PositionX;
                        PositionY = System.PositionY;
                        break;
                }
                break;
            case SystemMailType.WonderRuinsProtectionExpires:
                Info = " [dca563]" + Language.Types_Of_System_Messages.Message[(int)mailType] + "[-] ";

                PositionX = System.PositionX;
                PositionY = System.PositionY;
                break;
            case SystemMailType.KingdomWonderOnSiege:
                // The state defaults to Open and becomes Siege or UnderProtection for those
                // states. It is inserted into the template in a second colour.
                string wonderState = Language.Locations_Dialog.Open;

                if(System.WonderState == WonderLocationState.Seige)
                    wonderState = Language.Locations_Dialog.Siege;
                else if(System.WonderState == WonderLocationState.UnderProtection)
                    wonderState = Language.Locations_Dialog.UnderProtection;

                Info = " [dca563]" + string.Format(Language.Types_Of_System_Messages.Message[(int)mailType], "[ffe49c]" + wonderState + "[-]") + "[-] ";
                break;
            case SystemMailType.PlayerLostWonder:
                // Unlike the other cases, no trailing space follows the closing tag.
                Info = " [dca563]" + Language.Types_Of_System_Messages.Message[(int)mailType] + "[-]";
                break;
            case SystemMailType.EmperorGeneratesHirdmenDignity:
                // The dignity name is looked up by DignityId cast to int and highlighted inside
                // the template.
                Info = " [dca563]" + string.Format(Language.Types_Of_System_Messages.Message[(int)mailType].Value, "[ffe49c]" + Language.PlaceOfPower_Title_Dialog.Titles_Name[(int)System.DignityId].Value + "[-]") + "[-] ";
                break;
            case SystemMailType.KingdomHoldGiantDignityRegain:
                Info = " [dca563]" + string.Format(Language.Types_Of_System_Messages.Message[(int)mailType].Value, "[ffe49c]" + Language.EmperorKingdom.Titles_Name[System.EffectDignityId] + "[-]") + "[-] ";
                break;
        }

        // Coordinates are shown for the two subtypes that set PositionX and PositionY.
        CoordsVisible = mailType == SystemMailType.WonderRuinsUnderAttack || mailType == SystemMailType.WonderRuinsProtectionExpires;

        // For example, PlayerLostWonder gives (-90, 0, 0) and KingdomWonderOnSiege gives (0, 0,
        // 0).
        IconPosition = new Vector3(GetIconX(), GetIconY());

        // Only these two subtypes show and load the dignity leader's avatar.
        if(mailType == SystemMailType.PlayerLostWonder || mailType == SystemMailType.EmperorGeneratesHirdmenDignity) {
            AvatarVisible = true;

            LoadAvatar();
        } else
            AvatarVisible = false;

        SetImage(IconProperty, GetIconPath(), false);

        // Corners are shown for the two dignity subtypes, the same ones that take their icon from
        // a dignity table.
        DignityCornersVisible = (mailType == SystemMailType.EmperorGeneratesHirdmenDignity || mailType == SystemMailType.KingdomHoldGiantDignityRegain);

        _effectWidget = this.FindAndGetComponentInChildren<UIWidget>("Effect", false);
        EffectSetActive(false);

        // The extra coordinates row makes the block 350 high instead of 312, the same rule
        // PreferableSize applies.
        PrefabHeight = (CoordsVisible ? 350 : 312);

        // This runs last, so the layout sees the final Info text and height.
        UpdateVerticalLayout();
    }

    public override void Clean() {
        base.Clean();

        // This removes a subscription left by an avatar click that had no reply yet.
        CoreBase.Game.EnemyManager.StatisticReceived -= StatisticReceived;
    }

    private void LoadAvatar() {
        Helper.LoadUserAvatar(System.DignityApplyLeader, AvatarProperty);
    }

    private void StatisticReceived(UserStatistic v) {
        // Statistics of other players, asked for elsewhere, are not the leader's.
        if(v.User.Id != Mail.System.DignityApplyLeader.Id)
            return;
        // The handler removes itself only after the leader's reply, so replies for other users
        // leave it waiting.
        CoreBase.Game.EnemyManager.StatisticReceived -= StatisticReceived;

        PanelManager.ShowEnemyPlayerPanel(v, EnemyPlayerPanel.EnemyPlayerPanelTab.Info);
    }

    public void OnItemOver() {
        EffectSetActive(true);
    }

    public void OnItemOut() {
        EffectSetActive(false);
    }

    private void EffectSetActive(bool active) {
        // This covers a prefab without an "Effect" child and hover events before CreateControls.
        if(_effectWidget == null)
            return;

        _effectWidget.enabled = active;
    }

    public override Point PreferableSize {
        get {
            // The width is kept from the base, and the height follows the subtype. For example,
            // WonderRuinsProtectionExpires gives 350 and PlayerLostWonder gives 312.
            return new Point(base.PreferableSize.X, (System.SubType == SystemMailType.WonderRuinsUnderAttack || System.SubType == SystemMailType.WonderRuinsProtectionExpires ? 350 : 312), 0);
        }
    }
}
