/*
 * Keeps the client's record of the user's competitions in step with server pushes, and answers
 * queries about them. The constructor subscribes eight server competition events. Each handler
 * checks or edits the CoreBase.Game.User.Competitions dictionary, which is keyed by TimerId,
 * registers or removes timers and re-raises a matching public event; most of them also bump
 * DataStamp and raise Changed through FireChanged. Handlers that change membership, status,
 * presents or stage set _competitionChanged, which makes GetNotCompletedCompetitions rebuild its
 * sorted caches on its next read. The query members scan the same dictionary on every call,
 * selecting kingdom, throne, monster or bonus entries by status and type.
 */
using System;
using System.Collections.Generic;
using Data;
using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;
using Braredex.Vikings.Server.API.Model;

public class CompetitionsManager : BaseManager
{
	/// <summary>
	/// Cache of Started competitions, sorted by RemainingTime ascending. It is rebuilt only when
	/// _competitionChanged is set.
	/// </summary>
	private readonly List<CompetitionData> _started = new List<CompetitionData>();
	/// <summary>
	/// Cache of Preview competitions, sorted the same way and rebuilt at the same time as _started.
	/// </summary>
	private readonly List<CompetitionData> _preview = new List<CompetitionData>();
	/// <summary>
	/// Set by the handlers that change membership, status, presents or stage, and cleared by the
	/// getter when it rebuilds. It starts false, so both caches stay empty until such a handler has
	/// run.
	/// </summary>
	private bool _competitionChanged;

	public CompetitionsManager()
	{
		// Each FireChanged call adds one, so any stamp a caller saved earlier differs after a
		// change.
		DataStamp = 1;
		// The handlers read CoreBase.Game.User without a null check, so a user must exist by the
		// time any of these events arrive.
		CoreBase.Server.Competitions.EventAdd += EventAddHandler;
		CoreBase.Server.Competitions.EventDelete += EventDeleteHandler;
		CoreBase.Server.Competitions.EventOpen += EventOpenHandler;
		CoreBase.Server.Competitions.EventRating += EventRatingHandler;
		CoreBase.Server.Competitions.EventUpdatePoints += EventUpdatePointsHandler;
		CoreBase.Server.Competitions.EventUpdateStatus += EventUpdateStatusHandler;
		CoreBase.Server.Competitions.EventUpdatePresents += EventUpdatePresentsHandler;
		CoreBase.Server.Competitions.EventUpdateStage += EventUpdateStageHandler;
	}

	/// <summary>
	/// Carries the TimerIds that one add batch stored or replaced; the list can be empty.
	/// </summary>
	public event ParameterHandler<List<int>> Added;
	public event ParameterHandler<CompetitionData> Deleted;
	public event ParameterHandler<CompetitionData> Opened;
	public event ParameterHandler<CompetitionData> Rating;
	public event ParameterHandler<CompetitionData> UpdatePoints;
	public event ParameterHandler<CompetitionData> UpdateStatus;
	public event ParameterHandler<CompetitionData> UpdatePresents;
	public event ParameterHandler<CompetitionData> UpdateStage;
	public event EmptyHandler Changed;

	/// <summary>
	/// Returns the smallest RemainingTime among Started competitions, or failing that among Preview
	/// ones, or else 0. Started takes precedence even when a preview ends sooner: with started
	/// times 300 and 120 and a preview time of 50, the result is 120.
	/// </summary>
	public double GetNotCompletedCompetitions
	{
		get
		{
			// Returns early without touching the caches, so a rebuild that is pending stays
			// pending until a user exists.
			if (CoreBase.Game.User == null) return 0;
			if (_competitionChanged)
			{
				_competitionChanged = false;
				_started.Clear();
				_preview.Clear();
				foreach (var kv in CoreBase.Game.User.Competitions)
				{
					switch (kv.Value.CompetitionStatus)
					{
						case CompetitionStatus.Started:
							_started.Add(kv.Value);
							break;
						case CompetitionStatus.Preview:
							_preview.Add(kv.Value);
							break;
					}
				}

				// Ascending order puts the soonest-ending competition at index 0, which is the
				// element read below.
				_started.Sort((x, y) => x.RemainingTime.CompareTo(y.RemainingTime));
				_preview.Sort((x, y) => x.RemainingTime.CompareTo(y.RemainingTime));
			}

			if (_started.Count > 0)
				return _started[0].RemainingTime;
			if (_preview.Count > 0)
				return _preview[0].RemainingTime;
			return 0;
		}
	}

