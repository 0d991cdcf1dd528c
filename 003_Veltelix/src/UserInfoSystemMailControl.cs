/*
 * Block showing a user's name, might, city name, position and avatar. _currentUser, fixed at
 * construction, selects the source: false takes the mail's system user, true takes the logged-in
 * game user. InfoBtnClick subscribes to the enemy manager's statistic event and asks for this
 * user's data. The handler opens the player panel for a matching reply and removes itself, and
 * Clean also removes the subscription. Hovering turns an "Effect" widget on and off.
 */
using Braredex.Vikings.Server.API.Dictionary;

using UnityEngine;

using Data;

using EZData;

public class UserInfoSystemMailControl : SystemCommonBlock {
    /// <summary>
    /// Found in CreateControls and may stay null when the prefab has no such child.
    /// </summary>
    private UIWidget _effectWidget;
    private bool _currentUser;

    private readonly Property<string> _privateUserNameProperty = new Property<string>();
    private readonly Property<string> _privateMightValueProperty = new Property<string>();
    private readonly Property<string> _privateCityNameProperty = new Property<string>();
    private readonly Property<string> _privatePositionProperty = new Property<string>();
    private readonly Property<int> _privatePositionXProperty = new Property<int>();
    private readonly Property<int> _privatePositionYProperty = new Property<int>();
    private readonly Property<Texture2D> _privateAvatarProperty = new Property<Texture2D>();

    /// <summary>
    /// The default of false shows the user attached to the mail.
    /// </summary>
    public UserInfoSystemMailControl(bool currentUser = false) : base("UserInfoBlock") {
        _currentUser = currentUser;
    }

    public Property<string> UserNameProperty { get { return _privateUserNameProperty; } }

    public string UserName {
        get { return UserNameProperty.GetValue(); }
        set { UserNameProperty.SetValue(value); }
    }

    public Property<string> MightValueProperty { get { return _privateMightValueProperty; } }

    public string MightValue {
        get { return MightValueProperty.GetValue(); }
        set { MightValueProperty.SetValue(value); }
    }

    public Property<string> CityNameProperty { get { return _privateCityNameProperty; } }

    public string CityName {
        get { return CityNameProperty.GetValue(); }
        set { CityNameProperty.SetValue(value); }
    }

    public Property<string> PositionProperty { get { return _privatePositionProperty; } }

    /// <summary>
    /// The setter has no getter and writes three bound properties: the formatted string and the
    /// separate X and Y.
    /// </summary>
    public Point Position {
        set {
            PositionProperty.SetValue(Helper.CoordToUIString(value, true));

            PositionX = value.X;
            PositionY = value.Y;
        }
    }

    public Property<int> PositionXProperty { get { return _privatePositionXProperty; } }

    public int PositionX {
        set { PositionXProperty.SetValue(value); }
    }

    public Property<int> PositionYProperty { get { return _privatePositionYProperty; } }

    public int PositionY {
        set { PositionYProperty.SetValue(value); }
    }

    public Property<Texture2D> AvatarProperty { get { return _privateAvatarProperty; } }

    public Texture2D Avatar {
        get { return AvatarProperty.GetValue(); }
        set { AvatarProperty.SetValue(value); }
    }

    public override void Clean() {
        // Removes a subscription that may still be waiting for a reply when the control is
        // cleaned.
        CoreBase.Game.EnemyManager.StatisticReceived -= EnemyManager_StatisticReceived;

        base.Clean();
    }

    protected override void CreateControls() {
        base.CreateControls();

        if(!_currentUser) {
            UserName = DataHelper.GetUserName(System.User);
            // The mail's user shows PowerTotal, while the current user shows Power. Both use a
            // comma as separator.
            MightValue = Helper.FormatNumberWithSeparator(System.User.PowerTotal, ",");
            CityName = System.User.Location.Name;
            Position = System.User.Location.Point;

            // The avatar comes from the user data here, but from the avatar value for the current
            // user.
            Helper.LoadUserAvatar(System.User, AvatarProperty);
        } else {
            UserName = CoreBase.Game.User.Name;
            MightValue = Helper.FormatNumberWithSeparator(CoreBase.Game.User.Power, ",");
            CityName = CoreBase.Game.User.CurrentCity.Name;
            Position = CoreBase.Game.User.CurrentCity.Point;

            Helper.LoadUserAvatar(CoreBase.Game.User.Avatar, AvatarProperty);
        }

        // The search happens after the base creates the controls. The effect starts hidden, so the
        // highlight appears only on hover.
        _effectWidget = this.FindAndGetComponent<UIWidget>("Effect");
        EffectSetActive(false);
    }

    /// <summary>
    /// The handler is added on each click and removes itself on this user's reply, so each reply
    /// opens the panel once.
    /// </summary>
    public void InfoBtnClick() {
        CoreBase.Game.EnemyManager.StatisticReceived += EnemyManager_StatisticReceived;
        // The request always targets the mail's system user, even when the block shows the current
        // user.
        CoreBase.Game.EnemyManager.RequestStatistic(System.User.Id);
    }

    public void CityClick() {
        // The destination follows the same source choice as CreateControls.
        if(!_currentUser)
            CoreBase.Game.KingdomManager.NavigateToLocation(System.User.Location.Point, true);
        else
            CoreBase.Game.KingdomManager.NavigateToLocation(CoreBase.Game.User.CurrentCity.Point, true);
    }

    /// <summary>
    /// Replies for other users are passed over, and it unsubscribes on this user's, so later
    /// statistic replies for other requests do not open more panels.
    /// </summary>
    private void EnemyManager_StatisticReceived(UserStatistic v) {
        if(v.User.Id != System.User.Id)
            return;
        CoreBase.Game.EnemyManager.StatisticReceived -= EnemyManager_StatisticReceived;

        PanelManager.ShowEnemyPlayerPanel(v, EnemyPlayerPanel.EnemyPlayerPanelTab.Info);
    }

    public void OnItemOver() {
        EffectSetActive(true);
    }

    public void OnItemOut() {
        EffectSetActive(false);
    }

    private void EffectSetActive(bool active) {
        // This covers a prefab without an "Effect" child and hover events that come before
        // CreateControls.
        if(_effectWidget == null)
            return;

        _effectWidget.enabled = active;
    }
}
