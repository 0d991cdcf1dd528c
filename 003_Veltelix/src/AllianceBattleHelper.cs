/*
 * Wraps one alliance-battle competition and answers questions about it: which of its two alliances
 * is the player's, which is the enemy, how another user relates to the player, and whether the
 * competition has a given status. The static methods keep a cache of helpers keyed by competition
 * timer id and rebuild it whenever the competitions manager reports a new data stamp. GetSuitable
 * hands out the helper for the most relevant competition, preferring active, then preview, then
 * finished, then any other status. Lookups that find nothing fall back to a shared helper with no
 * competition, whose checks return false and whose ids return 0.
 */
using System.Collections.Generic;
using Braredex.Vikings.Server.API.Dictionary;

public class AllianceBattleHelper
{
	/// <summary>
	/// Shared helper whose Competition stays null, so CheckStatus returns false and CompetitionId
	/// returns 0 for it.
	/// </summary>
	private static readonly AllianceBattleHelper _emptyHelper = new AllianceBattleHelper();
	/// <summary>
	/// Entries are only added or have their Competition reassigned on refresh and are never
	/// removed, so a helper obtained earlier keeps pointing at the latest data for its timer id.
	/// </summary>
	private static readonly Dictionary<int, AllianceBattleHelper> _helpersCache = new Dictionary<int, AllianceBattleHelper>();

	/// <summary>
	/// Starts at 0, so the first refresh runs once the manager reports a stamp other than 0.
	/// </summary>
	private static long _lastDataStamp;
	/// <summary>
	/// Result of the last refresh, returned as is by GetSuitable.
	/// </summary>
	private static AllianceBattleHelper _cachedSuitableHelper;

	public enum UserState
	{
		Undefined,
		Alliance,
		Enemy,
		Neutral
	}

	public CompetitionData Competition { get; private set; }

	public int CompetitionId
	{
		get { return Competition != null ? Competition.TimerId : 0; }
	}

	/// <summary>
	/// Returns null when the player has no alliance (missing or id 0), when there is no
	/// competition, or when neither side's id equals the player's alliance id.
	/// </summary>
	public Data.AllianceData SelfAlliance
	{
		get
		{
			if (CoreBase.Game.User.Alliance == null || CoreBase.Game.User.Alliance.Id == 0)
			{
				return null;
			}

			if (Competition == null)
			{
				return null;
			}

			var userAllianceId = CoreBase.Game.User.Alliance.Id;
			if (Competition.Alliance1 != null && Competition.Alliance1.Id == userAllianceId)
			{
				return Competition.Alliance1;
			}
			if (Competition.Alliance2 != null && Competition.Alliance2.Id == userAllianceId)
			{
				return Competition.Alliance2;
			}

			return null;
		}
	}


	/// <summary>
	/// Returns the first side, Alliance1 before Alliance2, whose id differs from the player's; for
	/// player alliance 7 with sides 7 and 9 it returns the side with id 9.
	/// </summary>
	public Data.AllianceData EnemyAlliance
	{
		get
		{
			if (CoreBase.Game.User.Alliance == null || CoreBase.Game.User.Alliance.Id == 0)
			{
				return null;
			}

			if (Competition == null)
			{
				return null;
			}

			var userAllianceId = CoreBase.Game.User.Alliance.Id;
			if (Competition.Alliance1 != null && Competition.Alliance1.Id != userAllianceId)
			{
				return Competition.Alliance1;
			}
			if (Competition.Alliance2 != null && Competition.Alliance2.Id != userAllianceId)
			{
				return Competition.Alliance2;
			}

			return null;
		}
	}

	public int EnemyAllianceId
	{
		get
		{
			var alliance = EnemyAlliance;
			return alliance != null ? alliance.Id : 0;
		}
	}

	public int EnemyKingdomId
	{
		get { return CoreBase.Game.CompetitionsManager.GetEnemyKingdomId(Competition); }
	}

	/// <summary>
	/// Checks run in order: same user, then same non-zero alliance, then the enemy alliance, then a
	/// city phantom; the first match decides the result.
	/// </summary>
	public UserState GetUserState(Data.UserData otherUser)
	{
		if (otherUser.Id == CoreBase.Game.User.Id)
		{
			return UserState.Alliance;
		}

		if (otherUser.Alliance != null && otherUser.Alliance.Id != 0)
		{
			var alliance = CoreBase.Game.User.Alliance;

			// This unbraced if guards only the nested same-alliance check, so the enemy check
			// below still runs when the player has no alliance.
			if (alliance != null)
			if (alliance.Id != 0 && otherUser.Alliance.Id == alliance.Id)
			{
				return UserState.Alliance;
			}

			// EnemyAllianceId is 0 when there is no enemy, and otherUser's alliance id is non-zero
			// here, so a missing enemy never yields Enemy.
			if (otherUser.Alliance.Id == EnemyAllianceId)
			{
				return UserState.Enemy;
			}
		}

		if (otherUser.CityPhantom != null)
		{
			return UserState.Neutral;
		}

		return UserState.Undefined;
	}