	public long DataStamp { get; private set; }

	/// <summary>
	/// Status Created acts as a wildcard in GetCompetitions, so this considers every competition of
	/// the type. With several, it prefers Started, then Preview, then Finished.
	/// </summary>
	public CompetitionData ThroneActivatorCompetition => GetCompetition(CompetitionStatus.Created,
		CompetitionsType.KingdomThroneActivator);

	public CompetitionData ThroneBattleCompetition => GetCompetition(CompetitionStatus.Created,
		CompetitionsType.KingdomThrony);

	/// <summary>
	/// True only while a throne activator competition is Started.
	/// </summary>
	public bool IsThroneKingdomAccesible => GetCompetition(CompetitionStatus.Started,
		CompetitionsType.KingdomThroneActivator) != null;

	public CompetitionData ActiveThroneCompetition => GetCompetition(CompetitionStatus.Started,
		CompetitionsType.KingdomThrony);

	public int ThroneBattleCompetitionId
	{
		get
		{
			// Makes the same choice as ThroneBattleCompetition and reports its TimerId, or 0 when
			// there is none.
			var competitionData = GetCompetition(CompetitionStatus.Created, CompetitionsType.KingdomThrony);
			return competitionData != null ? competitionData.TimerId : 0;
		}
	}

	/// <summary>
	/// Returns the first entry, in dictionary enumeration order, that passes
	/// KingdomCompetitionIsInStatus.
	/// </summary>
	private CompetitionData GetKingdomCompetition(CompetitionStatus status)
	{
		if (CoreBase.Game == null || CoreBase.Game.User == null)
			return null;

		if (CoreBase.Game.User.Competitions.Count == 0)
			return null;

		foreach (var kv in CoreBase.Game.User.Competitions)
			if (KingdomCompetitionIsInStatus(kv.Value, status))
				return kv.Value;

		return null;
	}

	private bool KingdomCompetitionIsInStatus(CompetitionData competitionData, CompetitionStatus status)
	{
		// A kingdom competition whose InfoPair is missing, or has either kingdom id at 0, counts
		// as being in no status at all.
		return competitionData.IsKingdom && competitionData.CompetitionStatus == status
		       && competitionData.InfoPair != null
		       && competitionData.InfoPair.KingdomId1 != 0
		       && competitionData.InfoPair.KingdomId2 != 0;
	}

	public bool KingdomCompetitionIsActive()
	{
		return GetKingdomCompetition(CompetitionStatus.Started) != null;
	}

	public bool KingdomCompetitionIsRevenge()
	{
		// Only the first Started kingdom competition found is checked for the Revenge type.
		var activeCompetition = GetKingdomCompetition(CompetitionStatus.Started);
		return activeCompetition != null && activeCompetition.CompetitionsType == CompetitionsType.Revenge;
	}

	public bool KingdomCompetitionIsActive(CompetitionData competitionData)
	{
		return KingdomCompetitionIsInStatus(competitionData, CompetitionStatus.Started);
	}

	public bool KingdomCompetitionIsPreview()
	{
		return GetKingdomCompetition(CompetitionStatus.Preview) != null;
	}

	public bool KingdomCompetitionIsPreview(CompetitionData competitionData)
	{
		return KingdomCompetitionIsInStatus(competitionData, CompetitionStatus.Preview);
	}

