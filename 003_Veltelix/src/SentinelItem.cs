/*
 * Presents one location found by the sentinel search as a bindable list row. The LocationData is
 * wrapped in a WorldLocationData, and UpdateItem derives from it the image, level, link, distance,
 * shield, bonus-lair and kingdom-relation values held in EZData properties. UpdateItem runs when
 * CreateControls builds the widgets and again whenever UpdateData swaps in new data; the
 * constructor does not run it. Inside UpdateItem the order matters: the content for the location
 * type is rebuilt first, later steps overwrite IsLevelVisible, and the owner state is read from
 * that fresh content at the end. GoToPoint moves the kingdom view to the same location.
 */
using System;
using System.Globalization;
using Data;
using EZData;
using Braredex.Vikings.Server.API.Dictionary;
using UnityEngine;
using BoostType = Braredex.Vikings.Server.API.Dictionary.BoostType;
using LocationKind = Braredex.Vikings.Server.API.Dictionary.LocationKind;
using LocationType = Braredex.Vikings.Server.API.Dictionary.LocationType;

public class SentinelItem : DynamicControl
{
    /// <summary>
    /// Each backing Property below is exposed twice: once as the Property object for binding, and
    /// once as a plain get/set wrapper that goes through GetValue and SetValue, so setting a
    /// wrapper updates whatever is bound to it.
    /// </summary>
    private readonly Property<Texture2D> _privateImageProperty = new Property<Texture2D>();
    private readonly Property<string> _privateLevelTextProperty = new Property<string>();
    private readonly Property<string> _privateLinkTextProperty = new Property<string>();
    private readonly Property<string> _privateDistanceTextProperty = new Property<string>();
    /// <summary>
    /// Holds the location content's State cast to int; it is written only when a content object
    /// exists.
    /// </summary>
    private readonly Property<int> _privateLocationOwnerStateProperty = new Property<int>();
    private readonly Property<Texture2D> _privateCityIconProperty = new Property<Texture2D>();
    private readonly Property<string> _privateProgressStringProperty = new Property<string>();
    private readonly Property<bool> _privateIsEnemyKingdomProperty = new Property<bool>();
    private readonly Property<bool> _privateIsFriendlyKingdomProperty = new Property<bool>();
    private readonly Property<bool> _privateIsNeutralProperty = new Property<bool>();
    private readonly Property<bool> _privateIsBonusGoldLairProperty = new Property<bool>();
    private readonly Property<bool> _privateIsUnderShieldProperty = new Property<bool>();
    private readonly Property<bool> _privateIsLevelVisibleProperty = new Property<bool>();
    private readonly Property<string> _privateAdditionalMonsterIconProperty = new Property<string>();
    private readonly Property<bool> _privateIsCounselorMonsterProperty = new Property<bool>();
    private readonly Property<bool> _privateIsKvKIgnoreProperty = new Property<bool>();
    /// <summary>
    /// Filled on first successful access through InnerContent and reused after that.
    /// </summary>
    private GameObject _innerContent;
    /// <summary>
    /// Replaced, never changed in place, by the constructor and UpdateData; every update method
    /// reads it.
    /// </summary>
    private WorldLocationData _worldLocationData;
    /// <summary>
    /// Child control for the current location type; CreateLocationContent cleans and replaces it,
    /// and it stays null for types that method does not handle.
    /// </summary>
    private SentinelLocation _locationContent;

    /// <summary>
    /// Only stores the wrapped data; the UI values are filled once CreateControls runs.
    /// </summary>
    public SentinelItem(LocationData locationData) : base("BuildingsPanel/Sentinel/SearchTab/Item/SentinelItem")
    {
        _worldLocationData = GetWorldLocationData(locationData);
    }

    /// <summary>
    /// Get Image that Texture2D.
    /// </summary>
    public Property<Texture2D> ImageProperty
    {
        get
        {
            return _privateImageProperty;
        }
    }
    /// <summary>
    /// Get or Set Image that Texture2D.
    /// </summary>
    public Texture2D Image
    {
        get
        {
            return this.ImageProperty.GetValue();
        }
        set
        {
            this.ImageProperty.SetValue(value);
        }
    }

    /// <summary>
    /// Get LevelText that String.
    /// </summary>
    public Property<string> LevelTextProperty
    {
        get
        {
            return _privateLevelTextProperty;
        }
    }
    /// <summary>
    /// Get or Set LevelText that String.
    /// </summary>
    public string LevelText
    {
        get
        {
            return this.LevelTextProperty.GetValue();
        }
        set
        {
            this.LevelTextProperty.SetValue(value);
        }
    }

