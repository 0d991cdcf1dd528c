/*
 * Wraps a report mail and, at construction, builds at most one typed view of its body, chosen by
 * the alliance flag and message type, leaving the other view properties null. Alliance mails only
 * become a defence summary or a battle; personal mails go through a switch on MailType, and types
 * not listed there get no view. IsAttackerMine then reads the same type and battle data to tell
 * which side the reader was on.
 */
using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;
using SimpleJson;

namespace Data
{
	public class ReportMailData : MailData
	{
		public ReportMailData(JSONNode data, bool isAlliance = false) : base(data, isAlliance)
		{
			// For alliance mail only WAR_DEFEND_MAIL becomes a defence summary; every other
			// alliance type is parsed as a battle, and the return skips the personal MailType
			// switch.
			if (isAlliance)
			{
				if (AllianceType == MessageType.WAR_DEFEND_MAIL)
				{
					DefenceSummary = new DefenceSummaryMailData(data);
				}
				else
				{
					Battle = new BattleMailData(data);
				}
				return;
			}

			switch (Type)
			{
				case MailType.SYSTEM:
					System = new SystemMailData(data);
					break;
				case MailType.BATTLE:
					Battle = new BattleMailData(data);
					break;
				case MailType.DEFENCE_SUMMARY_MESSAGE:
					DefenceSummary = new DefenceSummaryMailData(data);
					break;
				case MailType.ATTACK_FAIL:
					AttackFail = new AttackFailMailData(data);
					break;
				case MailType.SPY_FAIL:
					SpyFail = new SpyFailMailData(data);
					break;
				case MailType.REINFORCE:
					Reinforce = new ReinforceMailData(data);
					break;
				case MailType.REINFORCE_FAILED:
					ReinforceFail = new ReinforceFailMailData(data);
					break;
				case MailType.ASSAULT_FAIL:
					AssaultFail = new AssaultFailMailData(data);
					break;
				case MailType.LOOT:
					Loot = new LootMailData(data);
					break;
				case MailType.SPY_SUCCESS:
				// These four types share the resources layout, and the monster cases below pass
				// Type on to MonsterMailData.
				case MailType.REINFORCEMENT_DESTROYED:
				case MailType.RETURN_TO_HOME_CITY:
				case MailType.DEFENCE_SUMMARY_STATE_USED_FOR_REINFORCEMENT:
					Resources = new ResourcesMailData(data);
					break;
				case MailType.MONSTER_ATTACK_SUCCESS:
				case MailType.MONSTER_ATTACK_TIMEOUT:
				case MailType.HeroMissionMonster:
				case MailType.AdvisorMissionReport:
					Monster = new MonsterMailData(data, Type);
					break;
				case MailType.MONSTER_ATTACK_FAIL_1:
				case MailType.MONSTER_ATTACK_FAIL_2:
					MonsterFail = new MonsterFailMailData(data);
					break;
				case MailType.BATTLE_SHIELD_SUCCESS:
					CityShield = new CityShieldScanMailData(data);
					break;
			}
		}

		public bool IsFull { get; set; }

		public bool IsShared { get; set; }

		public int Version
		{
			get { return GetCachedInt("v"); }
		}

		public SystemMailData System { get; protected set; }

		public BattleMailData Battle { get; protected set; }

		public DefenceSummaryMailData DefenceSummary { get; private set; }

		public AttackFailMailData AttackFail { get; protected set; }

		public SpyFailMailData SpyFail { get; protected set; }

		public ReinforceMailData Reinforce { get; protected set; }

		public ReinforceFailMailData ReinforceFail { get; protected set; }

		public AssaultFailMailData AssaultFail { get; protected set; }

		public LootMailData Loot { get; protected set; }

		public ResourcesMailData Resources { get; protected set; }

		public MonsterMailData Monster { get; protected set; }

		public MonsterFailMailData MonsterFail { get; protected set; }

		public CityShieldScanMailData CityShield { get; protected set; }

		public string Message
		{
			get { return GetCachedString("ms"); }
		}

		public UserData MessageUser
		{
			// Parses the "ms" text as JSON and wraps its "usr" node in a new UserData on each
			// read; an empty message wraps null.
			get { return new UserData(string.IsNullOrEmpty(Message) ? null : JSON.Parse(Message)["usr"]); }
		}

		public sealed class AllianceBattlePair : BaseData
		{
			public AllianceBattlePair(JSONNode data) : base(data)
			{
			}

			public int AllianceId1
			{
				get { return GetCachedInt("aid1"); }
			}

			public int AllianceId2
			{
				get { return GetCachedInt("aid2"); }
			}
		}

		public AllianceBattlePair CompetitionAllianceBattlePair
		{
			get { return GetCached<AllianceBattlePair>("abp"); }
		}

		public bool IsAttackerMine
		{
			get
			{
				// Alliance mail counts as the attacker's only for castle-battle and war-destroy
				// mail. Personal non-battle mail is always treated as the attacker's, and battle
				// mail is not only when its battle type is a defence win, summary or loss; for
				// example BATTLE with BATTLE_DEFENCE_LOSE gives false.
				if (IsAlliance)
					return AllianceType == MessageType.ALLIANCE_CASTLE_BATTLE_FOR_CASTLE_MAIL || AllianceType == MessageType.WAR_DESTROY_MAIL;
				else
				{
					if (Type != MailType.BATTLE)
						return true;
					var battle = this.Battle;
					if (battle.Type != BattleMailType.BATTLE_DEFENCE_WIN
					    && battle.Type != BattleMailType.BATTLE_DEFENCE_SUMMARY
					    && battle.Type != BattleMailType.BATTLE_DEFENCE_LOSE)
						return true;
				}
				return false;
			}
		}
	}
}
