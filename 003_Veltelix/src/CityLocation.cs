/*
 * Builds the sentinel search-list entry for a city location from its world location data.
 * CreateControls fills the bindable fields, sets State, and then picks the buttons. A linked march
 * gets a withdraw button. A friend gets reinforce and help, and anyone else gets attack and spy
 * when CanAttackUser allows it. When the march is heading here, MarchWaitHandler refreshes the
 * remaining time on a repeating wait keyed by the march's hash code. Clean later stops that wait
 * through the march kept in _currentMarch. Subclasses write the title.
 */
using EZData;

/// <summary>
/// Вражеская/Союзный город
/// Замок игрока
/// Личный город
/// </summary>
public abstract class CityLocation : SentinelLocation
{
    /// <summary>
    /// Each displayed value sits in an EZData Property&lt;T&gt; that the UI can bind to; the plain
    /// property reads and writes through GetValue and SetValue.
    /// </summary>
    private readonly Property<bool> _privateMarchComingProperty = new Property<bool>();
    public Property<bool> MarchComingProperty
    {
        get { return this._privateMarchComingProperty; }
    }
    public bool MarchComing
    {
        get { return this.MarchComingProperty.GetValue(); }
        set { this.MarchComingProperty.SetValue(value); }
    }

    private readonly Property<UnityEngine.Texture2D> _privateCityIconProperty = new Property<UnityEngine.Texture2D>();
    public Property<UnityEngine.Texture2D> CityIconProperty
    {
        get { return this._privateCityIconProperty; }
    }
    public UnityEngine.Texture2D CityIcon
    {
        get { return this.CityIconProperty.GetValue(); }
        set { this.CityIconProperty.SetValue(value); }
    }

    private readonly Property<string> _privateTitleProperty = new Property<string>();
    public Property<string> TitleProperty
    {
        get { return this._privateTitleProperty; }
    }
    public string Title
    {
        get { return this.TitleProperty.GetValue(); }
        set { this.TitleProperty.SetValue(value); }
    }

    private readonly Property<string> _privateTypeTextProperty = new Property<string>();
    public Property<string> TypeTextProperty
    {
        get { return this._privateTypeTextProperty; }
    }
    public string TypeText
    {
        get { return this.TypeTextProperty.GetValue(); }
        set { this.TypeTextProperty.SetValue(value); }
    }

    private readonly Property<string> _privateCapturedInfoTextProperty = new Property<string>();
    public Property<string> CapturedInfoTextProperty
    {
        get { return this._privateCapturedInfoTextProperty; }
    }
    public string CapturedInfoText
    {
        get { return this.CapturedInfoTextProperty.GetValue(); }
        set { this.CapturedInfoTextProperty.SetValue(value); }
    }

    private readonly Property<string> _privateTimeLeftProperty = new Property<string>();
    public Property<string> TimeLeftProperty
    {
        get { return this._privateTimeLeftProperty; }
    }
    public string TimeLeft
    {
        get { return this.TimeLeftProperty.GetValue(); }
        set { this.TimeLeftProperty.SetValue(value); }
    }

    /// <summary>
    /// Holds State cast to int; it is assigned as the last step of CreateControls, so it reflects
    /// the final state chosen there.
    /// </summary>
    private readonly Property<int> _privateLocationOwnerStateProperty = new Property<int>();
    public Property<int> LocationOwnerStateProperty
    {
        get { return this._privateLocationOwnerStateProperty; }
    }
    public int LocationOwnerState
    {
        get { return this.LocationOwnerStateProperty.GetValue(); }
        set { this.LocationOwnerStateProperty.SetValue(value); }
    }

    /// <summary>
    /// Kept from CreateControls so Clean can rebuild the same "march" plus hash code key that
    /// MarchWaitHandler registered its wait under.
    /// </summary>
    private Data.MarchData _currentMarch;

    protected CityLocation(Data.WorldLocationData worldLocationData)
        : base(worldLocationData, "BuildingsPanel/Sentinel/SearchTab/Item/Locations/CityLocation")
    {
    }

    public override void Clean()
    {
        base.Clean();

        if (_currentMarch != null)
            Helper.StopWait("march" + _currentMarch.GetHashCode());
    }

    protected abstract void UpdateTitle(bool isFriend);

    /// <summary>
    /// Subclasses set Title here; CreateControls calls this overload once State has been assigned.
    /// </summary>
    protected abstract void UpdateTitle(LocationState isFriend);

    /// <summary>
    /// Builds "[tag]name" from AllianceData, e.g. tag ABC and name North give "[ABC]North";
    /// CreateControls calls it only when AllianceData exists with a non-zero Id.
    /// </summary>
    protected virtual string GetTypeText()
    {
        return "[" + AllianceData.Tag + "]" + AllianceData.Name;
    }

