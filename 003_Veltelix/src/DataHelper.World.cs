using System;
using System.Collections.Generic;
using System.Linq;
using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;
using Braredex.Vikings.Server.API.Model;
using Data;
using DictionaryInfo;

/// <summary>
/// The world: kingdoms, the throne kingdom and its emperor, wonders, world locations and what
/// kind they are, bookmarks, teleport cooldowns and the kingdom competitions' late teleports.
/// </summary>
public static partial class DataHelper
{
	/// <summary>
	/// The throne (in the throne kingdom) and each kingdom's wonder stand on this cell.
	/// </summary>
	private const int WonderX = 256;
	private const int WonderY = 512;

	/// <summary>
	/// How many cells around its centre cell the wonder (or the throne) covers.
	/// </summary>
	private const int WonderAreaRadius = 1;

	#region Throne kingdom and emperor

	public static int ThroneKingdomId
	{
		get { return Veltelix.Framework.Constants.THRONE_KINGDOM_ID; }
	}

	/// <summary>
	/// The throne's cell in the throne kingdom.
	/// </summary>
	public static Point ThroneKingdomPoint
	{
		get { return new Point(WonderX, WonderY, ThroneKingdomId); }
	}

	/// <summary>
	/// The throne kingdom, once the kingdom list holds it.
	/// </summary>
	public static KingdomData ThroneKingdom
	{
		get
		{
			KingdomData kingdom;
			return CoreBase.Game.KingdomManager.KingdomsById.TryGetValue(ThroneKingdomId, out kingdom) ? kingdom : null;
		}
	}

	/// <summary>
	/// The player's home kingdom on the kingdoms map.
	/// </summary>
	public static int KingdomsKingdomId
	{
		get { return User.GetBaseKingdomId(); }
	}

	public static bool IsThroneKingdom(int kingdomId)
	{
		return kingdomId == ThroneKingdomId;
	}

	public static bool IsThroneKingdom(Point point)
	{
		return point != null && IsThroneKingdom(point.Z);
	}

	public static bool IsThroneKingdom(LocationData location)
	{
		return location != null && IsThroneKingdom(location.Point);
	}

	public static bool IsThroneKingdom(WorldLocationData location)
	{
		return location != null && IsThroneKingdom(location.Point);
	}

	/// <summary>
	/// The ruling emperor: the active throne winner, or null.
	/// </summary>
	public static ThroneWinnerUserData Emperor
	{
		get
		{
			var winners = CoreBase.Game.KingdomManager.ThroneWinners;
			var emperor = winners == null ? null : winners.Emperor;
			return emperor != null && emperor.IsActive ? emperor : null;
		}
	}

	public static IUser EmperorUser
	{
		get
		{
			var emperor = Emperor;
			return emperor == null ? null : emperor.User;
		}
	}

	public static int EmperorDignityId
	{
		get
		{
			var emperor = Emperor;
			return emperor == null ? 0 : emperor.DignityId;
		}
	}

	/// <summary>
	/// The emperor's home kingdom; 0 without an emperor.
	/// </summary>
	public static int EmperorKingdomId
	{
		get
		{
			var emperor = Emperor;
			return emperor == null || emperor.User == null ? 0 : emperor.User.GetBaseKingdomId();
		}
	}

	public static bool IsUserEmperor(IUser user)
	{
		var emperor = EmperorUser;
		return user != null && emperor != null && emperor.Id == user.Id;
	}

	public static bool IsMeEmperor
	{
		get
		{
			var emperor = EmperorUser;
			return emperor != null && emperor.Id == User.Id;
		}
	}

	/// <summary>
	/// True when the kingdom has a dignity granted.
	/// </summary>
	public static bool HasDignity(KingdomData kingdom)
	{
		return kingdom != null && kingdom.Dignity != null;
	}

	#endregion

	#region Wonders

	public static Wonder GetWonderById(int wonderId)
	{
		Wonder wonder;
		return Dictionary.Wonders.TryGetValue(wonderId, out wonder) ? wonder : null;
	}

	/// <summary>
	/// The wonder standing in the kingdom.
	/// </summary>
	public static Wonder GetWonderByKingdom(int kingdomId)
	{
		KingdomData kingdom;
		return CoreBase.Game.KingdomManager.KingdomsById.TryGetValue(kingdomId, out kingdom) ? GetWonderById(kingdom.WonderType) : null;
	}