    /// <summary>
    /// Get LinkText that String.
    /// </summary>
    public Property<string> LinkTextProperty
    {
        get
        {
            return _privateLinkTextProperty;
        }
    }
    /// <summary>
    /// Get or Set LinkText that String.
    /// </summary>
    public string LinkText
    {
        get
        {
            return this.LinkTextProperty.GetValue();
        }
        set
        {
            this.LinkTextProperty.SetValue(value);
        }
    }

    /// <summary>
    /// Get DistanceText that String.
    /// </summary>
    public Property<string> DistanceTextProperty
    {
        get
        {
            return _privateDistanceTextProperty;
        }
    }
    /// <summary>
    /// Get or Set DistanceText that String.
    /// </summary>
    public string DistanceText
    {
        get
        {
            return this.DistanceTextProperty.GetValue();
        }
        set
        {
            this.DistanceTextProperty.SetValue(value);
        }
    }

    /// <summary>
    /// Get LocationOwnerState that Integer Property.
    /// </summary>
    public Property<int> LocationOwnerStateProperty
    {
        get
        {
            return _privateLocationOwnerStateProperty;
        }
    }
    /// <summary>
    /// Get or Set LocationOwnerState that Integer.
    /// </summary>
    public int LocationOwnerState
    {
        get
        {
            return this.LocationOwnerStateProperty.GetValue();
        }
        set
        {
            this.LocationOwnerStateProperty.SetValue(value);
        }
    }

    /// <summary>
    /// Get CityIcon that Texture2D.
    /// </summary>
    public Property<Texture2D> CityIconProperty
    {
        get
        {
            return _privateCityIconProperty;
        }
    }
    /// <summary>
    /// Get or Set CityIcon that Texture2D.
    /// </summary>
    public Texture2D CityIcon
    {
        get
        {
            return this.CityIconProperty.GetValue();
        }
        set
        {
            this.CityIconProperty.SetValue(value);
        }
    }

    /// <summary>
    /// Get ProgressString that String.
    /// </summary>
    public Property<string> ProgressStringProperty
    {
        get
        {
            return _privateProgressStringProperty;
        }
    }
    /// <summary>
    /// Get or Set ProgressString that String.
    /// </summary>
    public string ProgressString
    {
        get
        {
            return this.ProgressStringProperty.GetValue();
        }
        set
        {
            this.ProgressStringProperty.SetValue(value);
        }
    }

    /// <summary>
    /// Get IsEnemyKingdom that Boolean.
    /// </summary>
    public Property<bool> IsEnemyKingdomProperty
    {
        get
        {
            return _privateIsEnemyKingdomProperty;
        }
    }
    /// <summary>
    /// Get or Set IsEnemyKingdom that Boolean.
    /// </summary>
    public bool IsEnemyKingdom
    {
        get
        {
            return this.IsEnemyKingdomProperty.GetValue();
        }
        set
        {
            this.IsEnemyKingdomProperty.SetValue(value);
        }
    }

    /// <summary>
    /// Get IsFriendlyKingdom that Boolean.
    /// </summary>
    public Property<bool> IsFriendlyKingdomProperty
    {
        get
        {
            return _privateIsFriendlyKingdomProperty;
        }
    }
    /// <summary>
    /// Get or Set IsFriendlyKingdom that Boolean.
    /// </summary>
    public bool IsFriendlyKingdom
    {
        get
        {
            return this.IsFriendlyKingdomProperty.GetValue();
        }
        set
        {
            this.IsFriendlyKingdomProperty.SetValue(value);
        }
    }

    /// <summary>
    /// Get IsNeutral that Boolean.
    /// </summary>
    public Property<bool> IsNeutralProperty
    {
        get
        {
            return _privateIsNeutralProperty;
        }
    }
    /// <summary>
    /// Get or Set IsNeutral that Boolean.
    /// </summary>
    public bool IsNeutral
    {
        get
        {
            return this.IsNeutralProperty.GetValue();
        }
        set
        {
            this.IsNeutralProperty.SetValue(value);
        }
    }

    /// <summary>
    /// Get IsBonusGoldLair that Boolean.
    /// </summary>
    public Property<bool> IsBonusGoldLairProperty
    {
        get
        {
            return _privateIsBonusGoldLairProperty;
        }
    }
    /// <summary>
    /// Get or Set IsBonusGoldLair that Boolean.
    /// </summary>
    public bool IsBonusGoldLair
    {
        get
        {
            return this.IsBonusGoldLairProperty.GetValue();
        }
        set
        {
            this.IsBonusGoldLairProperty.SetValue(value);
        }
    }