	/// <summary>
	/// With an argument, only that competition is checked. Without one, the user is a member if any
	/// kingdom competition with a complete pair is Started, Preview or Finished.
	/// </summary>
	public bool KingdomCompetitionIsMember(CompetitionData competitionData = null)
	{
		if (competitionData != null)
		{
			return KingdomCompetitionIsMemberInternal(competitionData);
		}

		if (CoreBase.Game == null || CoreBase.Game.User == null)
			return false;

		if (CoreBase.Game.User.Competitions.Count == 0)
			return false;

		foreach (var kv in CoreBase.Game.User.Competitions)
		{
			var rCompetitionData = kv.Value;
			if (!rCompetitionData.IsKingdom) continue;
			if (KingdomCompetitionIsMemberInternal(rCompetitionData))
				return true;
		}

		return false;
	}

	private bool KingdomCompetitionIsMemberInternal(CompetitionData competitionData)
	{
		if (competitionData == null) return false;
		return KingdomCompetitionIsInStatus(competitionData, CompetitionStatus.Started)
		       || KingdomCompetitionIsInStatus(competitionData, CompetitionStatus.Preview)
		       || KingdomCompetitionIsInStatus(competitionData, CompetitionStatus.Finished);
	}

	/// <summary>
	/// The priority is Started, then Preview, then Finished, then any other status. Within one
	/// status the last entry enumerated wins, because each match overwrites the variable. InfoPair
	/// is not checked here. For example, Preview entries 5 and 9 in that order plus one Finished
	/// entry return 9.
	/// </summary>
	public int KingdomBattleCompetitionId
	{
		get
		{
			if (CoreBase.Game == null || CoreBase.Game.User == null)
				return 0;

			if (CoreBase.Game.User.Competitions.Count == 0)
				return 0;

			CompetitionData activeData = null;
			CompetitionData previewData = null;
			CompetitionData finishedData = null;
			CompetitionData otherData = null;
			foreach (var kv in CoreBase.Game.User.Competitions)
			{
				var competitionData = kv.Value;
				if (!competitionData.IsKingdom) continue;
				switch (competitionData.CompetitionStatus)
				{
					case CompetitionStatus.Started:
						activeData = competitionData;
						break;
					case CompetitionStatus.Preview:
						previewData = competitionData;
						break;
					case CompetitionStatus.Finished:
						finishedData = competitionData;
						break;
					default:
						otherData = competitionData;
						break;
				}
			}

			if (activeData != null)
				return activeData.TimerId;
			if (previewData != null)
				return previewData.TimerId;
			if (finishedData != null)
				return finishedData.TimerId;
			if (otherData != null)
				return otherData.TimerId;
			return 0;
		}
	}

	public CompetitionData KingdomBattleCompetition
	{
		get
		{
			if (CoreBase.Game == null || CoreBase.Game.User == null)
				return null;

			if (CoreBase.Game.User.Competitions.Count == 0)
				return null;

			// Looks up the id picked above, so the fallback order is the same; the result is null
			// when that id is not a key.
			var competitionId = KingdomBattleCompetitionId;
			return CoreBase.Game.User.Competitions.ContainsKey(competitionId)
				? CoreBase.Game.User.Competitions[competitionId]
				: null;
		}
	}

	public int ActiveKingdomBattleCompetitionId
	{
		get
		{
			if (CoreBase.Game == null || CoreBase.Game.User == null)
				return 0;

			if (CoreBase.Game.User.Competitions.Count == 0)
				return 0;

			// Takes the first Started kingdom entry. Unlike GetKingdomCompetition, it does not
			// require a complete InfoPair.
			foreach (var kv in CoreBase.Game.User.Competitions)
				if (kv.Value.IsKingdom && kv.Value.CompetitionStatus == CompetitionStatus.Started)
					return kv.Value.TimerId;
			return 0;
		}
	}

	public bool IsActiveMonstrCompetitions(MonsterKind kind)
	{
		if (CoreBase.Game == null || CoreBase.Game.User == null)
			return false;

		if (CoreBase.Game.User.Competitions.Count == 0)
			return false;

		foreach (var kv in CoreBase.Game.User.Competitions)
		{
			// True when any Started monster competition lists a monster of the requested kind.
			if (kv.Value.IsMonstr && kv.Value.CompetitionStatus == CompetitionStatus.Started)
			{
				foreach (var monstr in kv.Value.Monsters)
				{
					if (monstr.Kind == kind)
						return true;
				}
			}
		}

		return false;
	}