	/// <summary>
	/// True for the wonder's (or the throne's) own cell.
	/// </summary>
	public static bool IsWonderLocation(Point point)
	{
		return point != null && point.X == WonderX && point.Y == WonderY;
	}

	private static bool IsInWonderArea(Point point)
	{
		return point != null && Math.Abs(point.X - WonderX) <= WonderAreaRadius && Math.Abs(point.Y - WonderY) <= WonderAreaRadius;
	}

	/// <summary>
	/// True for a cell the throne covers in the throne kingdom.
	/// </summary>
	public static bool IsThroneArea(Point point)
	{
		return IsThroneKingdom(point) && IsInWonderArea(point);
	}

	/// <summary>
	/// True for a cell a kingdom's wonder covers.
	/// </summary>
	public static bool IsWonderArea(Point point)
	{
		return point != null && !IsThroneKingdom(point) && IsInWonderArea(point);
	}

	/// <summary>
	/// The location types where the wonder battle effects apply.
	/// </summary>
	public static readonly LocationType[] WonderEffectLocationTypes = { LocationType.Wonder };

	/// <summary>
	/// The march types of an assault.
	/// </summary>
	public static readonly MarchType[] AssaultMarchTypes =
	{
		MarchType.AssaultCreator, MarchType.AssaultJoin, MarchType.AssaultMemberAttack, MarchType.AssaultCreatorAttack
	};

	#endregion

	#region Locations

	/// <summary>
	/// The cached world location at the point, or null.
	/// </summary>
	public static WorldLocationData GetLocationData(Point point)
	{
		WorldLocationData location;
		return point != null && User.WorldLocations.TryGetValue(point, out location) ? location : null;
	}

	public static BookmarkData GetBookmark(Point point)
	{
		BookmarkData bookmark;
		return point != null && User.BookmarksByPoint.TryGetValue(point, out bookmark) ? bookmark : null;
	}

	public static bool IsEmptyLocation(WorldLocationData location)
	{
		return location == null || location.Data == null
			|| location.Data.Type == LocationType.Empty || location.Data.Type == LocationType.Undefined;
	}

	/// <summary>
	/// Resource fields (and gold mines) that a march can mine.
	/// </summary>
	public static bool IsResourceLocation(this LocationType type)
	{
		switch (type)
		{
			case LocationType.Wood:
			case LocationType.Stone:
			case LocationType.Metal:
			case LocationType.Food:
			case LocationType.Silver:
			case LocationType.Gold:
			case LocationType.GoldKb:
				return true;
			default:
				return false;
		}
	}

	public static bool IsResourceLocation(WorldLocationData location)
	{
		return location != null && location.Data != null && IsResourceLocation(location.Data.Type);
	}

	/// <summary>
	/// Resource lairs guarded by monsters.
	/// </summary>
	public static bool IsMonsterResourceLocation(LocationType type)
	{
		switch (type)
		{
			case LocationType.WoodLair:
			case LocationType.StoneLair:
			case LocationType.MetalLair:
			case LocationType.FoodLair:
			case LocationType.SilverLair:
			case LocationType.GoldLair:
				return true;
			default:
				return false;
		}
	}

	public static bool IsMonsterResourceLocation(LocationData location)
	{
		return location != null && IsMonsterResourceLocation(location.Type);
	}

	public static bool IsMonsterResourceLocation(WorldLocationData location)
	{
		return location != null && IsMonsterResourceLocation(location.Data);
	}

	public static bool IsGoldLocation(LocationType type)
	{
		return type == LocationType.Gold || type == LocationType.GoldLair || type == LocationType.GoldKb;
	}

	public static bool IsBossMonsterResourceLocation(LocationData location)
	{
		return location != null && location.Type == LocationType.BossMonsterResourcePoint;
	}

	public static bool IsSpecialRevengeLocation(LocationData location)
	{
		return location != null && location.Type == LocationType.SpecialRevengePoint;
	}

	/// <summary>
	/// Locations a march can hold: resource fields, resource lairs and wonders.
	/// </summary>
	public static bool IsCapturableLocation(LocationType type)
	{
		return IsResourceLocation(type) || IsMonsterResourceLocation(type) || type == LocationType.Wonder;
	}

