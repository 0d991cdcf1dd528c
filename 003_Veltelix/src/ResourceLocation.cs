/*
 * Builds the sentinel list entry for a resource location, including the event variants of each
 * type. CreateControls sets the icon, the base type and the quantity text. It then handles one of
 * three cases: a non-default march linked to the location, a location held by another user, or a
 * neutral location. Each case sets the int ResourceLocationState and the shared State, and
 * LocationOwnerState copies State at the end. Up to two countdowns run through Helper.Wait: the
 * march time, and on qualifying neutral locations a gold time whose expiry cleans the parent list
 * item. Clean stops both waits by rebuilding their keys.
 */
using EZData;
using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;

/// <summary>
/// Ресурс
/// </summary>
public abstract class ResourceLocation : SentinelLocation
{
    /// <summary>
    /// Stored as int in ResourceLocationState; this is separate from State, which also tells friend
    /// from enemy.
    /// </summary>
    protected enum ResourceLocationOwnerState
    {
        OtherPlayerLocationState,
        MylocationState,
        NeutralLocation
    }

    /// <summary>
    /// Virtual so subclasses can change the button that SetMyLocationState adds after starting the
    /// march countdown.
    /// </summary>
    protected virtual void AddMarchButton()
    {
        Buttons.AddButton(Language.Common.Withdraw, Recall, true);
    }

