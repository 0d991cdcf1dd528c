/*
 * Supplies one shared, stateless equality comparer for each of many enum types used by the game
 * data, dictionary, alliance, counselor and pantheon code. Every nested comparer follows the same
 * rule: two values are equal when their enum values are identical, and the hash code is the value
 * cast to int. Callers pass a static field such as EnumComparer.ResourceType to a Dictionary,
 * HashSet or LINQ call that takes an IEqualityComparer. Those collections then use these two
 * methods instead of the default comparer. The using aliases bind BuildingType and
 * BuildingBonusType to the DictionaryInfo versions, so those two comparers handle those enums
 * whatever else the other namespaces declare.
 */
using Assets.Core.Scripts.Helpers.AllianceCity;
using Assets.Core.Scripts.Helpers.ReportBonuses;
using Data;
using DictionaryInfo;
using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Counselor;
using Braredex.Vikings.Server.API.Dictionary;
using Braredex.Vikings.Server.API.Pantheon;
using System.Collections.Generic;
using BuildingType = DictionaryInfo.BuildingType;
using BuildingBonusType = DictionaryInfo.BuildingBonusType;

public static class EnumComparer
{
    /// <summary>
    /// The field shares its name with the enum it handles. Inside the nested classes, LocationType
    /// in a type position still means the enum, because C# type-name lookup ignores fields. Outside
    /// this class, callers reach the comparer as EnumComparer.LocationType.
    /// </summary>
    public static readonly EnumComparer.LocationTypeComparer LocationType = new EnumComparer.LocationTypeComparer();

    /// <summary>
    /// Each field is static readonly and is created once when the class is first touched. None of
    /// the comparers holds any state, so a single instance can serve every collection that needs it
    /// and there is no reason to construct new ones.
    /// </summary>
    public static readonly EnumComparer.ResearchTypeComparer ResearchType = new EnumComparer.ResearchTypeComparer();

    public static readonly EnumComparer.UnitTypeComparer UnitType = new EnumComparer.UnitTypeComparer();

    public static readonly EnumComparer.UnitIdComparer UnitId = new EnumComparer.UnitIdComparer();

    public static readonly EnumComparer.MaterialClassTypeComparer MaterialClassType = new EnumComparer.MaterialClassTypeComparer();

    public static readonly EnumComparer.MaterialSlotComparer MaterialSlot = new EnumComparer.MaterialSlotComparer();

    public static readonly EnumComparer.BoostTypeComparer BoostType = new EnumComparer.BoostTypeComparer();

    public static readonly EnumComparer.BoostSubcategoryComparer BoostSubcategory = new EnumComparer.BoostSubcategoryComparer();

    public static readonly EnumComparer.CommonConstantsComparer CommonConstants = new EnumComparer.CommonConstantsComparer();

    public static readonly EnumComparer.HeroSkillsTypeComparer HeroSkillsType = new EnumComparer.HeroSkillsTypeComparer();

    public static readonly EnumComparer.BonusTypeComparer BonusType = new EnumComparer.BonusTypeComparer();

    public static readonly EnumComparer.DignityIdComparer DignityId = new EnumComparer.DignityIdComparer();

    public static readonly EnumComparer.ProtectionTypeComparer ProtectionType = new EnumComparer.ProtectionTypeComparer();

    public static readonly EnumComparer.AllianceResourceTypeComparer AllianceResourceType = new EnumComparer.AllianceResourceTypeComparer();

    public static readonly EnumComparer.AllianceResearchTypeComparer AllianceResearchType = new EnumComparer.AllianceResearchTypeComparer();

    public static readonly EnumComparer.EffectBonusTypeComparer EffectBonusType = new EnumComparer.EffectBonusTypeComparer();

    public static readonly EnumComparer.MailGroupComparer MailGroup = new EnumComparer.MailGroupComparer();

    public static readonly EnumComparer.ResourceTypeComparer ResourceType = new EnumComparer.ResourceTypeComparer();

    public static readonly EnumComparer.CharacterTypeComparer CharacterType = new EnumComparer.CharacterTypeComparer();