    /// <summary>
    /// Get IsUnderShield that Boolean.
    /// </summary>
    public Property<bool> IsUnderShieldProperty
    {
        get
        {
            return _privateIsUnderShieldProperty;
        }
    }
    /// <summary>
    /// Get or Set IsUnderShield that Boolean.
    /// </summary>
    public bool IsUnderShield
    {
        get
        {
            return this.IsUnderShieldProperty.GetValue();
        }
        set
        {
            this.IsUnderShieldProperty.SetValue(value);
        }
    }

    /// <summary>
    /// Get IsLevelVisible that Boolean.
    /// </summary>
    public Property<bool> IsLevelVisibleProperty
    {
        get
        {
            return _privateIsLevelVisibleProperty;
        }
    }
    /// <summary>
    /// Get or Set IsLevelVisible that Boolean.
    /// </summary>
    public bool IsLevelVisible
    {
        get
        {
            return this.IsLevelVisibleProperty.GetValue();
        }
        set
        {
            this.IsLevelVisibleProperty.SetValue(value);
        }
    }

    /// <summary>
    /// Get AdditionalMonsterIcon that String.
    /// </summary>
    public Property<string> AdditionalMonsterIconProperty
    {
        get
        {
            return _privateAdditionalMonsterIconProperty;
        }
    }
    /// <summary>
    /// Get or Set AdditionalMonsterIcon that String.
    /// </summary>
    public string AdditionalMonsterIcon
    {
        get
        {
            return this.AdditionalMonsterIconProperty.GetValue();
        }
        set
        {
            this.AdditionalMonsterIconProperty.SetValue(value);
        }
    }

    /// <summary>
    /// Get IsCounselorMonster that Boolean.
    /// </summary>
    public Property<bool> IsCounselorMonsterProperty
    {
        get
        {
            return _privateIsCounselorMonsterProperty;
        }
    }
    /// <summary>
    /// Get or Set IsCounselorMonster that Boolean.
    /// </summary>
    public bool IsCounselorMonster
    {
        get
        {
            return this.IsCounselorMonsterProperty.GetValue();
        }
        set
        {
            this.IsCounselorMonsterProperty.SetValue(value);
        }
    }

    /// <summary>
    /// Get IsKvKIgnore that Boolean.
    /// </summary>
    public Property<bool> IsKvKIgnoreProperty
    {
        get
        {
            return _privateIsKvKIgnoreProperty;
        }
    }
    /// <summary>
    /// Get or Set IsKvKIgnore that Boolean.
    /// </summary>
    public bool IsKvKIgnore
    {
        get
        {
            return this.IsKvKIgnoreProperty.GetValue();
        }
        set
        {
            this.IsKvKIgnoreProperty.SetValue(value);
        }
    }

    public event EmptyHandler OnUpdateItemData;

    public GameObject InnerContent
    {
        get
        {
            // Looks the child up only once the Unity instance exists; until then it returns null
            // and tries again on the next access, and after a hit the cached object is returned
            // without a new search.
            if ((_innerContent == null) && Instance)
            {
                _innerContent = FindGameObject("Background");
            }
            return _innerContent;
        }
    }

    /// <summary>
    /// Swaps in new data and rebuilds the whole row, including a fresh location content child.
    /// </summary>
    public void UpdateData(LocationData locationData)
    {
        _worldLocationData = GetWorldLocationData(locationData);
        UpdateItem();
    }

    public virtual void UpdateLinkText()
    {
        // Formats the location's point through Helper.CoordToUIString; derived types can override
        // this to supply other link text.
        LinkText = Helper.CoordToUIString(_worldLocationData.Data.Point, true);
    }

