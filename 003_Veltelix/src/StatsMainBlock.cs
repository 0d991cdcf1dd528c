/*
 * Shows another player's profile stats, read from the UserStatistic stored under "user" in the
 * control data, on the "EnemyPlayerPanel/StatsMainBlock2" layout. CreateControls shows the flag
 * object, sets alliance visibility and the icon position, and asks a hook for the emperor state.
 * InitStats then adds one StatsMainBlockItem row per stat and fills the avatar, dignity, ace and
 * kingdom-marker properties, after which InitAllianceCrest loads the crest. All display state
 * reaches the layout through bindable Property fields. Virtual hooks let subclasses change the
 * colors, the icon position, the alliance row and the work done after the stats.
 */
using System.Collections.Generic;
using Data;
using EZData;
using Braredex.Vikings.Server.API.Dictionary;
using UnityEngine;

public class StatsMainBlock : DynamicControl
{
    /// <summary>
    /// PlayerIconPosition.x takes IconShiftX (-128) when the alliance is visible and IconInitialX
    /// (-288) otherwise.
    /// </summary>
    private const int IconInitialX = -288;
    private const int IconShiftX = -128;

    private const int LabelsInitialY = -7;
    private const int LabelsShiftY = 31;

    /// <summary>
    /// Stored as an int in AceVisibleStateProperty. It is Visible when the user has an ace,
    /// Invisible when there is none and the hero hides armor, and NotActive otherwise.
    /// </summary>
    public enum AceVisibleStateType
    {
        Visible,
        Invisible,
        NotActive
    }

    public StatsMainBlock () : base("EnemyPlayerPanel/StatsMainBlock2")
    {

    }

    #region Properties

    /// <summary>
    /// Each Property&lt;T&gt; field below is the bindable value the layout reads; its plain
    /// property only wraps GetValue and SetValue.
    /// </summary>
    private readonly Property<Vector3> _privatePlayerIconPositionProperty = new Property<Vector3>();
    public Property<Vector3> PlayerIconPositionProperty
    {
        get { return _privatePlayerIconPositionProperty; }
    }

    public Vector3 PlayerIconPosition
    {
        get { return PlayerIconPositionProperty.GetValue(); }
        set { PlayerIconPositionProperty.SetValue(value); }
    }

    
    private readonly Property<Vector3> _privatePowerCaptionPositionProperty = new Property<Vector3>();
    public Property<Vector3> PowerCaptionPositionProperty
    {
        get { return _privatePowerCaptionPositionProperty; }
    }

    public Vector3 PowerCaptionPosition
    {
        get { return PowerCaptionPositionProperty.GetValue(); }
        set { PowerCaptionPositionProperty.SetValue(value); }
    }


    private readonly Property<Vector3> _privatePowerPositionProperty = new Property<Vector3>();
    public Property<Vector3> PowerPositionProperty
    {
        get { return _privatePowerPositionProperty; }
    }

    public Vector3 PowerPosition
    {
        get { return PowerPositionProperty.GetValue(); }
        set { PowerPositionProperty.SetValue(value); }
    }

    private readonly Property<bool> _privateIsAllianceVisibleProperty = new Property<bool>();
    public Property<bool> IsAllianceVisibleProperty
    {
        get { return _privateIsAllianceVisibleProperty; }
    }

    public bool IsAllianceVisible
    {
        get { return IsAllianceVisibleProperty.GetValue(); }
        set { IsAllianceVisibleProperty.SetValue(value); }
    }


    private readonly Property<Texture2D> _privateIconTextureProperty = new Property<Texture2D>();
    public Property<Texture2D> IconTextureProperty
    {
        get { return _privateIconTextureProperty; }
    }

    public Texture2D IconTexture
    {
        get { return IconTextureProperty.GetValue(); }
        set { IconTextureProperty.SetValue(value); }
    }


    private readonly Property<Texture2D> _privateFormTextureProperty = new Property<Texture2D>();
    public Property<Texture2D> FormTextureProperty
    {
        get { return _privateFormTextureProperty; }
    }

    public Texture2D FormTexture
    {
        get { return FormTextureProperty.GetValue(); }
        set { FormTextureProperty.SetValue(value); }
    }