    /// <summary>
    /// BuildingType here resolves through the using alias to DictionaryInfo.BuildingType. If the
    /// alias is removed or changed, this field and its comparer class may bind to a different enum
    /// of the same name from another imported namespace.
    /// </summary>
    public static readonly EnumComparer.BuildingTypeComparer BuildingType = new EnumComparer.BuildingTypeComparer();

    public static readonly EnumComparer.MessageTypeComparer MessageType = new EnumComparer.MessageTypeComparer();

    public static readonly EnumComparer.AllianceStatisticsTypeComparer AllianceStatisticsType = new EnumComparer.AllianceStatisticsTypeComparer();

    /// <summary>
    /// Where the enum is nested inside another type, the field and class names join the outer and
    /// inner names with an underscore. For example, AllianceCityStatistics.PeriodType becomes
    /// AllianceCityStatistics_PeriodType, which keeps it apart from the separate
    /// AllianceCityStatisticsType enum below.
    /// </summary>
    public static readonly EnumComparer.AllianceCityStatistics_PeriodTypeComparer AllianceCityStatistics_PeriodType = new EnumComparer.AllianceCityStatistics_PeriodTypeComparer();

    public static readonly EnumComparer.AllianceCityStatistics_PowerTypeComparer AllianceCityStatistics_PowerType = new EnumComparer.AllianceCityStatistics_PowerTypeComparer();

    public static readonly EnumComparer.AllianceCityStatisticsTypeComparer AllianceCityStatisticsType = new EnumComparer.AllianceCityStatisticsTypeComparer();

    public static readonly EnumComparer.StatisticTypeComparer StatisticType = new EnumComparer.StatisticTypeComparer();

    public static readonly EnumComparer.RatingTypeComparer RatingType = new EnumComparer.RatingTypeComparer();

    /// <summary>
    /// Like BuildingType, this name is fixed by a using alias, here to
    /// DictionaryInfo.BuildingBonusType. The comparer therefore only fits collections keyed by that
    /// enum.
    /// </summary>
    public static readonly EnumComparer.BuildingBonusTypeComparer BuildingBonusType = new EnumComparer.BuildingBonusTypeComparer();

    public static readonly EnumComparer.CounselorQualityComparer CounselorQuality = new EnumComparer.CounselorQualityComparer();

    public static readonly EnumComparer.ObtainTypeComparer ObtainType = new EnumComparer.ObtainTypeComparer();

    public static readonly EnumComparer.LocationHelper_BuildConditionComparer LocationHelper_BuildCondition = new EnumComparer.LocationHelper_BuildConditionComparer();

    public static readonly EnumComparer.ReportBonusTypeComparer ReportBonusType = new EnumComparer.ReportBonusTypeComparer();

    public static readonly EnumComparer.WallTypeComparer WallType = new EnumComparer.WallTypeComparer();

    public static readonly EnumComparer.LocationUILevel_IconTypeComparer LocationUILevel_IconType = new EnumComparer.LocationUILevel_IconTypeComparer();

    public static readonly EnumComparer.QuestCategoryComparer QuestCategory = new EnumComparer.QuestCategoryComparer();

    public static readonly EnumComparer.AllianceBuildingTypeComparer AllianceBuildingType = new EnumComparer.AllianceBuildingTypeComparer();

    public static readonly EnumComparer.DetailStatistics_StatisticGroupTypeComparer DetailStatistics_StatisticGroupType = new EnumComparer.DetailStatistics_StatisticGroupTypeComparer();

    /// <summary>
    /// WallFlags values are compared as whole numbers, so combined flags are not treated as sets.
    /// For example, a set holding the value with bits 1 and 2 does not match a lookup for bit 1
    /// alone.
    /// </summary>
    public static readonly EnumComparer.WallFlagsComparer WallFlags = new EnumComparer.WallFlagsComparer();

    public static readonly EnumComparer.ChatRoomTypeComparer ChatRoomType = new EnumComparer.ChatRoomTypeComparer();

    public static readonly EnumComparer.CompetitionConditionRuleTypeComparer CompetitionConditionRuleType = new EnumComparer.CompetitionConditionRuleTypeComparer();

    public static readonly EnumComparer.DataHelper_BonusGroupComparer DataHelper_BonusGroup = new EnumComparer.DataHelper_BonusGroupComparer();