	public CompetitionData ActiveKingdomBattleCompetition
	{
		get
		{
			if (CoreBase.Game == null || CoreBase.Game.User == null)
				return null;

			CompetitionData comp;
			// The id is 0 when nothing is Started, and the lookup then normally yields null.
			return CoreBase.Game.User.Competitions.TryGetValue(ActiveKingdomBattleCompetitionId, out comp) ? comp : null;
		}
	}

	/// <summary>
	/// Prefers a Started kingdom competition over a Preview one, taking the last enumerated in each
	/// case. Finished entries are ignored, and the result is 0 when neither status is found.
	/// </summary>
	public int EnemyKingdomId
	{
		get
		{
			if (CoreBase.Game == null || CoreBase.Game.User == null)
				return 0;

			if (CoreBase.Game.User.Competitions.Count == 0)
				return 0;

			CompetitionData activeData = null;
			CompetitionData previewData = null;
			CompetitionData competitionData;
			foreach (var kv in CoreBase.Game.User.Competitions)
			{
				competitionData = kv.Value;
				if (!competitionData.IsKingdom) continue;
				switch (competitionData.CompetitionStatus)
				{
					case CompetitionStatus.Started:
						activeData = competitionData;
						break;
					case CompetitionStatus.Preview:
						previewData = competitionData;
						break;
				}
			}

			if (activeData != null)
			{
				competitionData = activeData;
			}
			else
			{
				competitionData = previewData;
			}

			return GetEnemyKingdomId(competitionData);
		}
	}

	/// <summary>
	/// Returns the side of the pair that is not KingdomId1 when the user's base kingdom is
	/// KingdomId1. With pair (7, 12), a user in 12 gets 7 and a user in 7 gets 12; a user in
	/// neither kingdom, for example 3, gets 7.
	/// </summary>
	public int GetEnemyKingdomId(CompetitionData competition)
	{
		if (competition == null) return 0;
		if (competition.InfoPair == null) return 0;
		var userKingdomId = CoreBase.Game.User.GetBaseKingdomId();
		var competitionKingdomId1 = competition.InfoPair.KingdomId1;
		return userKingdomId == competitionKingdomId1
			? competition.InfoPair.KingdomId2
			: competitionKingdomId1;
	}

	public bool IsEnemyKingdom(int kingdomId)
	{
		var enemyKingdomId = EnemyKingdomId;
		// Excluding 0 means a request for kingdom id 0 is false when there is no enemy.
		return enemyKingdomId != 0 && enemyKingdomId == kingdomId;
	}

	/// <summary>
	/// Returns true only when the dialog is opened, in which case confirmHandler is passed on to
	/// the dialog and not called here. A null handler or location returns false without calling the
	/// handler; every other rejection calls confirmHandler(false) first.
	/// </summary>
	public bool CheckForKingdomCompetitionLateTeleportEnemy(ParameterHandler<bool> confirmHandler,
		WorldLocationData worldLocationData)
	{
		if (confirmHandler == null)
			return false;

		if (worldLocationData == null)
			return false;

		var locationData = worldLocationData.Data;
		if (!DataHelper.IsKingdomCompetitionLateTeleportEnemy(locationData))
		{
			confirmHandler(false);
			return false;
		}

		if (!LateEnemyTeleportDialog.IsAllowDialogShow)
		{
			confirmHandler(false);
			return false;
		}

		if (DataHelper.IsThroneKingdom(worldLocationData))
		{
			confirmHandler(false);
			return false;
		}

		var data = new PanelData();
		data.WorldLocation = worldLocationData;
		// The handler travels in the panel data under this string key instead of being called
		// directly.
		data.Set("confirmHandler", confirmHandler);
		PanelManager.Instance.OpenPanel(IoCSetup.ResolveType<LateEnemyTeleportDialog>(), data, -1f);

		return true;
	}

