using System;
using System.Collections.Generic;
using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;
using Braredex.Vikings.Server.API.Kingdom;
using Data;
using SimpleJson;

/// <summary>
/// A competition (event) as the server sends it: its kind, state and countdown, its texts per
/// language, the player's points and presents, its rules, stages, monsters, and the alliance or
/// kingdom pairs it sets against each other. The lists are built on first read and again after
/// Update.
/// </summary>
public class CompetitionData : TimerData
{
	private CompetitionAchievementsData _achievements;

	public CompetitionData(JSONNode data) : this(data, DateTime.Now) { }

	public CompetitionData(JSONNode data, DateTime receiveTime) : base(data, receiveTime) { }

	public int TimerId { get { return GetCachedInt("tid"); } }
	public override string TimerKey { get { return TimerId.ToString(); } }
	public CompetitionsType CompetitionsType { get { return (CompetitionsType)GetCachedInt("ctp"); } }
	public CompetitionStatus CompetitionStatus { get { return (CompetitionStatus)GetCachedInt("st"); } }
	public KingdomType KingdomType { get { return (KingdomType)GetCachedInt("ktp"); } }
	public CompetitionLeagueType LeagueType { get { return (CompetitionLeagueType)GetCachedInt("lidp"); } }
	public LocationKind MonsterLocationKind { get { return (LocationKind)GetCachedInt("mlk"); } }

	public string IconUrl { get { return GetCachedString("ic"); } }
	public string ImageUrl { get { return GetCachedString("img"); } }
	/// <summary>
	/// The description per language code.
	/// </summary>
	public Dictionary<string, string> Description { get { return GetTexts("dsc"); } }

	/// <summary>
	/// Server time the competition was announced.
	/// </summary>
	public long AnnounceUnixTime { get { return GetCachedLong("at"); } }
	/// <summary>
	/// Count down to the server times of the start ("stt") and the finish ("fnt").
	/// </summary>
	public CompetitionTimer StartTimer { get { return GetCached<CompetitionTimer>("stt"); } }
	public CompetitionTimer FinishTimer { get { return GetCached<CompetitionTimer>("fnt"); } }
	/// <summary>
	/// Local time of the finish.
	/// </summary>
	public DateTime FinishTime { get { return FinishTimer != null ? FinishTimer.EndTime : EndTime; } }

	public double Points { get { return GetCachedDouble("p"); } }
	public double PersonalPoints { get { return GetCachedDouble("pp"); } }
	/// <summary>
	/// Progress of the competition in percent.
	/// </summary>
	public float Total { get { return GetCachedFloat("ttl"); } }
	public int CurrentStageId { get { return GetCachedInt("csid"); } }
	public int CurrentCheckPointId { get { return GetCachedInt("cpid"); } }
	public bool CanAchieveAnyPoints { get { return GetCachedBool("caap"); } }
	public bool CanAchieveAlliancePoints { get { return GetCachedBool("calp"); } }
	public bool ReceivedPresents { get { return GetCachedBool("rp"); } }

	public bool IsMonstr { get { return CompetitionsType == CompetitionsType.Monstr; } }

	public bool IsKingdom
	{
		get
		{
			switch (CompetitionsType) {
				case CompetitionsType.KingdomsBattle:
				case CompetitionsType.SpecialKingdomsBattle:
				case CompetitionsType.KingdomsBattleRevenge:
				case CompetitionsType.SpecialKingdomsBattleRevenge:
					return true;
				default:
					return false;
			}
		}
	}

	public bool IsAllianceBattle
	{
		get
		{
			return CompetitionsType == CompetitionsType.KingdomAllianceBattle ||
			       CompetitionsType == CompetitionsType.SpecialKingdomAllianceBattle;
		}
	}

	public bool HasStages { get { return StageInfo.Count > 0; } }

	public CompetitionBonusesData Bonuses { get { return GetCached<CompetitionBonusesData>("bns"); } }
	public List<PresentData> Presents { get { return GetCached<ArrayData<PresentData>>("prs").List; } }
	/// <summary>
	/// The bonus each item of the competition gives, from "itms" entries of "bt" and "v".
	/// </summary>
	public Dictionary<BonusType, int> ItemsList
	{
		get
		{
			var result = new Dictionary<BonusType, int>();
			var array = _data["itms"].AsArray;
			if (array != null) {
				foreach (JSONNode node in array) {
					result[(BonusType)node["bt"].AsInt] = node["v"].AsInt;
				}
			}
			return result;
		}
	}

	public List<RuleData> Rules { get { return GetCached<ArrayData<RuleData>>("rls").List; } }
	public List<CompetitionStageInfoData> StageInfo { get { return GetCached<ArrayData<CompetitionStageInfoData>>("stg").List; } }
	public List<CompetitionMonsterData> Monsters { get { return GetCached<ArrayData<CompetitionMonsterData>>("mns").List; } }

	/// <summary>
	/// The check points of the competition ("pntp"), keyed by point id.
	/// </summary>
	public Dictionary<int, CompetitionCheckPoint> CheckPoints
	{
		get
		{
			if (_achievements == null) {
				_achievements = new CompetitionAchievementsData(_data);
			}
			return _achievements.CheckPoints;
		}
	}