    private readonly Property<Texture2D> _privateBackgroundTextureProperty = new Property<Texture2D>();
    public Property<Texture2D> BackgroundTextureProperty
    {
        get { return _privateBackgroundTextureProperty; }
    }

    public Texture2D BackgroundTexture
    {
        get { return BackgroundTextureProperty.GetValue(); }
        set { BackgroundTextureProperty.SetValue(value); }
    }


    private readonly Property<Vector3> _privatePlayerIconLocalPositionProperty = new Property<Vector3>();
    public Property<Vector3> PlayerIconLocalPositionProperty
    {
        get { return _privatePlayerIconLocalPositionProperty; }
    }

    public Vector3 PlayerIconLocalPosition
    {
        get { return PlayerIconLocalPositionProperty.GetValue(); }
        set { PlayerIconLocalPositionProperty.SetValue(value); }
    }


    private readonly Property<Texture2D> _privateAvatarProperty = new Property<Texture2D>();
    public Property<Texture2D> AvatarProperty
    {
        get { return _privateAvatarProperty; }
    }

    public Texture2D Avatar
    {
        get { return AvatarProperty.GetValue(); }
        set { AvatarProperty.SetValue(value); }
    }

    private readonly Property<bool> _privateDignityIconVisibleProperty = new Property<bool>();
    public Property<bool> DignityIconVisibleProperty
    {
        get { return _privateDignityIconVisibleProperty; }
    }

    public bool DignityIconVisible
    {
        get { return DignityIconVisibleProperty.GetValue(); }
        set { DignityIconVisibleProperty.SetValue(value); }
    }


    private readonly Property<Texture2D> _privateDignityImageProperty = new Property<Texture2D>();
    public Property<Texture2D> DignityImageProperty
    {
        get { return _privateDignityImageProperty; }
    }

    public Texture2D DignityImage
    {
        get { return DignityImageProperty.GetValue(); }
        set { DignityImageProperty.SetValue(value); }
    }

    private readonly Property<bool> _privateMarkerIsEnabledProperty = new Property<bool>();
    public Property<bool> MarkerIsEnabledProperty
    {
        get { return _privateMarkerIsEnabledProperty; }
    }

    public bool MarkerIsEnabled
    {
        get { return MarkerIsEnabledProperty.GetValue(); }
        set { MarkerIsEnabledProperty.SetValue(value); }
    }


    private readonly Property<bool> _privateIsEnemyProperty = new Property<bool>();
    public Property<bool> IsEnemyProperty
    {
        get { return _privateIsEnemyProperty; }
    }

    public bool IsEnemy
    {
        get { return IsEnemyProperty.GetValue(); }
        set { IsEnemyProperty.SetValue(value); }
    }


    private readonly Property<bool> _privateIsNeutralProperty = new Property<bool>();
    public Property<bool> IsNeutralProperty
    {
        get { return _privateIsNeutralProperty; }
    }

    public bool IsNeutral
    {
        get { return IsNeutralProperty.GetValue(); }
        set { IsNeutralProperty.SetValue(value); }
    }


    private readonly Property<bool> _privateIsAllianceProperty = new Property<bool>();
    public Property<bool> IsAllianceProperty
    {
        get { return _privateIsAllianceProperty; }
    }

    public bool IsAlliance
    {
        get { return IsAllianceProperty.GetValue(); }
        set { IsAllianceProperty.SetValue(value); }
    }


    private readonly Property<bool> _privateIsKvKIgnoreProperty = new Property<bool>();
    public Property<bool> IsKvKIgnoreProperty
    {
        get { return _privateIsKvKIgnoreProperty; }
    }

    public bool IsKvKIgnore
    {
        get { return IsKvKIgnoreProperty.GetValue(); }
        set { IsKvKIgnoreProperty.SetValue(value); }
    }


    private readonly Property<bool> _privateIsPlayerEmperorProperty = new Property<bool>();
    public Property<bool> IsPlayerEmperorProperty
    {
        get { return _privateIsPlayerEmperorProperty; }
    }

    public bool IsPlayerEmperor
    {
        get { return IsPlayerEmperorProperty.GetValue(); }
        set { IsPlayerEmperorProperty.SetValue(value); }
    }


