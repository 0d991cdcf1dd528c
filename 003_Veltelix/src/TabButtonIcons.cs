/// <summary>
/// Groups named string values for tab buttons in a sealed class with a private constructor, so the
/// class cannot be instantiated and serves only as a set of static fields. Most values are bare
/// numeric strings. The four Statistic entries and AllianceCityPower instead follow a
/// statistic_tab_icon_ prefix with an index from 0 to 4. The fields are static readonly rather than
/// const, so other assemblies read them at run time instead of copying them in at compile time.
/// </summary>
public sealed class TabButtonIcons
{
	private TabButtonIcons()
	{
	}

	public static readonly string Army = "46";
	public static readonly string Bonus = "5";
	public static readonly string Chat = "7";
	public static readonly string ChatAlliance = "6";
	public static readonly string Combine = "42";
	public static readonly string Contact = "39";
	public static readonly string Craft = "41";
	public static readonly string Create = "17";
	public static readonly string Dialog = "45";
	public static readonly string HelpResources = "24";
	public static readonly string Hero = "48";
	public static readonly string Infirmary = "38";
	public static readonly string Resurrection = "61";
	public static readonly string Info = "44";
	public static readonly string Mail = "19";
	public static readonly string ManageAlliance = "31";
	/// <summary>
	/// Military holds the same value as Army, so a value of "46" cannot be mapped back to a single
	/// name.
	/// </summary>
	public static readonly string Military = "46";
	public static readonly string MyAlliances = "34";
	public static readonly string ListAlliances = "29";
	public static readonly string Options = "32";
	public static readonly string Player = "47";
	public static readonly string Report = "35";
	public static readonly string Request = "16";
	public static readonly string Research = "33";
	public static readonly string Resources = "22";
	public static readonly string Search = "15";
	public static readonly string SpeedUp = "18";
	public static readonly string Storage = "4";
	public static readonly string StructureAlliances = "21";
	public static readonly string System = "36";
	public static readonly string Task = "1";
	public static readonly string TaskAlliance = "2";
	public static readonly string Training = "43";
	public static readonly string Treasure = "30";
	public static readonly string Vip = "3";
	public static readonly string StatisticsСity = "27";
	public static readonly string Sentinel = "37";
	public static readonly string AllianceStatistics = "8";
	public static readonly string ArmyInTown = "13";
	public static readonly string Marches = "20";
	public static readonly string Garrison = "9";
	public static readonly string AllianceWall = "10";
	public static readonly string HeroSkills = "11";
	public static readonly string HeroVsMonster = "12";
	public static readonly string Hide = "14";
	public static readonly string Reinforcements = "23";
	public static readonly string KlanMembers = "26";
	public static readonly string Profile = "28";
	public static readonly string Armies = "40";
	public static readonly string Achivements = "49";
	public static readonly string Rating = "50";
	public static readonly string InTravel = "25";
	public static readonly string Wood = "51";
	public static readonly string Stone = "52";
	public static readonly string Food = "53";
	public static readonly string Silver = "54";
	public static readonly string Metall = "55";
	public static readonly string ClanRating = "56";
	public static readonly string Assault = "57";
	public static readonly string Dignities = "58";
	public static readonly string MonsterSkills = "59";
	public static readonly string NormalSkills = "60";
	public static readonly string Safe = "62";
	public static readonly string Incrustation = "63";
	public static readonly string ClanMembersPoints = "64";
	public static readonly string CompetitionChat = "65";
	public static readonly string MyHelp = "66";
	public static readonly string OtherHelp = "67";
	public static readonly string Kingdoms = "68";
	public static readonly string EnemyKingdomChat = "69";
	public static readonly string AllianceCityProfile = "72";
	public static readonly string AllianceCityContribution = "73";
	public static readonly string AllianceCityConversion = "74";
	public static readonly string AllianceCityGrace = "75";
	public static readonly string AllianceCityRecipes = "77";
	public static readonly string HeroSets = "78";
	public static readonly string CompetitionEvents = "79";
	public static readonly string SpecialEvents = "80";
	public static readonly string Counselors = "81";
	public static readonly string CounselorSkills = "82";
	public static readonly string CounselorBonuses = "83";
	public static readonly string RuneFragments = "85";
	public static readonly string FavoriteBoostTab = "86";
	public static readonly string LeaderBoostTab = "87";
	public static readonly string DevelopBoostTab = "88";
	public static readonly string ThroneEmperorGifts = "89";
	public static readonly string ThroneEmperorWinners = "90";
	public static readonly string ThroneEmperorChat = "91";
	public static readonly string UnitImproveTab = "92";
	public static readonly string AcesListTab = "93";
	public static readonly string AcesPantheonTab = "94";
	/// <summary>
	/// These five values use an indexed prefix, from 0 to 4, instead of a bare number.
	/// </summary>
	public static readonly string StatisticEconomy = "statistic_tab_icon_0";
	public static readonly string StatisticMilitary = "statistic_tab_icon_1";
	public static readonly string StatisticHero = "statistic_tab_icon_2";
	public static readonly string StatisticPower = "statistic_tab_icon_3";
	public static readonly string AllianceCityPower = "statistic_tab_icon_4";
}