	/// <summary>
	/// The player's own check points in a kingdom competition; null when not sent.
	/// </summary>
	public CompetitionAchievementsData PersonalAchievementsData { get { return GetCached<CompetitionAchievementsData>("pa"); } }

	public List<UserCompetitionMemberData> Members { get { return GetCached<ArrayData<UserCompetitionMemberData>>("mmb").List; } }
	public List<AllianceCompetitionMemberData> Alliances { get { return GetCached<ArrayData<AllianceCompetitionMemberData>>("alns").List; } }

	public AllianceData Alliance1 { get { return GetCached<AllianceData>("aln1"); } }
	public AllianceData Alliance2 { get { return GetCached<AllianceData>("aln2"); } }
	public CompetitionAlliancesPair AlliancesInfoPair { get { return GetCached<CompetitionAlliancesPair>("aip"); } }
	public List<CompetitionAlliancesPair> OwnAlliancesPair { get { return GetCached<ArrayData<CompetitionAlliancesPair>>("oap").List; } }
	public List<CompetitionOtherAlliancesPair> OtherAlliancesPairs { get { return GetCached<ArrayData<CompetitionOtherAlliancesPair>>("otap").List; } }

	/// <summary>
	/// The two kingdoms of a kingdom competition; null when not sent.
	/// </summary>
	public CompetitionKingdomsPair InfoPair { get { return GetCached<CompetitionKingdomsPair>("ip"); } }
	public List<CompetitionKingdomsPair> OwnKingdomsPair { get { return GetCached<ArrayData<CompetitionKingdomsPair>>("okp").List; } }
	public List<CompetitionKingdomsPair> OtherKingdomsPairs { get { return GetCached<ArrayData<CompetitionKingdomsPair>>("otkp").List; } }
	/// <summary>
	/// The player's kingdom pair: the first of OwnKingdomsPair, or null.
	/// </summary>
	public CompetitionKingdomsPair OwnKingdomsPairProvider
	{
		get
		{
			var pairs = OwnKingdomsPair;
			return pairs.Count > 0 ? pairs[0] : null;
		}
	}

	public ThroneBattleData ThroneBattle { get { return GetCached<ThroneBattleData>("thb"); } }

	/// <summary>
	/// The caption in the current language, or an empty string.
	/// </summary>
	public string GetCaption()
	{
		string caption;
		return GetTexts("cpt").TryGetValue(LanguageInitializer.currentLang, out caption) ? caption : string.Empty;
	}

	public override void Update(BaseData data)
	{
		base.Update(data);
		_achievements = null;
	}

	private Dictionary<string, string> GetTexts(string name)
	{
		var result = new Dictionary<string, string>();
		if (!_data.ContainsKey(name)) {
			return result;
		}

		var texts = _data[name];
		foreach (string language in texts.GetKeys()) {
			result[language] = texts[language].Value;
		}
		return result;
	}

	/// <summary>
	/// One rule of the competition: what earns points ("rid"), the points it gives ("v") and its
	/// group ("crt").
	/// </summary>
	public class RuleData : BaseData
	{
		public RuleData(JSONNode data) : base(data) { }

		public CompetitionRuleType Type { get { return (CompetitionRuleType)GetCachedInt("rid"); } }
		public double Value { get { return GetCachedDouble("v"); } }
		public CompetitionConditionRuleType ConditionType { get { return (CompetitionConditionRuleType)GetCachedInt("crt"); } }
	}

	/// <summary>
	/// A countdown to a server time ("t").
	/// </summary>
	public class CompetitionTimer : SimpleTimerData
	{
		public CompetitionTimer(JSONNode data) : base(data, DateTime.Now) { }

		public long TargetServerTime { get { return ServerEndTime; } }
	}

	/// <summary>
	/// The throne battle part of a competition: where the members of the player's alliance stand,
	/// at the throne ("mat") or at home ("mah"), the presents the battle gives ("pds"), and its
	/// capture points.
	/// </summary>
	public class ThroneBattleData : BaseData
	{
		public ThroneBattleData(JSONNode data) : base(data) { }

		public ArrayData<UserData> MembersAtThrone { get { return GetCached<ArrayData<UserData>>("mat"); } }
		public ArrayData<UserData> MembersAtHome { get { return GetCached<ArrayData<UserData>>("mah"); } }
		public List<ThroneBattlePresentDescriptionData> PresentDesriptions { get { return GetCached<ArrayData<ThroneBattlePresentDescriptionData>>("pds").List; } }

		/// <summary>
		/// The point at x, y as it stands now ("cpt"); null when it is not listed.
		/// </summary>
		public ThroneBattleCapturePoint GetCapturePoint(int x, int y)
		{
			return Find("cpt", x, y);
		}

		/// <summary>
		/// The point at x, y as the finished battle left it ("wnr"), with its winner; null when it
		/// is not listed.
		/// </summary>
		public ThroneBattleCapturePoint GetWinner(int x, int y)
		{
			return Find("wnr", x, y);
		}

		private ThroneBattleCapturePoint Find(string name, int x, int y)
		{
			foreach (var point in GetCached<ArrayData<ThroneBattleCapturePoint>>(name).List) {
				if (point.X == x && point.Y == y) {
					return point;
				}
			}
			return null;
		}
	}
}