	/// <summary>
	/// A resource field or lair the player's march holds.
	/// </summary>
	public static bool IsMyResourceLocation(WorldLocationData location)
	{
		return location != null && location.Data != null
			&& (IsResourceLocation(location.Data.Type) || IsMonsterResourceLocation(location.Data.Type))
			&& location.Data.User != null && location.Data.User.Id == User.Id;
	}

	public static bool IsAnyPlayerOwnLocation(WorldLocationData location)
	{
		return location != null && location.Data != null && location.Data.User != null && location.Data.User.Id != 0;
	}

	/// <summary>
	/// True when the location's player is a member of the player's alliance (the player included).
	/// </summary>
	public static bool IsAllianceMember(WorldLocationData location)
	{
		if (!IsAnyPlayerOwnLocation(location))
		{
			return false;
		}
		var owner = location.Data.User;
		if (owner.Id == User.Id)
		{
			return true;
		}
		return User.HasAlliance() && owner.HasAlliance() && owner.Alliance.Id == User.Alliance.Id;
	}

	/// <summary>
	/// Held by another player who is not of the player's alliance.
	/// </summary>
	public static bool IsEnemyPlayerOwnLocation(WorldLocationData location)
	{
		return IsAnyPlayerOwnLocation(location) && !IsAllianceMember(location);
	}

	/// <summary>
	/// True when one of the player's attack marches is heading for the location.
	/// </summary>
	public static bool IsCurrentAttackLocation(WorldLocationData location)
	{
		if (location == null)
		{
			return false;
		}
		foreach (var city in GetCities(-1))
		{
			foreach (var march in city.March.Values)
			{
				if (march.Location != null && march.Location.Point == location.Point && IsIncomingAttackMarch(march.Type))
				{
					return true;
				}
			}
		}
		return false;
	}

	/// <summary>
	/// The lair dialog shows the lair's decor when the lair has a model of its own.
	/// </summary>
	public static bool IsShowDecorAtMonsterLairDialog(WorldLocationData location)
	{
		return location != null && location.Data != null && location.Data.IsMonsterLair && !string.IsNullOrEmpty(location.Data.LairModel);
	}

	/// <summary>
	/// The icon of a location of the type and level for the player's fraction. City skins have no
	/// icons of their own in the dictionary, so a skinned city shows its level's icon.
	/// </summary>
	public static string GetLocationIconPath(LocationType type, int level, int citySkinId = 0)
	{
		Location location;
		if (!Dictionary.Location.TryGetValue(type, out location))
		{
			return null;
		}
		LocationLevel locationLevel;
		if (location.Levels.TryGetValue(level, out locationLevel) || location.Levels.TryGetValue(1, out locationLevel))
		{
			var fraction = GetByFraction(locationLevel.Fractions, 0);
			if (fraction != null)
			{
				return fraction.Icon;
			}
		}
		return GetByFraction(location.EmptyLocationIcons, 0);
	}

	public static string GetLocationIconPath(WorldLocationData location)
	{
		if (location == null || location.Data == null)
		{
			return GetLocationIconPath(LocationType.Empty, 1);
		}
		return GetLocationIconPath(location.Data.Type, location.Data.Level, location.Data.CitySkinId);
	}

	/// <summary>
	/// The world map model of a city with the skin, from the bundle beside the other location
	/// models (the dictionary's city skins name no model).
	/// </summary>
	public static string GetCityModelBySkinId(int skinId)
	{
		return "resources/world/locations/city_skin_" + skinId + ".unity3d";
	}

	/// <summary>
	/// The model of a location level for the player's fraction.
	/// </summary>
	public static string GetLevelSkin(Level level)
	{
		if (level == null)
		{
			return null;
		}
		var fraction = GetByFraction(level.Fractions, 0);
		return fraction == null ? null : fraction.Skin;
	}

	/// <summary>
	/// The extra icon of a monster location: the icon of the competition the monster belongs to.
	/// </summary>
	public static string GetAdditionalMonsterIcon(LocationData location, CompetitionMonsterData monster)
	{
		if (location == null || monster == null)
		{
			return null;
		}
		CompetitionData competition;
		if (User.Competitions.TryGetValue(location.MonsterTimeId, out competition) && competition.CompetitionStatus == CompetitionStatus.Started)
		{
			return competition.IconUrl;
		}
		return null;
	}

	#endregion

	#region Teleports