    public static readonly EnumComparer.ItemTypeComparer ItemType = new EnumComparer.ItemTypeComparer();

    public static readonly EnumComparer.CompetitionStatusComparer CompetitionStatus = new EnumComparer.CompetitionStatusComparer();

    public static readonly EnumComparer.UnitsImproveCategoryComparer UnitsImproveCategory = new EnumComparer.UnitsImproveCategoryComparer();

    public static readonly EnumComparer.PantheonTypeComparer PantheonType = new EnumComparer.PantheonTypeComparer();

    public static readonly EnumComparer.CompetitionRuleTypeComparer CompetitionRuleType = new EnumComparer.CompetitionRuleTypeComparer();

	/// <summary>
	/// Dictionary and HashSet require that values which are equal under Equals also have the same
	/// hash code. Here both methods work from the same underlying number, so that rule holds by
	/// construction.
	/// </summary>
	public class LocationTypeComparer : IEqualityComparer<LocationType>
	{
		public bool Equals(LocationType x, LocationType y)
		{
			// Enums are value types, so neither argument can be null, and no null check is needed.
			// Values that match no named member, such as numbers cast in from server data, still
			// compare correctly by number.
			return x == y;
		}

		public int GetHashCode(LocationType x)
		{
			// The hash is the enum's numeric value itself. For example, a member with value 3
			// hashes to 3, and the default member with value 0 hashes to 0, which is a valid key.
			// Negative values give negative hash codes, which Dictionary and HashSet accept.
			return (int)x;
		}
	}

	public class ResearchTypeComparer : IEqualityComparer<ResearchType>
	{
		public bool Equals(ResearchType x, ResearchType y)
		{
			return x == y;
		}

		public int GetHashCode(ResearchType x)
		{
			return (int)x;
		}
	}

	public class UnitTypeComparer : IEqualityComparer<UnitType>
	{
		public bool Equals(UnitType x, UnitType y)
		{
			return x == y;
		}

		public int GetHashCode(UnitType x)
		{
			// For an enum whose underlying type is int, the cast is exact, so distinct values
			// never share a hash code. If an underlying type were wider than int, the cast would
			// keep only the low 32 bits. Hashes could then collide, but Equals would still keep
			// the values apart.
			return (int)x;
		}
	}

	public class UnitIdComparer : IEqualityComparer<UnitId>
	{
		public bool Equals(UnitId x, UnitId y)
		{
			return x == y;
		}

		public int GetHashCode(UnitId x)
		{
			// Unit ids that share a number compare equal even if they come from separate lookups
			// or deserialized data. Equality depends only on the value, never on where it came
			// from.
			return (int)x;
		}
	}

	public class MaterialClassTypeComparer : IEqualityComparer<MaterialClassType>
	{
		public bool Equals(MaterialClassType x, MaterialClassType y)
		{
			return x == y;
		}

		public int GetHashCode(MaterialClassType x)
		{
			return (int)x;
		}
	}

	public class MaterialSlotComparer : IEqualityComparer<MaterialSlot>
	{
		public bool Equals(MaterialSlot x, MaterialSlot y)
		{
			return x == y;
		}

		public int GetHashCode(MaterialSlot x)
		{
			return (int)x;
		}
	}

	public class BoostTypeComparer : IEqualityComparer<BoostType>
	{
		public bool Equals(BoostType x, BoostType y)
		{
			return x == y;
		}

		public int GetHashCode(BoostType x)
		{
			return (int)x;
		}
	}

	public class BoostSubcategoryComparer : IEqualityComparer<BoostSubcategory>
	{
		public bool Equals(BoostSubcategory x, BoostSubcategory y)
		{
			return x == y;
		}

		public int GetHashCode(BoostSubcategory x)
		{
			return (int)x;
		}
	}

	public class CommonConstantsComparer : IEqualityComparer<CommonConstants>
	{
		public bool Equals(CommonConstants x, CommonConstants y)
		{
			return x == y;
		}

		public int GetHashCode(CommonConstants x)
		{
			// CommonConstants is compared the same way. Its members are keyed by their numeric
			// value, so two names given the same number in the enum are one key to these
			// collections.
			return (int)x;
		}
	}