    private readonly Property<int> _privateAceIdProperty = new Property<int>();
    public Property<int> AceIdProperty
    {
        get { return _privateAceIdProperty; }
    }

    public int AceId
    {
        get { return AceIdProperty.GetValue(); }
        set { AceIdProperty.SetValue(value); }
    }


    private readonly Property<int> _privateAcePanteonIdProperty = new Property<int>();
    public Property<int> AcePanteonIdProperty
    {
        get { return _privateAcePanteonIdProperty; }
    }

    public int AcePanteonId
    {
        get { return AcePanteonIdProperty.GetValue(); }
        set { AcePanteonIdProperty.SetValue(value); }
    }


    /// <summary>
    /// The enum is kept as an int for binding, and AceVisibleState casts it in both directions.
    /// </summary>
    private readonly Property<int> _privateAceVisibleStateProperty = new Property<int>();
    public Property<int> AceVisibleStateProperty
    {
        get { return _privateAceVisibleStateProperty; }
    }

    public AceVisibleStateType AceVisibleState
    {
        get { return (AceVisibleStateType)AceVisibleStateProperty.GetValue(); }
        set { AceVisibleStateProperty.SetValue((int)value); }
    }


    private readonly Property<Texture2D> _privateAceBackTextureProperty = new Property<Texture2D>();
    public Property<Texture2D> AceBackTextureProperty
    {
        get { return _privateAceBackTextureProperty; }
    }

    public Texture2D AceBackTexture
    {
        get { return AceBackTextureProperty.GetValue(); }
        set { AceBackTextureProperty.SetValue(value); }
    }


    private readonly Property<Texture2D> _privateAceTextureProperty = new Property<Texture2D>();
    public Property<Texture2D> AceTextureProperty
    {
        get { return _privateAceTextureProperty; }
    }

    public Texture2D AceTexture
    {
        get { return AceTextureProperty.GetValue(); }
        set { AceTextureProperty.SetValue(value); }
    }
    #endregion Properties

    #region Actions

    /// <summary>
    /// Does nothing when the user has no alliance (null, or an id not above 0), while a server
    /// command is pending, or while a panel is opening.
    /// </summary>
    public void OnAllianceClicl()
    {
        UserData user = GetData<UserStatistic>("user").User;
        if (user.Alliance == null || user.Alliance.Id <= 0)
            return;

        if (Server.BasePlugin.IsWaitCommand || PanelManager.Instance.IsPanelOpening)
            return;

        // The info handler is attached before the request is sent so the reply reaches it; the
        // handler detaches itself when called.
        CoreBase.Server.Alliance.AllianceInfo += EnemyAllianceInfoHandler;
        CoreBase.Game.AllianceManager.GetAllianceInfo(user.Alliance.Id);

    }

    /// <summary>
    /// Returns when there is no "user" data. The kingdom comes from the phantom city's point Z when
    /// one exists, else from the home location's Z; for example, a phantom at Z 5 opens the wonder
    /// panel for kingdom 5.
    /// </summary>
    public void DignityClick()
    {
        UserStatistic userStat = GetData<UserStatistic>("user");
        if (userStat == null)
            return;

        UserData user = userStat.User;
        int kingdomId;
        if (user.CityPhantom != null)
        {
            kingdomId = user.CityPhantom.Point.Z;
        }
        else
        {
            kingdomId = user.Location.Point.Z;
        }
        PanelManager.ShowWorldWonderPanel(null, kingdomId);
    }

    public void CityClickHandler()
    {
        UserData user = GetData<UserStatistic>("user").User;
        // Navigates the kingdom view to the user's home location point, the same point shown in
        // the City row.
        CoreBase.Game.KingdomManager.NavigateToLocation(user.Location.Point, true, default(Vector2));
    }

    #endregion Actions

    #region dynamic control

    public override Transform ContentTransform
    {
        // Resolves to the "Contents/childs" object under this control.
        get { return Find("Contents/childs"); }
    }

    public override Point PreferableSize
    {
        get
        {
            // The emperor flag is passed as the "isEmperor" size parameter before the base
            // computes the size. With no controller, the base size is returned as is.
            if (PreferableSizeController != null)
            {
                PreferableSizeController.SetParameter("isEmperor", IsPlayerEmperor);
            }

            return base.PreferableSize;
        }
    }
    