	private static double SecondsLeft(DateTime from, double days)
	{
		if (from == default(DateTime))
		{
			return 0;
		}
		return Math.Max(0, (from.AddDays(days) - DateTime.Now).TotalSeconds);
	}

	private static double ElderTeleportCooldownDays
	{
		get { return Dictionary.GetConstant(CommonConstants.ELDER_TELEPORT_COOLDOWN_DAYS); }
	}

	/// <summary>
	/// Seconds until the player may use the elder teleport again.
	/// </summary>
	public static double GetUserRemainingSecondsToElderTeleport()
	{
		return SecondsLeft(User.LastElderTeleportTime, ElderTeleportCooldownDays);
	}

	/// <summary>
	/// Seconds until the player's account is old enough for the elder teleport.
	/// </summary>
	public static double GetUserRegistrationRemainingSecondsToElderTeleport()
	{
		return SecondsLeft(User.RegisterTime, ElderTeleportCooldownDays);
	}

	/// <summary>
	/// Seconds until the player's account is old enough to teleport to the throne (the same age
	/// as for the elder teleport).
	/// </summary>
	public static double GetUserRegistrationRemainingSecondsToThroneTeleport()
	{
		return SecondsLeft(User.RegisterTime, ElderTeleportCooldownDays);
	}

	/// <summary>
	/// Seconds until the kingdom is old enough to take elder teleports.
	/// </summary>
	public static double GetKingdomRemainingSecondsToElderTeleport(KingdomData kingdom)
	{
		return kingdom == null ? 0 : SecondsLeft(kingdom.Registered, ElderTeleportCooldownDays);
	}

	public static double GetKingdomRemainingSecondsToElderTeleport(int kingdomId)
	{
		KingdomData kingdom;
		return CoreBase.Game.KingdomManager.KingdomsById.TryGetValue(kingdomId, out kingdom) ? GetKingdomRemainingSecondsToElderTeleport(kingdom) : 0;
	}

	#endregion

	#region Competitions

	/// <summary>
	/// True for a player who teleported into a kingdom after the kingdom competition was announced;
	/// with onlyEnemy, only one from another kingdom than the player's.
	/// </summary>
	public static bool IsKingdomCompetitionLateTeleportUser(LocationData location, bool onlyEnemy = false, UserData user = null)
	{
		user = user ?? (location == null ? null : location.User);
		if (user == null || user.Id == User.Id || !CoreBase.Game.CompetitionsManager.KingdomCompetitionIsActive())
		{
			return false;
		}
		var phantom = user.CityPhantom ?? User.CurrentCity.CityPhantom;
		if (phantom == null || user.LastKingdomTeleportUnixTime <= phantom.CompetitionAnnounceUnixTime)
		{
			return false;
		}
		return !onlyEnemy || user.GetBaseKingdomId() != User.GetBaseKingdomId();
	}

	public static bool IsKingdomCompetitionLateTeleportEnemy(LocationData location)
	{
		return IsKingdomCompetitionLateTeleportUser(location, true);
	}

	/// <summary>
	/// Seconds left of the soonest-ending running competition (or previewed one).
	/// </summary>
	public static double GetNotCompletedCompetitions()
	{
		return CoreBase.Game.CompetitionsManager.GetNotCompletedCompetitions;
	}

	public static bool IsMonsterInCompetition(CompetitionData competition, MonsterKind kind)
	{
		return competition != null && competition.Monsters != null && competition.Monsters.Any(monster => monster.Kind == kind);
	}

	/// <summary>
	/// True when the location's monster takes part in a competition.
	/// </summary>
	public static bool IsMonsterIsEnabledInCompetition(LocationData location)
	{
		return location != null && CoreBase.Game.CompetitionsManager.GetMonsterInformation(location.MonsterId, location.MonsterTimeId) != null;
	}

	/// <summary>
	/// The label beside a monster competition's timer: time left while it runs, time to its start
	/// before.
	/// </summary>
	public static string GetMonsterCompetitionTimeMessage(CompetitionData competition)
	{
		if (competition == null)
		{
			return string.Empty;
		}
		return competition.CompetitionStatus == CompetitionStatus.Started
			? Language.DailyCompetitions_Dialog.TillEndOfCompetitionLeft
			: Language.DailyCompetitions_Dialog.CompetitionWillStartIn;
	}

	#endregion
}