	public CompetitionStageState GetCompetitionStageState(CompetitionData competitionData, CompetitionStageInfoData stageInfo, ICompetitionKingdomsPair pair, bool forKingdom1 = true)
	{
		// Without a pair that has both kingdom ids set, no stage can be judged.
		if (pair == null || pair.KingdomId1 == 0 || pair.KingdomId2 == 0)
			return CompetitionStageState.Undefined;

		var state = competitionData.CompetitionStatus;
		switch (state)
		{
			case CompetitionStatus.WaitingForMembers:
			case CompetitionStatus.Preview:
				return CompetitionStageState.NotStarted;
			case CompetitionStatus.Started:
				// Stages after the current one have not begun. The current stage is in progress,
				// and earlier stages are settled by points. For example, with current stage 3,
				// stage 4 is NotStarted, stage 3 is Started and stage 2 goes to
				// GetCompetitionsStageResult.
				if (stageInfo.StageId > competitionData.CurrentStageId)
					return CompetitionStageState.NotStarted;
				if (stageInfo.StageId == competitionData.CurrentStageId)
					return CompetitionStageState.Started;
				return GetCompetitionsStageResult(stageInfo, pair, forKingdom1);
			case CompetitionStatus.Finished:
			case CompetitionStatus.HistoryCompleated:
				// Once the competition is over, every stage is judged by points, including the
				// last one.
				return GetCompetitionsStageResult(stageInfo, pair, forKingdom1);
			default:
				return CompetitionStageState.Undefined;
		}
	}

	private static CompetitionStageState GetCompetitionsStageResult(
		CompetitionStageInfoData stageInfo,
		ICompetitionKingdomsPair pair, bool forKingdom1 = true)
	{
		var stageId = stageInfo.StageId;
		var kingdom1Result = pair.Kingdom1StagePoints.GetPoints(stageId);
		var kingdom2Result = pair.Kingdom2StagePoints.GetPoints(stageId);
		// Because > binds tighter than ==, this reads as (k1 > k2) == forKingdom1. A tie, such as
		// 10 to 10, gives Lose when judged for kingdom 1 and Win when judged for kingdom 2.
		return kingdom1Result > kingdom2Result == forKingdom1 ? CompetitionStageState.Win : CompetitionStageState.Lose;
	}

	/// <summary>
	/// Sums bonus values for the type across Started competitions only. Powerfulness reads
	/// ItemsList, the three rating types read Bonuses.List, and other types add nothing. For
	/// example, asking for CommandoAttack with a Powerfulness item CommandoAttackPerk of 5 and a
	/// rating bonus CommandoAttack of 3 gives 8.
	/// </summary>
	public int GetCurrentAndEqualBonusesValue(BonusType type)
	{
		if (CoreBase.Game == null || CoreBase.Game.User == null)
			return 0;

		if (CoreBase.Game.User.Competitions.Count == 0)
			return 0;

		var competitions = CoreBase.Game.User.Competitions;
		var res = 0;
		foreach (var competition in competitions)
		{
			if (competition.Value.CompetitionStatus != CompetitionStatus.Started) continue;
			if (competition.Value.CompetitionsType == CompetitionsType.Powerfulness)
			{
				foreach (var items in competition.Value.ItemsList)
				{
					if (BonusesAreEqual(type, items.Key))
						res += items.Value;
				}
			}
			else if (competition.Value.CompetitionsType == CompetitionsType.IndividualRating ||
					 competition.Value.CompetitionsType == CompetitionsType.KingdomRating)
			{
				var list = competition.Value.Bonuses.List;
				for (var i = 0; i < list.Count; i++)
					if (BonusesAreEqual(type, list[i].Id))
						res += list[i].Value;
			}
			else if (competition.Value.CompetitionsType == CompetitionsType.HeroesRating)
			{
				var list = competition.Value.Bonuses.List;
				for (var i = 0; i < list.Count; i++)
					if (BonusesAreEqual(type, list[i].Id))
						res += list[i].Value;
			}
		}

		return res;
	}