    public override void Clean ()
    {
        // Detaching the alliance handler stops a reply that arrives after cleanup from opening a
        // panel. The object renderer is hidden along with the block.
        base.Clean();
        CoreBase.Server.Alliance.AllianceInfo -= EnemyAllianceInfoHandler;
        GUIObjectRenderer.Hide(GUIObjectType.None);
    }

    protected override void CreateControls ()
    {
        base.CreateControls();

        ShowFlag();

        UserStatistic userStat = GetData<UserStatistic>("user");
        UserData user = userStat.User;
        // An alliance id of 0 counts as no alliance. This flag must be set before
        // SetPlayerIconLocalPosition and InitAllianceCrest, which read it; InitStats recomputes it
        // the same way.
        IsAllianceVisible = user.Alliance.Id != 0;

        SetPlayerIconLocalPosition();
        InitEmperorInfo(user);
        InitStats();
        InitAllianceCrest();
    }

    /// <summary>
    /// Hook for subclasses; the default asks DataHelper, and the flag later feeds the "isEmperor"
    /// size parameter.
    /// </summary>
    protected virtual void InitEmperorInfo(UserData user)
    {
        IsPlayerEmperor = DataHelper.IsUserEmperor(user);
    }

    protected virtual void SetPlayerIconLocalPosition()
    {
        // The icon sits at x 94 when the alliance name is shown and at x 0 otherwise, with y -16
        // in both cases.
        PlayerIconLocalPosition = IsAllianceVisible ? new Vector3(94f, -16f, 0f) : new Vector3(0f, -16f, 0f);
    }

    /// <summary>
    /// Hook for the alliance row, called from InitStats only when the alliance is visible.
    /// </summary>
    protected virtual void SetAllianceName(UserData user)
    {
        AddChild<StatsMainBlockItem>(new StatsMainBlockItem(Language.Information_AboutOtherPlayers_Dialog.Alliance, user.Alliance.Name));
    }

    /// <summary>
    /// Runs after the stat rows, dignity, avatar and background are set, and before the ace state
    /// is filled.
    /// </summary>
    protected virtual void AfterStatsInit() {}

    protected override void UpdateControls ()
    {
        base.UpdateControls();
        // The flag is refreshed only while the block is visible.
        if (!Visible)
            return;

        ShowFlag();
    }

    #endregion Dynamic control

    #region Show methods

    protected virtual void ShowFlag()
    {
        // Flag is chosen when OpenGL 3 is supported and FlagHD otherwise. If that type is already
        // active, nothing is shown again.
        GUIObjectType type = CoreBase.Params.SupportOpenGL3 ? GUIObjectType.Flag : GUIObjectType.FlagHD;

        if (GUIObjectRenderer.ActiveType == type)
            return;

        GUIObjectRenderer.ShowObject(type);
    }

    /// <summary>
    /// The kingdom color hooks return a color tag placed before the kingdom name in the
    /// Arrived-from row, and InitStats closes it with "[-]".
    /// </summary>
    protected virtual string GetNeutralKingdomColor()
    {
        return "[4174c9]";
    }

    protected virtual string GetEnemyKingdomColor()
    {
        return "[FF1C04]";
    }

    protected virtual string GetYourKingdomColor()
    {
        return "[81C422]";
    }

    #endregion Show methods

    #region Init methods