	public class HeroSkillsTypeComparer : IEqualityComparer<HeroSkillsType>
	{
		public bool Equals(HeroSkillsType x, HeroSkillsType y)
		{
			return x == y;
		}

		public int GetHashCode(HeroSkillsType x)
		{
			return (int)x;
		}
	}

	public class BonusTypeComparer : IEqualityComparer<BonusType>
	{
		public bool Equals(BonusType x, BonusType y)
		{
			return x == y;
		}

		public int GetHashCode(BonusType x)
		{
			return (int)x;
		}
	}

	public class DignityIdComparer : IEqualityComparer<DignityId>
	{
		public bool Equals(DignityId x, DignityId y)
		{
			return x == y;
		}

		public int GetHashCode(DignityId x)
		{
			// Adding a new enum to this scheme needs both a nested comparer class and a matching
			// static readonly field. The order of the fields does not matter, because each one
			// only calls a parameterless constructor.
			return (int)x;
		}
	}

	public class ProtectionTypeComparer : IEqualityComparer<ProtectionType>
	{
		public bool Equals(ProtectionType x, ProtectionType y)
		{
			return x == y;
		}

		public int GetHashCode(ProtectionType x)
		{
			return (int)x;
		}
	}

	public class AllianceResourceTypeComparer : IEqualityComparer<AllianceResourceType>
	{
		public bool Equals(AllianceResourceType x, AllianceResourceType y)
		{
			return x == y;
		}

		public int GetHashCode(AllianceResourceType x)
		{
			return (int)x;
		}
	}

	public class AllianceResearchTypeComparer : IEqualityComparer<AllianceResearchType>
	{
		public bool Equals(AllianceResearchType x, AllianceResearchType y)
		{
			return x == y;
		}

		public int GetHashCode(AllianceResearchType x)
		{
			return (int)x;
		}
	}

	public class EffectBonusTypeComparer : IEqualityComparer<EffectBonusType>
	{
		public bool Equals(EffectBonusType x, EffectBonusType y)
		{
			return x == y;
		}

		public int GetHashCode(EffectBonusType x)
		{
			return (int)x;
		}
	}

	public class MailGroupComparer : IEqualityComparer<MailGroup>
	{
		public bool Equals(MailGroup x, MailGroup y)
		{
			return x == y;
		}

		public int GetHashCode(MailGroup x)
		{
			return (int)x;
		}
	}

	public class ResourceTypeComparer : IEqualityComparer<ResourceType>
	{
		public bool Equals(ResourceType x, ResourceType y)
		{
			return x == y;
		}

		public int GetHashCode(ResourceType x)
		{
			// ResourceType values are matched purely by number. A resource code received as an int
			// and cast to the enum finds the same dictionary entry as the named member with that
			// value.
			return (int)x;
		}
	}

	public class CharacterTypeComparer : IEqualityComparer<CharacterType>
	{
		public bool Equals(CharacterType x, CharacterType y)
		{
			return x == y;
		}

		public int GetHashCode(CharacterType x)
		{
			return (int)x;
		}
	}

	public class BuildingTypeComparer : IEqualityComparer<BuildingType>
	{
		public bool Equals(BuildingType x, BuildingType y)
		{
			return x == y;
		}

		public int GetHashCode(BuildingType x)
		{
			return (int)x;
		}
	}

	public class MessageTypeComparer : IEqualityComparer<MessageType>
	{
		public bool Equals(MessageType x, MessageType y)
		{
			return x == y;
		}

		public int GetHashCode(MessageType x)
		{
			return (int)x;
		}
	}

	public class AllianceStatisticsTypeComparer : IEqualityComparer<AllianceStatisticsType>
	{
		public bool Equals(AllianceStatisticsType x, AllianceStatisticsType y)
		{
			return x == y;
		}

		public int GetHashCode(AllianceStatisticsType x)
		{
			return (int)x;
		}
	}

	public class AllianceCityStatistics_PeriodTypeComparer : IEqualityComparer<AllianceCityStatistics.PeriodType>
	{
		public bool Equals(AllianceCityStatistics.PeriodType x, AllianceCityStatistics.PeriodType y)
		{
			return x == y;
		}