	public CompetitionMonsterData GetMonsterInformation(int monsterId, int eventId)
	{
		if (CoreBase.Game == null || CoreBase.Game.User == null || CoreBase.Game.User.Competitions.Count == 0)
			return null;

		CompetitionData competition = null;
		CompetitionMonsterData competitionMonster = null;

		// Matches the event by TimerId alone, regardless of status, and stops at the first hit.
		foreach (var pair in CoreBase.Game.User.Competitions)
		{
			if (pair.Value.TimerId == eventId)
			{
				competition = pair.Value;
				break;
			}
		}

		if (competition != null)
		{
			// The result is null when either the event or a monster with that id is not found.
			for (var i = 0; i < competition.Monsters.Count; i++)
			{
				if (competition.Monsters[i].Id == monsterId)
				{
					competitionMonster = competition.Monsters[i];
					break;
				}
			}
		}

		return competitionMonster;
	}

	/// <summary>
	/// Вычисляеть равны ли два бонуса с едидной точки зрения.
	/// На самом деле нам пришел перк с задваеным ИД(под перк есть бонус с таким же ИД).
	/// Поэтому-то мы проверяем - является этот бонус перком(командный атк,хп и тд), или нет.
	/// Во втором случае мы используем не тот ИД, а другой
	/// </summary>
	/// <param name="bonusType">Списочный нвоый тип ИД</param>
	/// <param name="competitionBonusType">Старый тип ИД</param>
	/// <returns></returns>
	private bool BonusesAreEqual(BonusType bonusType, BonusType competitionBonusType)
	{
		// Each pair of case labels makes the match symmetric, so the plain type and its perk type
		// each accept both. For example, UnitsSpearAttack accepts UnitsSpearAttackPerk, and the
		// reverse also holds.
		switch (bonusType)
		{
			case BonusType.CommandoAttack:
			case BonusType.CommandoAttackPerk:
				return competitionBonusType == BonusType.CommandoAttackPerk ||
					   competitionBonusType == BonusType.CommandoAttack;
			case BonusType.CommandoDefense:
			case BonusType.CommandoDefensePerk:
				return competitionBonusType == BonusType.CommandoDefensePerk ||
					   competitionBonusType == BonusType.CommandoDefense;

			case BonusType.CommandoHealth:
			case BonusType.CommandoHealthPerk:
				return competitionBonusType == BonusType.CommandoHealthPerk ||
					   competitionBonusType == BonusType.CommandoHealth;

			case BonusType.CommandoDamageReceive:
			case BonusType.CommandoDamageReceivePerk:
				return competitionBonusType == BonusType.CommandoDamageReceivePerk ||
					   competitionBonusType == BonusType.CommandoDamageReceive;

			case BonusType.CommandoDamageDeliver:
			case BonusType.CommandoDamageDeliverPerk:
				return competitionBonusType == BonusType.CommandoDamageDeliverPerk ||
					   competitionBonusType == BonusType.CommandoDamageDeliver;

			case BonusType.CommandoDefenseAgainstLandTroops:
			case BonusType.CommandoDefenseAgainstLandTroopsPerk:
				return competitionBonusType == BonusType.CommandoDefenseAgainstLandTroopsPerk ||
					   competitionBonusType == BonusType.CommandoDefenseAgainstLandTroops;

			case BonusType.CommandoDefenseAgainstSeaTroops:
			case BonusType.CommandoDefenseAgainstSeaTroopsPerk:
				return competitionBonusType == BonusType.CommandoDefenseAgainstSeaTroopsPerk ||
					   competitionBonusType == BonusType.CommandoDefenseAgainstSeaTroops;

			case BonusType.CommandoViceConsumption:
			case BonusType.CommandoViceConsumptionPerk:
				return competitionBonusType == BonusType.CommandoViceConsumptionPerk ||
					   competitionBonusType == BonusType.CommandoViceConsumption;

			case BonusType.CommandoRaiders:
			case BonusType.CommandoRaidersPerk:
				return competitionBonusType == BonusType.CommandoRaidersPerk ||
					   competitionBonusType == BonusType.CommandoRaiders;

			// Отдельно - перки воинов и самих воинов
			//-------------------------------------------

			case BonusType.UnitsSpearAttack:
			case BonusType.UnitsSpearAttackPerk:
				return BonusType.UnitsSpearAttackPerk == competitionBonusType ||
					   BonusType.UnitsSpearAttack == competitionBonusType;

			case BonusType.UnitsSpearDefense:
			case BonusType.UnitsSpearDefensePerk:
				return BonusType.UnitsSpearDefensePerk == competitionBonusType
					   || BonusType.UnitsSpearDefense == competitionBonusType;

			// Any type without a listed counterpart must match exactly.
			default:
				return bonusType == competitionBonusType;
		}
	}