    /// <summary>
    /// With neither the kingdom competition nor the alliance battle active, every target can be
    /// attacked. During either, the target can be attacked if it has no user, or its city level
    /// reaches KingdomCompetitionLateAttackAllowLevel, or it has an alliance with a non-zero Id, or
    /// it has a CityPhantom. Otherwise it is blocked when the viewer's city has a CityPhantom and
    /// the same kingdom as the point's Z, or has none and a different kingdom.
    /// </summary>
    private bool CanAttackUser
    {
        get
        {
            if (!CoreBase.Game.CompetitionsManager.KingdomCompetitionIsActive() && !AllianceBattleHelper.GetSuitable().IsActive())
                return true;

            var user = WorldLocationData.Data.User;
            float level = CoreBase.Game.Dictionary.Commons[Braredex.Vikings.Server.API.Dictionary.CommonConstants.KingdomCompetitionLateAttackAllowLevel].Value;

            if (user == null || user.CityLevel >= level)
                return true;

            if (user.Alliance != null && user.Alliance.Id != 0)
                return true;

            if (user != null && user.CityPhantom != null)
                return true;

            var city = CoreBase.Game.User.CurrentCity;
            var kingdomId = WorldLocationData.Data.Point.Z;

            if (city.CityPhantom == null && user.CityPhantom != null)
                return true;
            else if ((city.CityPhantom != null && city.KingdomId == kingdomId) || (city.CityPhantom == null && city.KingdomId != kingdomId) || (user.CityPhantom != null))
                return false;

            return true;
        }
    }

    protected override void CreateControls()
    {
        base.CreateControls();

        var user = WorldLocationData.Data.User;

        Helper.LoadUserAvatar(user, CityIconProperty);
        var isFrend = IsFriend();

        // KvKIgnore takes precedence over friendship for State, but the button choice below calls
        // IsFriend again, so a KvKIgnore friend still gets reinforce and help.
        if (DataHelper.IsKingdomCompetitionLateTeleportUser(WorldLocationData.Data))
            State = LocationState.KvKIgnore;
        else
            State = isFrend ? LocationState.FriendFriendState : LocationState.EnemyLocationState;

        UpdateTitle(State);

        if (AllianceData == null || AllianceData.Id == 0)
            TypeText = string.Empty;
        else
            TypeText = GetTypeText();

        _currentMarch = GetMarch();

        // A linked march takes priority: only the withdraw button is added, and MarchComing and
        // the countdown are set only when the march direction is HERE.
        if (_currentMarch != null)
        {
            AddMarchButton();

            if (_currentMarch.Direction == Braredex.Vikings.Server.API.MarchDirection.HERE)
            {
                MarchComing = true;
                CapturedInfoText = Language.WatchTower_Dialog.MarchTroops;
                MarchWaitHandler();
            }
        }
        else if (IsFriend())
        {
            Buttons.AddButton(Language.Common.Reinforcement, Reinforce, true);
            Buttons.AddButton(Language.Common.Help, Help, true);
        }
        else if (CanAttackUser)
        {
            // Attack and spy are handed to CheckForKingdomCompetitionLateTeleportEnemy together
            // with the location data instead of being run directly; with no march, no friendship
            // and CanAttackUser false, no buttons are added at all.
            Buttons.AddButton(GetAttackBtnText(), () => 
            {
                CoreBase.Game.CompetitionsManager.CheckForKingdomCompetitionLateTeleportEnemy(Attack, WorldLocationData);                
            }, true, null, true);

            Buttons.AddButton(Language.Common.Spy, () => 
            {
                CoreBase.Game.CompetitionsManager.CheckForKingdomCompetitionLateTeleportEnemy(Spy, WorldLocationData);
            }, true, null, true);
        }

        LocationOwnerState = (int)State;
    }

    protected virtual void AddMarchButton()
    {
        Buttons.AddButton(Language.Common.Withdraw, Recall, true);
    }

    protected virtual string GetAttackBtnText()
    {
        return Language.Common.Attack;
    }

    /// <summary>
    /// Shows the stored march's remaining seconds and schedules itself again after 0.3 s under the
    /// same key while more than one second remains; at 1 s the text is updated once more and no
    /// wait is set.
    /// </summary>
    private void MarchWaitHandler()
    {
        if (Data == null)
            return;

        if (_currentMarch == null)
            return;

        TimeLeft = Helper.SecondsToString(_currentMarch.RemainingTime);

        if (_currentMarch.RemainingTime > 1)
            Helper.Wait(0.3f, MarchWaitHandler, "march" + _currentMarch.GetHashCode());
    }
}
