/*
 * Fills the description block for an occupied world location with its description, level line and
 * marker flags. CreateControls picks a resource description or the generic city text and sets the
 * level. UpdateMarkers then chooses the markers, and NoMarkersEnabled is set only when no other
 * marker was switched on.
 */
using Data;
using EZData;
using Braredex.Vikings.Server.API.Dictionary;

public class WorldCityLocationDescriptionBlock : WorldLocationDescriptionBlock
{
	private readonly Property<bool> _privateEnemyMarkerEnabledProperty = new Property<bool>();

	private readonly Property<bool> _privateNoMarkersEnabledProperty = new Property<bool>();

	private readonly Property<bool> _privateNeutralMarkerEnabledProperty = new Property<bool>();

	private readonly Property<bool> _privateAllianceMarkerEnabledProperty = new Property<bool>();

	private readonly Property<bool> _privateKvKIgnorelMarkerEnabledProperty = new Property<bool>();

	public Property<bool> EnemyMarkerEnabledProperty => _privateEnemyMarkerEnabledProperty;

	public bool EnemyMarkerEnabled
	{
		get
		{
			return EnemyMarkerEnabledProperty.GetValue();
		}
		set
		{
			EnemyMarkerEnabledProperty.SetValue(value);
		}
	}

	public Property<bool> NoMarkersEnabledProperty => _privateNoMarkersEnabledProperty;

	public bool NoMarkersEnabled
	{
		get
		{
			return NoMarkersEnabledProperty.GetValue();
		}
		set
		{
			NoMarkersEnabledProperty.SetValue(value);
		}
	}

	public Property<bool> NeutralMarkerEnabledProperty => _privateNeutralMarkerEnabledProperty;

	public bool NeutralMarkerEnabled
	{
		get
		{
			return NeutralMarkerEnabledProperty.GetValue();
		}
		set
		{
			NeutralMarkerEnabledProperty.SetValue(value);
		}
	}

	public Property<bool> AllianceMarkerEnabledProperty => _privateAllianceMarkerEnabledProperty;

	public bool AllianceMarkerEnabled
	{
		get
		{
			return AllianceMarkerEnabledProperty.GetValue();
		}
		set
		{
			AllianceMarkerEnabledProperty.SetValue(value);
		}
	}

	public Property<bool> KvKIgnorelMarkerEnabledProperty => _privateKvKIgnorelMarkerEnabledProperty;

	public bool KvKIgnorelMarkerEnabled
	{
		get
		{
			return KvKIgnorelMarkerEnabledProperty.GetValue();
		}
		set
		{
			KvKIgnorelMarkerEnabledProperty.SetValue(value);
		}
	}

	public WorldCityLocationDescriptionBlock()
		: base("World/LocationDescriptionBlock")
	{
	}

	protected override void CreateControls()
	{
		base.CreateControls();
		Data.WorldLocationData worldLocation = Data.WorldLocation;
		// Resource locations index the localized descriptions by their type number; all others,
		// cities included, get the generic text about other jarls' cities.
		Description = (DataHelper.IsResourceLocation(worldLocation) ? Language.Locations.Description[(int)worldLocation.Data.Type].Value : Language.Locations_Dialog.CitiesOfOtherJarlsUsuallyAreGoodProtectedButInCaseOfSuccessfulAttackLootWillCompensateAllLosses);
		// Cities show their city level through SetCityLevelString; the medium types and all other
		// types format the location's own level in the same way.
		if (worldLocation.Data.Type == LocationType.City)
		{
			SetCityLevelString(worldLocation);
		}
		else if (worldLocation.Data.Type == LocationType.KeepMedium || worldLocation.Data.Type == LocationType.TreasureMedium || worldLocation.Data.Type == LocationType.MoundMedium || worldLocation.Data.Type == LocationType.FieldMedium)
		{
			Level = string.Format(Language.Locations_Dialog.Level, worldLocation.Data.Level);
		}
		else
		{
			Level = string.Format(Language.Locations_Dialog.Level, worldLocation.Data.Level);
		}
		UpdateMarkers();
	}

	private void UpdateMarkers()
	{
		Data.WorldLocationData worldLocation = Data.WorldLocation;
		bool flag = false;
		// During an active alliance battle the markers follow the owner's battle state. The
		// alliance marker also needs the location's Z to equal the battle's enemy kingdom; for
		// example, an ally at Z 4 while the enemy kingdom is 4 shows it, and an ally at Z 2 shows
		// no marker.
		if (AllianceBattleHelper.GetSuitable().IsActive())
		{
			AllianceBattleHelper.UserState userState = AllianceBattleHelper.GetSuitable().GetUserState(worldLocation.Data.User);
			EnemyMarkerEnabled = userState == AllianceBattleHelper.UserState.Enemy;
			AllianceMarkerEnabled = userState == AllianceBattleHelper.UserState.Alliance && worldLocation.Point.Z == AllianceBattleHelper.GetSuitable().EnemyKingdomId;
			NeutralMarkerEnabled = userState == AllianceBattleHelper.UserState.Neutral;
			flag = EnemyMarkerEnabled || AllianceMarkerEnabled || NeutralMarkerEnabled;
		}
		else if (worldLocation.Data.Type == LocationType.City)
		{
			// Outside a battle only cities can get a marker. The ignore marker for a late-teleport
			// user is checked first; failing that, a city with a phantom in the user's base
			// kingdom gets the enemy marker.
			if (DataHelper.IsKingdomCompetitionLateTeleportUser(worldLocation.Data))
			{
				KvKIgnorelMarkerEnabled = true;
				flag = true;
			}
			else if (worldLocation.Data.User.CityPhantom != null && worldLocation.Data.KingdomId == CoreBase.Game.User.GetBaseKingdomId())
			{
				EnemyMarkerEnabled = true;
				flag = true;
			}
		}
		// When nothing matched, the no-markers state is shown instead.
		NoMarkersEnabled = !flag;
	}

	protected virtual void SetCityLevelString(Data.WorldLocationData location)
	{
		// The level text gets the city level and 21 as its two arguments, so a level-7 city fills
		// the slots with 7 and 21.
		Level = string.Format(Language.BuildingInfo.LevelOfBuilding, location.Data.User.CityLevel, 21);
	}
}