    private void UpdateItem()
    {
        // Reset first so that a row reused for new data starts visible; UpdateIcon and the level
        // check below may turn it off again.
        IsLevelVisible = true;
        // Content is built before the status and icon steps so that the owner state read at the
        // end belongs to the current data.
        CreateLocationContent();
        UpdateLocationStatus();
        UpdateLinkText();
        UpdateDistanceText(_worldLocationData);
        IsUnderShield = Helper.HasBoost(_worldLocationData.Data.Boosts, BoostType.BoostShield);

        // Cities with an owner show the owner's city level rather than the location level.
        if (_worldLocationData.Data.Type == LocationType.City && _worldLocationData.Data.User != null)
        {
            // Invariant culture keeps the number formatting independent of the device locale.
            LevelText = _worldLocationData.Data.User.CityLevel.ToString(CultureInfo.InvariantCulture);
        }
        else
        {
            LevelText = _worldLocationData.Data.Level.ToString(CultureInfo.InvariantCulture);
        }

        // Runs before the level check so that a monster whose level UpdateIcon shows (Light kind)
        // still has it hidden when its level is above 6.
        UpdateIcon();

        // Example: an OldMine at level 2 or a Gold location at level 7 qualifies here, while a
        // Farm at level 5 does not.
        var isBonusGoldLair = _worldLocationData.Data.Type == LocationType.OldMine ||
                              _worldLocationData.Data.Level > 6;

        // A level above 6 on a monster or a monster resource location hides the level whatever
        // UpdateIcon chose; for example, a Light monster at level 8 ends up hidden.
        if (_worldLocationData.Data.Level > 6 && (DataHelper.IsMonsterResourceLocation(_worldLocationData) ||
                                                  _worldLocationData.Data.Type == LocationType.Monster))
        {
            IsLevelVisible = false;
        }

        // Monsters and monster resource locations never show the bonus flag, so a Monster at level
        // 9 gives false even though it passed the level test.
        IsBonusGoldLair = isBonusGoldLair && !(DataHelper.IsMonsterResourceLocation(_worldLocationData) ||
                                               _worldLocationData.Data.Type == LocationType.Monster);

        IsUnderShield = Helper.HasBoost(_worldLocationData.Data.Boosts, BoostType.BoostShield);
        // Reads the State of the content built in CreateLocationContent; a location type with no
        // content case leaves it null, and the state is then not set.
        if (_locationContent != null)
        {
            LocationOwnerState = (int)_locationContent.State;
        }
    }

    public void GoToPoint()
    {
        // Navigates by the location's own point.
        CoreBase.Game.KingdomManager.NavigateToLocation(_worldLocationData.Data.Point);
    }

    protected override void CreateControls()
    {
        base.CreateControls();
        // The bindings are filled only after base.CreateControls has built the widgets that the
        // properties drive.
        UpdateItem();
    }

    protected void UpdateLocationStatus()
    {
        // These three flags are cleared on every call, but IsNeutral is not, so for locations that
        // are not owned cities it keeps its earlier value.
        IsFriendlyKingdom = false;
        IsEnemyKingdom = false;
        IsKvKIgnore = false;

        // Only cities that have an owner get a relation; every other location leaves the flags
        // cleared.
        if (_worldLocationData.Data.Type == LocationType.City && (_worldLocationData.Data.User != null))
        {
            IsNeutral = false;

            // When the player's own city sits in the throne kingdom, only a shared alliance
            // counts: friendly needs both alliances to be present with the same Id, and enemy
            // stays false.
            if (DataHelper.IsThroneKingdom(CoreBase.Game.User.CurrentCity.Point))
            {
                IsNeutral = false;
                IsEnemyKingdom = false;
                IsFriendlyKingdom = _worldLocationData.Data.User.Alliance != null &&
                                    CoreBase.Game.User.Alliance != null &&
                                    _worldLocationData.Data.User.Alliance.Id ==
                                    CoreBase.Game.User.Alliance.Id;
            }
            else
            {
                // Late-teleport users in the kingdom competition are marked as ignored and the
                // method stops there, leaving friendly and enemy false.
                if (DataHelper.IsKingdomCompetitionLateTeleportUser(_worldLocationData.Data))
                {
                    IsKvKIgnore = true;
                    return;
                }

                // An active alliance battle sets all three flags from the helper's user state.
                // Friendly also needs the Z of the location's point to equal the helper's
                // EnemyKingdomId, so a user in the Alliance state with a different Z gets no flag.
                if (AllianceBattleHelper.GetSuitable().IsActive())
                {
                    var user = _worldLocationData.Data.User;
                    var state = AllianceBattleHelper.GetSuitable().GetUserState(user);
                    IsFriendlyKingdom = state == AllianceBattleHelper.UserState.Alliance &&
                                        _worldLocationData.Point.Z == AllianceBattleHelper.GetSuitable().EnemyKingdomId;
                    IsEnemyKingdom = state == AllianceBattleHelper.UserState.Enemy;
                    IsNeutral = state == AllianceBattleHelper.UserState.Neutral;
                }
                else if (_worldLocationData.Data.User.CityPhantom != null)
                {
                    // When the target has a phantom city, Z values are compared. If the player
                    // also has a phantom, the two phantoms are compared: a different Z means enemy
                    // and the same Z means friendly. Otherwise the player's current city Z is
                    // compared with the target phantom's Z, and that path can only mark enemy.
                    if (CoreBase.Game.User.CurrentCity.CityPhantom != null)
                    {
                        if (_worldLocationData.Data.User.CityPhantom.Point.Z !=
                            CoreBase.Game.User.CurrentCity.CityPhantom.Point.Z)
                        {
                            IsEnemyKingdom = true;
                        }
                        else
                        {
                            IsFriendlyKingdom = true;
                        }
                    }
                    else
                    {
                        if (CoreBase.Game.User.CurrentCity.Point.Z !=
                            _worldLocationData.Data.User.CityPhantom.Point.Z)
                        {
                            IsEnemyKingdom = true;
                        }
                    }
                }
            }
        }
    }