    private void InitStats()
    {
        UserStatistic userStat = GetData<UserStatistic>("user");
        UserData user = userStat.User;
        BattleAce ace = userStat.Ace;
        IsAllianceVisible = user.Alliance.Id != 0;

        // Starts false and is passed by ref. UpdateMarkers sets it only on the alliance-battle
        // path and the phantom-in-base-kingdom path, and it selects the home-kingdom color below.
        bool fromHomeKingdom = false;
        UpdateMarkers(ref fromHomeKingdom);

        // Rows are added in this order: Power, Alliance if visible, City, Kingdom, Arrived from if
        // the user has a phantom city, VIP status, and Title if the location has a dignity.
        AddChild<StatsMainBlockItem>(new StatsMainBlockItem(Language.Information_AboutOtherPlayers_Dialog.Power,
                                                            Helper.FormatNumberWithSeparator(user.PowerTotal, ",")));
        if (IsAllianceVisible)
        {
            SetAllianceName(user);
        }
        StatsMainBlockItem statCity = AddChild<StatsMainBlockItem>(new StatsMainBlockItem(Language.Information_AboutOtherPlayers_Dialog.City,
                                                            Helper.CoordToUIString(user.Location.Point)));
        // Only the City row is clickable; it navigates to the home location.
        statCity.Click += CityClickHandler;
        string kingdomName = LanguageHelper.GetKingdomName(user.Location.KingdomId);
        AddChild<StatsMainBlockItem>(new StatsMainBlockItem(Language.Common.Kingdom, kingdomName));

        if (user.CityPhantom != null)
        {
            // The kingdom name is looked up in KingdomsById by the phantom city's Z.
            string city1Location = CoreBase.Game.KingdomManager.KingdomsById[user.CityPhantom.Point.Z].Name;
            // Coloring applies only when a marker is enabled and uses the first match: enemy, then
            // home kingdom, then neutral when the user's home Z equals the viewer's base kingdom.
            // Otherwise the name stays plain.
            if (MarkerIsEnabled)
            {
                if (IsEnemy)
                {
                    city1Location = GetEnemyKingdomColor() + city1Location + "[-]";
                }
                else if (fromHomeKingdom)
                {
                    city1Location = GetYourKingdomColor() + city1Location + "[-]";
                }
                else if ((IsNeutral) && ((user.Location.Point.Z == CoreBase.Game.User.GetBaseKingdomId())))
                {
                    city1Location = GetNeutralKingdomColor() + city1Location + "[-]";
                }
            }
            AddChild<StatsMainBlockItem>(new StatsMainBlockItem(Language.KingdomsWar.ArrivedFrom, city1Location));
        }

        // VIP shows as Active for any level above 0.
        AddChild<StatsMainBlockItem>(new StatsMainBlockItem(Language.Information_AboutOtherPlayers_Dialog.VipStatus,
                                                            userStat.UserVipLevel > 0 ? Language.Vip_Dialog.Active : Language.Vip_Dialog.Inactive));
        WorldLocationData location;
        // The phantom city's point is used only when it lies in the kingdom currently shown;
        // otherwise the home location is looked up.
        if (user.CityPhantom != null && user.CityPhantom.Point.Z == KingdomView_v2.Instance.CurrentKingdomId)
        {
            location = DataHelper.GetLocationData(user.CityPhantom.Point);
        }
        else
        {
            location = DataHelper.GetLocationData(user.Location.Point);
        }
        bool locationHasDignity = false;
        if (location != null)
        {
            // A dignity counts only with a nonzero id and time left above 0; a null location gives
            // none.
            locationHasDignity = location.Data.DignityId != 0 && location.Data.DignityLeftTime > 0;
        }
        DignityIconVisible = locationHasDignity;
        if (locationHasDignity)
        {
            // The title name is indexed by the dignity id, and the image comes from the dignity
            // dictionary entry.
            AddChild<StatsMainBlockItem>(new StatsMainBlockItem(Language.Locations_Dialog.Title, Language.PlaceOfPower_Title_Dialog.Titles_Name[(int)location.Data.DignityId].Value));
            SetImage(DignityImageProperty, CoreBase.Game.Dictionary.Dignities[location.Data.DignityId].Image);
        }
        else
        {
            // Cleared so that no earlier image remains when there is no dignity.
            DignityImage = null;
        }
        // Only x changes; y and z keep their current values.
        PlayerIconPosition = new Vector3(IsAllianceVisible ? IconShiftX : IconInitialX, PlayerIconPosition.y, PlayerIconPosition.z);
        Helper.LoadUserAvatar(user, AvatarProperty);
        SetImage(BackgroundTextureProperty, "resources/panels/enemy_info_back.unity3d");

        AfterStatsInit();

        if (ace != null)
        {
            AceVisibleState = AceVisibleStateType.Visible;
            DictionaryInfo.Ace enemyAce;
            // If the ace is not in the dictionary, the state is still Visible, but AceId,
            // AcePanteonId and the images keep their previous values.
            if (CoreBase.Game.Dictionary.Aces.TryGetValue(ace.Id, out enemyAce))
            {
                AceId = enemyAce.Id;
                AcePanteonId = (int)enemyAce.Pantheon;
                DataHelper.SetAceImages(enemyAce, AceTextureProperty, AceBackTextureProperty, SetImage);
            }
        }
        else
        {
            // With no ace, the hero's HideArmor flag chooses between Invisible and NotActive.
            AceVisibleState = userStat.Hero.HideArmor ? AceVisibleStateType.Invisible : AceVisibleStateType.NotActive;
        }
    }