		public int GetHashCode(AllianceCityStatistics.PeriodType x)
		{
			// The period enum is nested in AllianceCityStatistics, and the power enum below lives
			// in the same outer type. Each one needs its own comparer, because IEqualityComparer
			// is typed to exactly one enum.
			return (int)x;
		}
	}

	public class AllianceCityStatistics_PowerTypeComparer : IEqualityComparer<AllianceCityStatistics.PowerType>
	{
		public bool Equals(AllianceCityStatistics.PowerType x, AllianceCityStatistics.PowerType y)
		{
			return x == y;
		}

		public int GetHashCode(AllianceCityStatistics.PowerType x)
		{
			return (int)x;
		}
	}

	public class AllianceCityStatisticsTypeComparer : IEqualityComparer<AllianceCityStatisticsType>
	{
		public bool Equals(AllianceCityStatisticsType x, AllianceCityStatisticsType y)
		{
			return x == y;
		}

		public int GetHashCode(AllianceCityStatisticsType x)
		{
			return (int)x;
		}
	}

	public class StatisticTypeComparer : IEqualityComparer<StatisticType>
	{
		public bool Equals(StatisticType x, StatisticType y)
		{
			return x == y;
		}

		public int GetHashCode(StatisticType x)
		{
			return (int)x;
		}
	}

	public class RatingTypeComparer : IEqualityComparer<RatingType>
	{
		public bool Equals(RatingType x, RatingType y)
		{
			return x == y;
		}

		public int GetHashCode(RatingType x)
		{
			return (int)x;
		}
	}

	public class BuildingBonusTypeComparer : IEqualityComparer<BuildingBonusType>
	{
		public bool Equals(BuildingBonusType x, BuildingBonusType y)
		{
			return x == y;
		}

		public int GetHashCode(BuildingBonusType x)
		{
			return (int)x;
		}
	}

	public class CounselorQualityComparer : IEqualityComparer<CounselorQuality>
	{
		public bool Equals(CounselorQuality x, CounselorQuality y)
		{
			return x == y;
		}

		public int GetHashCode(CounselorQuality x)
		{
			return (int)x;
		}
	}

	public class ObtainTypeComparer : IEqualityComparer<ObtainType>
	{
		public bool Equals(ObtainType x, ObtainType y)
		{
			return x == y;
		}

		public int GetHashCode(ObtainType x)
		{
			return (int)x;
		}
	}

	public class LocationHelper_BuildConditionComparer : IEqualityComparer<LocationHelper.BuildCondition>
	{
		public bool Equals(LocationHelper.BuildCondition x, LocationHelper.BuildCondition y)
		{
			return x == y;
		}

		public int GetHashCode(LocationHelper.BuildCondition x)
		{
			// BuildCondition is nested in LocationHelper, so the generic argument and both method
			// parameters name it through LocationHelper. The field name
			// LocationHelper_BuildCondition follows the underscore pattern.
			return (int)x;
		}
	}

	public class ReportBonusTypeComparer : IEqualityComparer<ReportBonusType>
	{
		public bool Equals(ReportBonusType x, ReportBonusType y)
		{
			return x == y;
		}

		public int GetHashCode(ReportBonusType x)
		{
			return (int)x;
		}
	}

	public class WallTypeComparer : IEqualityComparer<WallType>
	{
		public bool Equals(WallType x, WallType y)
		{
			return x == y;
		}

		public int GetHashCode(WallType x)
		{
			return (int)x;
		}
	}

	public class LocationUILevel_IconTypeComparer : IEqualityComparer<LocationUILevel.IconType>
	{
		public bool Equals(LocationUILevel.IconType x, LocationUILevel.IconType y)
		{
			return x == y;
		}

		public int GetHashCode(LocationUILevel.IconType x)
		{
			// IconType is the enum nested in LocationUILevel. Like the others, its hash is simply
			// its numeric value.
			return (int)x;
		}
	}

	public class QuestCategoryComparer : IEqualityComparer<QuestCategory>
	{
		public bool Equals(QuestCategory x, QuestCategory y)
		{
			return x == y;
		}

		public int GetHashCode(QuestCategory x)
		{
			return (int)x;
		}
	}

	public class AllianceBuildingTypeComparer : IEqualityComparer<AllianceBuildingType>
	{
		public bool Equals(AllianceBuildingType x, AllianceBuildingType y)
		{
			return x == y;
		}