    protected virtual void CreateLocationContent()
    {
        // The previous child is cleaned and dropped first so that repeated UpdateData calls do not
        // pile up content objects.
        if (_locationContent != null)
        {
            _locationContent.Clean();
            _locationContent = null;
        }

        switch (_worldLocationData.Data.Type)
        {
            case LocationType.City:
                // Each content type is resolved through IoCSetup with the wrapped data as its
                // argument.
                _locationContent = IoCSetup.Resolve<CityLocation>(_worldLocationData);
                break;
            case LocationType.Lumber:
            case LocationType.Farm:
            case LocationType.GoldMine:
            case LocationType.StoneMine:
            case LocationType.IronMine:
            case LocationType.Food:
            case LocationType.Wood:
            case LocationType.Gold:
            case LocationType.Stone:
            case LocationType.Iron:
            case LocationType.OldMine:
            case LocationType.TrollTower:
            case LocationType.PriscusFortress:
            case LocationType.Battlement:
                _locationContent = IoCSetup.Resolve<ResourceLocation>(_worldLocationData);
                break;
            case LocationType.Monster:
                _locationContent = IoCSetup.Resolve<MonsterLocation>(_worldLocationData);
                break;
            default:
                // Unhandled types return before AddChild and Update and leave _locationContent
                // null, which UpdateItem checks before reading State.
                return;
        }
        AddChild(_locationContent);

        Update();
    }

    protected virtual void UpdateDistanceText(WorldLocationData data)
    {
        // Rounds the straight-line distance from the player's current city to a whole number
        // before formatting it into the localized Distance text; for example, 12.4 is shown as 12.
        DistanceText =
            string.Format(Language.WatchTower_Dialog.Distance,
                Mathf.RoundToInt(data.Data.Point.DistanceTo(CoreBase.Game.User.CurrentCity.Point)));
    }

    private void UpdateIcon()
    {
        var locationType = _worldLocationData.Data.Type;
        // Both are reset on every call so that values from earlier data never carry over into a
        // row for a non-monster location.
        IsCounselorMonster = false;
        AdditionalMonsterIcon = string.Empty;

        if (locationType == LocationType.Monster)
        {
            // Looks up monster details by id and time id. When none are found, the image is left
            // unchanged, the extra icon and counselor flag stay reset, and IsLevelVisible keeps
            // the value UpdateItem gave it.
            var monsterInfo = CoreBase.Game.CompetitionsManager.GetMonsterInformation(_worldLocationData.Data.MonsterId,
                _worldLocationData.Data.MonsterTimeId);
            if (monsterInfo != null)
            {
                SetImage(ImageProperty, monsterInfo.PreviewUrl);
                AdditionalMonsterIcon = DataHelper.GetAdditionalMonsterIcon(_worldLocationData.Data, monsterInfo);
                // Only Light monsters show their level here; UpdateItem can still hide it for
                // levels above 6.
                IsLevelVisible = monsterInfo.Kind == Braredex.Vikings.Server.API.Model.MonsterKind.Light;
                IsCounselorMonster = _worldLocationData.Data.LocationKind == LocationKind.Counselor;
            }
        }
        else
        {
            // Monster resource locations use the lair preview image; other locations use the icon
            // path from DataHelper.
            if (DataHelper.IsMonsterResourceLocation(_worldLocationData))
            {
                SetImage(ImageProperty, _worldLocationData.Data.LairPreview);
            }
            else
            {
                SetImage(ImageProperty, DataHelper.GetLocationIconPath(_worldLocationData));
            }
        }
    }

    private WorldLocationData GetWorldLocationData(LocationData locationData)
    {
        // Wraps the data with its own point, so Data.Point and Point refer to the same location.
        return new WorldLocationData(locationData.Point, locationData, 0.0f);
    }
}