	private void FireChanged()
	{
		// The stamp is raised before Changed fires, so subscribers that read DataStamp see the new
		// value.
		DataStamp++;
		if (Changed != null)
			Changed();
	}

	// EVENT HANDLERS

	private void EventAddHandler(CompetitionEventData data)
	{
		// The flag is set even when the batch adds nothing, so the next read of
		// GetNotCompletedCompetitions rebuilds anyway.
		_competitionChanged = true;
		var lstIds = new List<int>();
		for (var i = 0; i < data.Events.Count; i++)
		{
			var competitionData = data.Events[i];
			// A TimerId that is already stored is skipped and not reported, except for
			// RisingOfTierHeroes. That type replaces the stored object and is reported, but it
			// gets no new timers.
			if (CoreBase.Game.User.Competitions.ContainsKey(competitionData.TimerId))
			{
				if (competitionData.CompetitionsType == CompetitionsType.RisingOfTierHeroes)
				{
					CoreBase.Game.User.Competitions[competitionData.TimerId] = competitionData;
					lstIds.Add(competitionData.TimerId);
				}

				continue;
			}

			// Timers are registered before the entry is stored, starting with the competition's
			// own timer and then one per stage.
			AddTimer(competitionData);
			AddStageTimers(competitionData);
			CoreBase.Game.User.Competitions[competitionData.TimerId] = competitionData;
			lstIds.Add(competitionData.TimerId);
		}

		// Runs after the dictionary holds the new entries and before Added and Changed are raised.
		CoreBase.Game.KingdomManager.DoEmperorCompetitionStartHack();
		if (Added != null) Added(lstIds);
		FireChanged();
	}

	private void EventDeleteHandler(CompetitionData competitionData)
	{
		if (CoreBase.Game.User.Competitions.ContainsKey(competitionData.TimerId) == false)
			return;

		_competitionChanged = true;
		// The stored instance, not the incoming one, is used to unregister timers and is the
		// object passed to Deleted.
		var data = CoreBase.Game.User.Competitions[competitionData.TimerId];
		// Stage timers are removed first, then the competition's own timer, and the entry leaves
		// the dictionary last.
		RemoveStageTimers(data);
		RemoveTimer(data);
		CoreBase.Game.User.Competitions.Remove(competitionData.TimerId);
		if (Deleted != null) Deleted(data);
		FireChanged();
	}

	private void EventOpenHandler(CompetitionData competitionData)
	{
		if (CoreBase.Game.User.Competitions.ContainsKey(competitionData.TimerId) == false)
			return;

		// The incoming object is kept as is. The stored entry is not updated, and neither the flag
		// nor Changed is touched.
		CoreBase.Game.User.CompetitionOpened = competitionData;
		if (Opened != null) Opened(competitionData);
	}

	private void EventRatingHandler(CompetitionData competitionData)
	{
		if (CoreBase.Game.User.Competitions.ContainsKey(competitionData.TimerId) == false)
			return;

		// Follows the same pattern as Opened: the incoming object replaces CompetitionRating, with
		// no merge into the stored entry.
		CoreBase.Game.User.CompetitionRating = competitionData;
		if (Rating != null) Rating(competitionData);
	}

	private void EventUpdatePointsHandler(CompetitionData competitionData)
	{
		if (CoreBase.Game.User.Competitions.ContainsKey(competitionData.TimerId) == false)
			return;

		// обновляем открытие, что бы обновился окно статистики
		if (CoreBase.Game.User.CompetitionOpened != null &&
		    CoreBase.Game.User.CompetitionOpened.TimerId == competitionData.TimerId)
			CoreBase.Game.User.CompetitionOpened.Update(competitionData);
		// The stored entry and the flag are left alone, so cached RemainingTime ordering is not
		// rebuilt here. Changed still fires.
		if (UpdatePoints != null) UpdatePoints(competitionData);
		FireChanged();
	}