		public int GetHashCode(AllianceBuildingType x)
		{
			return (int)x;
		}
	}

	/// <summary>
	/// The class DetailStatistics and its nested type StatisticGroupType are written out in
	/// full here, so it is clear which StatisticGroupType this comparer handles.
	/// </summary>
	public class DetailStatistics_StatisticGroupTypeComparer : IEqualityComparer<DetailStatistics.StatisticGroupType>
	{
		/// <summary>
		/// Equality rests only on the numeric group value. Two groups declared with the same number
		/// are indistinguishable to any collection that uses this comparer.
		/// </summary>
		public bool Equals(DetailStatistics.StatisticGroupType x, DetailStatistics.StatisticGroupType y)
		{
			return x == y;
		}

		public int GetHashCode(DetailStatistics.StatisticGroupType x)
		{
			return (int)x;
		}
	}

	public class WallFlagsComparer : IEqualityComparer<WallFlags>
	{
		public bool Equals(WallFlags x, WallFlags y)
		{
			return x == y;
		}

		public int GetHashCode(WallFlags x)
		{
			return (int)x;
		}
	}

	public class ChatRoomTypeComparer : IEqualityComparer<ChatRoomType>
	{
		public bool Equals(ChatRoomType x, ChatRoomType y)
		{
			return x == y;
		}

		public int GetHashCode(ChatRoomType x)
		{
			return (int)x;
		}
	}

	public class CompetitionConditionRuleTypeComparer : IEqualityComparer<CompetitionConditionRuleType>
	{
		public bool Equals(CompetitionConditionRuleType x, CompetitionConditionRuleType y)
		{
			return x == y;
		}

		public int GetHashCode(CompetitionConditionRuleType x)
		{
			return (int)x;
		}
	}

	public class DataHelper_BonusGroupComparer : IEqualityComparer<DataHelper.BonusGroup>
	{
		public bool Equals(DataHelper.BonusGroup x, DataHelper.BonusGroup y)
		{
			return x == y;
		}

		public int GetHashCode(DataHelper.BonusGroup x)
		{
			// BonusGroup is nested in DataHelper. Its values hash to their own numbers, so a
			// dictionary keyed by a small, dense set of groups spreads them across buckets by
			// value.
			return (int)x;
		}
	}

	public class ItemTypeComparer : IEqualityComparer<ItemType>
	{
		public bool Equals(ItemType x, ItemType y)
		{
			return x == y;
		}

		public int GetHashCode(ItemType x)
		{
			return (int)x;
		}
	}

	public class CompetitionStatusComparer : IEqualityComparer<CompetitionStatus>
	{
		public bool Equals(CompetitionStatus x, CompetitionStatus y)
		{
			return x == y;
		}

		public int GetHashCode(CompetitionStatus x)
		{
			// Competition statuses compare by value, so a HashSet built with this comparer holds
			// at most one entry per status number. Adding a duplicate is ignored by HashSet.Add,
			// which returns false.
			return (int)x;
		}
	}

	public class UnitsImproveCategoryComparer : IEqualityComparer<UnitsImproveCategory>
	{
		public bool Equals(UnitsImproveCategory x, UnitsImproveCategory y)
		{
			return x == y;
		}

		public int GetHashCode(UnitsImproveCategory x)
		{
			return (int)x;
		}
	}

	public class PantheonTypeComparer : IEqualityComparer<PantheonType>
	{
		public bool Equals(PantheonType x, PantheonType y)
		{
			return x == y;
		}

		public int GetHashCode(PantheonType x)
		{
			// PantheonType comes from the Pantheon API namespace imported at the top. If that
			// import is removed, this comparer and the PantheonType field no longer resolve.
			return (int)x;
		}
	}

	public class CompetitionRuleTypeComparer : IEqualityComparer<CompetitionRuleType>
	{
		public bool Equals(CompetitionRuleType x, CompetitionRuleType y)
		{
			return x == y;
		}

		public int GetHashCode(CompetitionRuleType x)
		{
			// Like every comparer here, the hash equals the value, so equal rule types always hash
			// alike. This is the last comparer in the list; new enums are added as a further class
			// and field in the same form.
			return (int)x;
		}
	}
}