	public bool IsActive()
	{
		return CheckStatus(CompetitionStatus.Active);
	}

	public bool IsPreview()
	{
		return CheckStatus(CompetitionStatus.Preview);
	}

	/// <summary>
	/// Passing no statuses accepts any status, because CheckStatus treats an empty array as a
	/// match.
	/// </summary>
	public bool IsAllianceBattleMember(params CompetitionStatus[] allowedStatuses)
	{
		return SelfAlliance != null && CheckStatus(allowedStatuses) && EnemyKingdomId != 0;
	}

	#region Static methods

	/// <summary>
	/// Can return null while the data stamp still equals its initial 0 and no refresh has run.
	/// </summary>
	public static AllianceBattleHelper GetSuitable()
	{
		EnsureDataIsActual();
		return _cachedSuitableHelper;
	}

	public static AllianceBattleHelper GetCustom(int competitionTimerId)
	{
		EnsureDataIsActual();

		AllianceBattleHelper helper;
		// Unknown timer ids get the shared empty helper instead of a new cache entry.
		if (!_helpersCache.TryGetValue(competitionTimerId, out helper))
		{
			helper = _emptyHelper;
		}

		return helper;
	}

	public static AllianceBattleHelper GetCustom(CompetitionData competition)
	{
		if (competition == null)
		{
			return _emptyHelper;
		}

		return GetCustom(competition.TimerId);
	}

	private static void EnsureDataIsActual()
	{
		if (_lastDataStamp == CoreBase.Game.CompetitionsManager.DataStamp)
		{
			return;
		}

		// The stamp is stored before RefreshData, so the GetCustom call inside the refresh sees a
		// matching stamp and returns without refreshing again.
		_lastDataStamp = CoreBase.Game.CompetitionsManager.DataStamp;

		RefreshData();
	}

	private static void RefreshData()
	{
		if (CoreBase.Game == null
			|| CoreBase.Game.User == null
			|| CoreBase.Game.User.Competitions.Count == 0)
		{
			_cachedSuitableHelper = _emptyHelper;
			return;
		}

		CompetitionData activeCompetition = null;
		CompetitionData previewCompetition = null;
		CompetitionData finishedCompetition = null;
		CompetitionData otherCompetition = null;

		// Сначала добовляем текущие конкурсы в кэш
		foreach (var compKvp in CoreBase.Game.User.Competitions)
		{
			var competition = compKvp.Value;
			// Competitions that are not alliance battles get no helper and cannot be chosen.
			if (!competition.IsAllianceBattle)
			{
				continue;
			}

			if (!_helpersCache.ContainsKey(competition.TimerId))
			{
				_helpersCache[competition.TimerId] = new AllianceBattleHelper();
			}

			_helpersCache[competition.TimerId].Competition = competition;

			// When several competitions share a status, the last one met during enumeration wins
			// that slot.
			switch (competition.CompetitionStatus)
			{
				case CompetitionStatus.Active:
					{
						activeCompetition = competition;
						break;
					}

				case CompetitionStatus.Preview:
					{
						previewCompetition = competition;
						break;
					}

				case CompetitionStatus.Finished:
					{
						finishedCompetition = competition;
						break;
					}

				default:
					{
						otherCompetition = competition;
						break;
					}
			}
		}

		// Затем устанавливаем кэш, чтобы в нем вернуть подходящий
		CompetitionData competitionToShow = null;
		if (activeCompetition != null)
		{
			competitionToShow = activeCompetition;
		}
		else if (previewCompetition != null)
		{
			competitionToShow = previewCompetition;
		}
		else if (finishedCompetition != null)
		{
			competitionToShow = finishedCompetition;
		}
		else if (otherCompetition != null)
		{
			competitionToShow = otherCompetition;
		}

		// The chosen competition was cached in the loop above, so GetCustom finds its helper
		// rather than the empty one.
		_cachedSuitableHelper = competitionToShow != null ? GetCustom(competitionToShow) : _emptyHelper;
	}

	#endregion

	private bool CheckStatus(params CompetitionStatus[] allowedStatuses)
	{
		if (Competition == null)
		{
			return false;
		}

		// Array.IndexOf gives -1 when the status is absent; for allowed {Active, Preview} and
		// status Finished it returns false.
		return allowedStatuses.Length == 0 || System.Array.IndexOf(allowedStatuses, Competition.CompetitionStatus) != -1;
	}
}