    /// <summary>
    /// The first matching rule wins. For another user who is a late-teleport kingdom-competition
    /// user, the marker is enabled with IsKvKIgnore and the method returns, leaving fromHomeKingdom
    /// false. While an alliance battle is active, the flags come from the battle's user state.
    /// Otherwise, only another user with a phantom city is marked. Flags not assigned on a path
    /// keep their previous values.
    /// </summary>
    private void UpdateMarkers(ref bool fromHomeKingdom)
    {
        UserStatistic userStat = GetData<UserStatistic>("user");
        UserData user = userStat.User;
        if (user.Id != CoreBase.Game.User.Id)
        {
            LocationData location = user.Location;
            UserData userData = user;
            if (DataHelper.IsKingdomCompetitionLateTeleportUser(location, false, userData))
            {
                MarkerIsEnabled = true;
                IsKvKIgnore = true;
                return;
            }
        }
        fromHomeKingdom = false;
        if (AllianceBattleHelper.GetSuitable().IsActive())
        {
            AllianceBattleHelper.UserState state = AllianceBattleHelper.GetSuitable().GetUserState(user);
            IsEnemy = (state == AllianceBattleHelper.UserState.Enemy);
            // IsAlliance needs the Alliance state, a phantom city, a home kingdom equal to the
            // battle's enemy kingdom, and a user other than the viewer.
            IsAlliance = ((state == AllianceBattleHelper.UserState.Alliance) && (user.CityPhantom != null) && ((user.Location.Point.Z == AllianceBattleHelper.GetSuitable().EnemyKingdomId) && (user.Id != CoreBase.Game.User.Id)));
            IsNeutral = state == AllianceBattleHelper.UserState.Neutral;
            fromHomeKingdom = (user.CityPhantom != null) && (user.CityPhantom.Point.Z == CoreBase.Game.User.GetBaseKingdomId());
            // IsAlliance alone does not enable the marker.
            if ((IsEnemy || fromHomeKingdom) || IsNeutral)
            {
                MarkerIsEnabled = true;
            }
            // Returning here skips the fallback rules below whenever a battle is active.
            return;
        }
        // Example with viewer base kingdom 3: a user whose home Z is 3 is marked as an enemy. A
        // user whose home is elsewhere but whose phantom is at Z 3 is marked as alliance and from
        // the home kingdom.
        if ((user.Id != CoreBase.Game.User.Id) && (user.CityPhantom != null))
        {
            if (CoreBase.Game.User.GetBaseKingdomId() == user.Location.Point.Z)
            {
                MarkerIsEnabled = true;
                IsEnemy = true;
            }
            else if (CoreBase.Game.User.GetBaseKingdomId() == user.CityPhantom.Point.Z)
            {
                MarkerIsEnabled = true;
                IsEnemy = false;
                IsAlliance = fromHomeKingdom = true;
            }
        }
    }

    private void InitAllianceCrest()
    {
        // The crest is loaded only when an alliance is shown.
        if (!IsAllianceVisible)
            return;

        UserStatistic userStat = GetData<UserStatistic>("user");
        UserData user = userStat.User;

        DataHelper.InitAllianceCrest(user.Alliance.Gerb, IconTextureProperty, FormTextureProperty, SetImage);
    }

    private void EnemyAllianceInfoHandler (AllianceData allianceData)
    {
        // Detaching first means each request opens at most one panel.
        CoreBase.Server.Alliance.AllianceInfo -= EnemyAllianceInfoHandler;

        PanelData data = new PanelData();
        // The alliance data is handed to EnemyAlliancePanel under the "alliance" key.
        data.Set("alliance", allianceData);

        PanelManager.Instance.OpenPanel(typeof(EnemyAlliancePanel), data);

        SoundManager.Instance.PlaySoundByName("alliance");
    }

    #endregion Init methods
}