	private void EventUpdateStatusHandler(CompetitionData competitionData)
	{
		if (CoreBase.Game.User.Competitions.ContainsKey(competitionData.TimerId) == false)
			return;

		_competitionChanged = true;
		var data = CoreBase.Game.User.Competitions[competitionData.TimerId];
		// The data is merged into the stored instance, so references that other code holds see the
		// new status. The flag is set because a status change can move the entry between the
		// Started and Preview caches.
		data.Update(competitionData);
		CoreBase.Game.KingdomManager.DoEmperorCompetitionStartHack();
		if (UpdateStatus != null) UpdateStatus(data);
		FireChanged();
	}

	private void EventUpdatePresentsHandler(CompetitionData competitionData)
	{
		CompetitionData data;
		// A single TryGetValue both checks for the entry and fetches the stored instance to merge
		// into.
		if (!CoreBase.Game.User.Competitions.TryGetValue(competitionData.TimerId, out data))
			return;

		_competitionChanged = true;
		data.Update(competitionData);
		if (UpdatePresents != null)
			UpdatePresents(data);
		FireChanged();
	}

	private void EventUpdateStageHandler(CompetitionData competitionData)
	{
		CompetitionData data;
		// Follows the same merge-and-notify pattern as the presents handler.
		if (!CoreBase.Game.User.Competitions.TryGetValue(competitionData.TimerId, out data))
			return;

		_competitionChanged = true;
		data.Update(competitionData);
		if (UpdateStage != null) UpdateStage(data);
		FireChanged();
	}

	private void RemoveStageTimers(CompetitionData competitionData)
	{
		// Each StageInfo entry carries its own timer; competitions without stages have none to
		// remove.
		if (competitionData.HasStages == false) return;
		foreach (var timerData in competitionData.StageInfo)
			RemoveTimer(timerData);
	}

	private void AddStageTimers(CompetitionData competitionData)
	{
		// This mirrors RemoveStageTimers, so stages added here are the ones removed on delete.
		if (competitionData.HasStages == false) return;
		foreach (var timerData in competitionData.StageInfo)
			AddTimer(timerData);
	}

	private CompetitionData GetCompetition(CompetitionStatus status, CompetitionsType type)
	{
		// A null or empty list from GetCompetitions gives null.
		var list = GetCompetitions(status, type);
		if (list == null || list.Count == 0) return null;
		// For any status other than Created, the result is the first match in dictionary order.
		if (list.Count == 1 || status != CompetitionStatus.Created) return list[0];
		// если у нас несколько созданных событий, то мы берем не первое
		var res = list.Find(c => c.CompetitionStatus == CompetitionStatus.Started);
		if (res != null) return res;
		res = list.Find(c => c.CompetitionStatus == CompetitionStatus.Preview);
		if (res != null) return res;
		res = list.Find(c => c.CompetitionStatus == CompetitionStatus.Finished);
		return res ?? list[0];
	}

	private List<CompetitionData> GetCompetitions(CompetitionStatus status, CompetitionsType type)
	{
		// Returns null when there is no user or no competitions; otherwise it returns a list that
		// may be empty.
		if (CoreBase.Game == null || CoreBase.Game.User == null)
			return null;

		if (CoreBase.Game.User.Competitions.Count == 0)
			return null;

		var list = new List<CompetitionData>();

		var competitions = CoreBase.Game.User.Competitions;
		foreach (var competition in competitions)
		{
			var competitionData = competition.Value;
			if (competitionData.CompetitionsType != type)
				continue;
			// Created turns off status filtering, so only the type has to match.
			if (status != CompetitionStatus.Created && competitionData.CompetitionStatus != status)
				continue;
			list.Add(competitionData);
		}

		return list;
	}
}