    private readonly Property<int> _privateResourceLocationStateProperty = new Property<int>();
    public Property<int> ResourceLocationStateProperty
    {
        get { return this._privateResourceLocationStateProperty; }
    }
    public int ResourceLocationState
    {
        get { return this.ResourceLocationStateProperty.GetValue(); }
        set { this.ResourceLocationStateProperty.SetValue(value); }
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

    private readonly Property<bool> _privateInLocationProperty = new Property<bool>();
    public Property<bool> InLocationProperty
    {
        get { return this._privateInLocationProperty; }
    }
    public bool InLocation
    {
        get { return this.InLocationProperty.GetValue(); }
        set { this.InLocationProperty.SetValue(value); }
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

    private readonly Property<int> _privateResourceTypeProperty = new Property<int>();
    public Property<int> ResourceTypeProperty
    {
        get { return this._privateResourceTypeProperty; }
    }
    public int ResourceType
    {
        get { return this.ResourceTypeProperty.GetValue(); }
        set { this.ResourceTypeProperty.SetValue(value); }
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

    private readonly Property<string> _privateResourceTextProperty = new Property<string>();
    public Property<string> ResourceTextProperty
    {
        get { return this._privateResourceTextProperty; }
    }
    public string ResourceText
    {
        get { return this.ResourceTextProperty.GetValue(); }
        set { this.ResourceTextProperty.SetValue(value); }
    }

    private readonly Property<string> _privateResourceIconProperty = new Property<string>();
    public Property<string> ResourceIconProperty
    {
        get { return this._privateResourceIconProperty; }
    }
    public string ResourceIcon
    {
        get { return this.ResourceIconProperty.GetValue(); }
        set { this.ResourceIconProperty.SetValue(value); }
    }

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
    /// Reset to false at the start of CreateControls and set true only on neutral locations that
    /// start the gold countdown.
    /// </summary>
    private readonly Property<bool> _privateIsGoldKbProperty = new Property<bool>();
    public Property<bool> IsGoldKbProperty
    {
        get { return this._privateIsGoldKbProperty; }
    }
    public bool IsGoldKb
    {
        get { return this.IsGoldKbProperty.GetValue(); }
        set { this.IsGoldKbProperty.SetValue(value); }
    }

    /// <summary>
    /// Assigned only in the branch for a location held by another user; the march and neutral paths
    /// leave it as it was.
    /// </summary>
    private readonly Property<bool> _privateIsFriendMemberProperty = new Property<bool>();
    public Property<bool> IsFriendMemberProperty
    {
        get { return this._privateIsFriendMemberProperty; }
    }
    public bool IsFriendMember
    {
        get { return this.IsFriendMemberProperty.GetValue(); }
        set { this.IsFriendMemberProperty.SetValue(value); }
    }

    /// <summary>
    /// Filled only for a location held by a friend, which gets this text in place of attack and spy
    /// buttons.
    /// </summary>
    private readonly Property<string> _privateIsFriendTextProperty = new Property<string>();
    public Property<string> IsFriendTextProperty
    {
        get { return this._privateIsFriendTextProperty; }
    }
    public string IsFriendText
    {
        get { return this.IsFriendTextProperty.GetValue(); }
        set { this.IsFriendTextProperty.SetValue(value); }
    }

    /// <summary>
    /// Subclasses write Title. This variant is used for a THERE march, the user variant when
    /// another user holds the location or for a HERE march, and the location variant when there is
    /// no holder.
    /// </summary>
    protected abstract void UpdateMyUserNameTitle();

    protected abstract void UpdateUserNameTitle(string userName, bool isFriend);

    protected abstract void UpdateLocationTitle();

    protected ResourceLocation(Data.WorldLocationData worldLocationData, string prefab)
        : base(worldLocationData, prefab)
    {
    }

    /// <summary>
    /// The gold wait is stopped only for MineGoldEvent, using the same "locationGold" plus data
    /// hash key as GoldKbWaitHandler; the march wait is then stopped with MarchWaitHandler's key.
    /// </summary>
    public override void Clean()
    {
        if (WorldLocationData.Data != null && WorldLocationData.Data.Type == LocationType.MineGoldEvent)
            Helper.StopWait("locationGold" + WorldLocationData.Data.GetHashCode());

        base.Clean();

        var march = GetMarch();

        if (march != null)
            Helper.StopWait("march" + march.GetHashCode());
    }

    protected override void CreateControls()
    {
        base.CreateControls();

        ResourceIcon = GetIcon();
        // Event variants are mapped to their base type first, so a FarmMotherEvent, for example,
        // gets ResourceType Farm.
        ResourceType = (int)ConverLocationType(WorldLocationData.Data.Type);
        ResourceText = Helper.ConvertIntNumberToString(WorldLocationData.Data.ResourceQuantity, 10000, true);

        var user = WorldLocationData.Data.User;
        var march = GetMarch();
        IsGoldKb = false;

        // A march in the DEFAULT direction counts as no march, so the location falls through to
        // the user or neutral case.
        if (march != null && march.Direction != Braredex.Vikings.Server.API.MarchDirection.DEFAULT)
        {
            SetMyLocationState(march);
        }
        else if (user != null)
        {
            // Uses the location's AllianceData; the THERE branch of SetMyLocationState shows the
            // viewer's own alliance instead.
            UpdateAllianceName(AllianceData);

            ResourceLocationState = (int)ResourceLocationOwnerState.OtherPlayerLocationState;
            Helper.LoadUserAvatar(WorldLocationData.Data.User, CityIconProperty);
            IsFriendMember = IsFriend();
            UpdateUserNameTitle(user.Name, IsFriendMember);

            if (IsFriendMember)
            {
                State = LocationState.FriendFriendState;
                IsFriendText = Language.Locations_Dialog.CannotAttackLocationCapturedByJarlOfYourClan;
            }
            else
            {
                // Attack and spy are both called with false.
                Buttons.AddButton(GetAttackBtnText(), () => Attack(false), true);
                Buttons.AddButton(Language.Common.Spy, () => Spy(false), true);
                State = LocationState.EnemyLocationState;
            }            
        }
        else
        {
            ResourceLocationState = (int)ResourceLocationOwnerState.NeutralLocation;
            State = LocationState.NeutralLocation;
            UpdateLocationTitle();

            Buttons.AddButton(Language.Common.Capture, Capture, true);

            // The gold countdown starts for MineGoldEvent and for any type above level 6, except
            // OreMineMotherEvent at exactly level 7. For example, Farm level 7 starts it,
            // OreMineMotherEvent level 7 does not, and OreMineMotherEvent level 8 does.
            if (WorldLocationData.Data.Type == LocationType.MineGoldEvent || (WorldLocationData.Data.Level > 6
                && (WorldLocationData.Data.Type != LocationType.OreMineMotherEvent || WorldLocationData.Data.Level != 7)))
            {
                IsGoldKb = true;
                GoldKbWaitHandler();
            }
        }

        LocationOwnerState = (int)State;
    }

    protected virtual string GetAttackBtnText()
    {
        return Language.Common.Attack;
    }

    /// <summary>
    /// HERE means troops are on the way: the title shows the holder's name or the location, and
    /// InLocation is false. THERE means troops are at the location: the viewer's own name, avatar
    /// and alliance are shown, and State becomes MylocationState. The countdown and the march
    /// button are added for every direction.
    /// </summary>
    protected virtual void SetMyLocationState(Data.MarchData march)
    {
        ResourceLocationState = (int)ResourceLocationOwnerState.MylocationState;

        if (march.Direction == Braredex.Vikings.Server.API.MarchDirection.HERE)
        {
            var user = WorldLocationData.Data.User;
            if (user != null)
            {
                UpdateUserNameTitle(user.Name, false);
            }
            else
            {
                UpdateLocationTitle();
            }

            // IsFriend is checked before the holder, so a friendly location stays
            // FriendFriendState; otherwise a held location is enemy and an unheld one neutral.
            if (IsFriend())
                State = LocationState.FriendFriendState;
            else
                State = user != null ? LocationState.EnemyLocationState : LocationState.NeutralLocation;

            InLocation = false;
            CapturedInfoText = Language.WatchTower_Dialog.MarchTroops;
        }
        else if (march.Direction == Braredex.Vikings.Server.API.MarchDirection.THERE)
        {
            UpdateMyUserNameTitle();

            State = LocationState.MylocationState;
            InLocation = true;
            CapturedInfoText = Language.WatchTower_Dialog.TroopsYeldingResources;

            Helper.LoadUserAvatar(CoreBase.Game.User.Avatar, CityIconProperty);
            UpdateAllianceName(CoreBase.Game.User.Alliance);
        }

        MarchWaitHandler();
        AddMarchButton();
    }

    /// <summary>
    /// Re-reads the march on each tick, writes TimeLeft, and repeats every 0.3 s while more than
    /// one second remains; it stops when Data or the march is null.
    /// </summary>
    private void MarchWaitHandler()
    {
        if (Data == null)
            return;

        var march = GetMarch();

        if (march == null)
            return;

        TimeLeft = Helper.SecondsToString(march.RemainingTime);

        if (march.RemainingTime > 1)
            Helper.Wait(0.3f, MarchWaitHandler, "march" + march.GetHashCode());
    }

    /// <summary>
    /// Writes into the same TimeLeft as the march countdown; CreateControls starts it only on
    /// neutral locations, where no march countdown runs.
    /// </summary>
    private void GoldKbWaitHandler()
    {
        if (Data == null || WorldLocationData == null || WorldLocationData.Data == null)
            return;

        // Updates from GoldMineKbLeftTime every 0.3 s while more than one second remains, under
        // the "locationGold" key that Clean also uses.
        if (WorldLocationData.Data.Type == LocationType.MineGoldEvent || WorldLocationData.Data.Level > 6)
        {
            TimeLeft = Helper.SecondsToString(WorldLocationData.Data.GoldMineKbLeftTime);

            if (WorldLocationData.Data.GoldMineKbLeftTime > 1)
                Helper.Wait(0.3f, GoldKbWaitHandler,
                    "locationGold" + WorldLocationData.Data.GetHashCode());
            else
            {
                // At expiry, the gold wait is stopped for MineGoldEvent, and the enclosing
                // SentinelItemContent, if there is one, is cleaned.
                if (WorldLocationData.Data != null && WorldLocationData.Data.Type == LocationType.MineGoldEvent)
                    Helper.StopWait("locationGold" + WorldLocationData.Data.GetHashCode());

                var resourceItem = FindParent<SentinelItemContent>();
                if (resourceItem != null)
                    resourceItem.Clean();
            }
        }
    }

    /// <summary>
    /// Empty text when there is no alliance or its Id is 0; otherwise "[tag]name", e.g.
    /// "[ABC]North".
    /// </summary>
    protected virtual void UpdateAllianceName(Data.AllianceData alliance)
    {
        if (alliance == null || alliance.Id == 0)
            TypeText = string.Empty;
        else
        {            
            TypeText = "[" + alliance.Tag + "]" + alliance.Name;
        }
    }

    /// <summary>
    /// Maps event variants to their base type; OreMineMotherEvent and MineGoldEvent both become
    /// OreMine, and unlisted types pass through unchanged.
    /// </summary>
    protected LocationType ConverLocationType(LocationType type)
    {
        switch (type)
        {
            case LocationType.FarmMotherEvent: return LocationType.Farm;
            case LocationType.SawmillMotherEvent: return LocationType.Sawmill;
            case LocationType.OreMineMotherEvent:
            case LocationType.MineGoldEvent: return LocationType.OreMine;
            case LocationType.StoneQuarryMotherEvent: return LocationType.StoneQuarry;
            case LocationType.CopperSmelterEvent: return LocationType.CopperSmelter;
            case LocationType.SilverMineEvent: return LocationType.SilverMine;
            default: return type;
        }
    }

    /// <summary>
    /// Picks the icon name from the mapped type, so each event variant shares its base icon; types
    /// not listed get an empty string.
    /// </summary>
    protected virtual string GetIcon()
    {
        switch (ConverLocationType(WorldLocationData.Data.Type))
        {
            case LocationType.Farm: return "icon_17_food_production_color";
            case LocationType.StoneQuarry: return "icon_19_stone_production_color";
            case LocationType.SilverMine: return "icon_21_silver_production_color";
            case LocationType.CopperSmelter: return "icon_20_metal_production_color";
            case LocationType.Sawmill: return "icon_18_wood_production_color";
            case LocationType.OreMine:
            case LocationType.MineGoldEvent: return "resource_gold";

            default: return string.Empty;
        }
    }
}
