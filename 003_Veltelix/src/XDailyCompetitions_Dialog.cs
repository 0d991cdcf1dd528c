/*
 * Supplies display text for a daily-competitions dialog by reading entries from the shared
 * Language.listId table, with one fixed id key per property. Most properties are getters that
 * index that table with a literal key and cast the result to string. Each read repeats the lookup,
 * so the text returned is whatever the table holds at that moment. Three properties return
 * JSONArray lists instead: on first read each creates an empty array, hands it to
 * Language.AddRange with a comma-separated string of keys, and keeps it in a private field that
 * later reads return directly. Those three cached arrays are the only state an instance holds.
 */
using System.Collections.Generic;
using SimpleJson;

/// <summary>
/// An instance does no work until a property is read, and the cost of the list properties comes
/// only on their first access.
/// </summary>
public class XDailyCompetitions_Dialog
{
	/// <summary>
	/// Cache behind LeagueName: null until that property is first read, then the same array for the
	/// life of this instance.
	/// </summary>
	private JSONArray _LeagueName;

	/// <summary>
	/// Cache behind TasksForCompetition: filled on first access from a 78-key list, and left null
	/// if that property is never read.
	/// </summary>
	private JSONArray _TasksForCompetition;

	/// <summary>
	/// Cache behind TasksForCompetitionName: built from 21 consecutive keys on first access.
	/// </summary>
	private JSONArray _TasksForCompetitionName;

	/// <summary>
	/// Like every string property here, this getter indexes Language.listId with a literal key and
	/// casts the result. A null entry comes back as null, while a stored value of any other
	/// non-string type makes the cast throw InvalidCastException.
	/// </summary>
	public string Achievements
	{
		get
		{
			return (string)Language.listId["id5566"];
		}
	}

	public string Active
	{
		get
		{
			return (string)Language.listId["id7542"];
		}
	}

	public string AllJarlsTakingTopPlacesInTheResultsTableOfTheQuestWillBeRightfullyRewardedForTheirCourageAndDetermination
	{
		get
		{
			return (string)Language.listId["id5580"];
		}
	}

	public string BattleOfClansGlobalCompetitionBetweenClansFomAroundUnitedKingdom
	{
		get
		{
			return (string)Language.listId["id13372"];
		}
	}

	public string BeCompletedIn
	{
		get
		{
			return (string)Language.listId["id5556"];
		}
	}

	public string Bonus
	{
		get
		{
			return (string)Language.listId["id7918"];
		}
	}

	public string BonusesForKingdomsBattleRevenge
	{
		get
		{
			return (string)Language.listId["id12619"];
		}
	}

	public string BonusesForVictory
	{
		get
		{
			return (string)Language.listId["id12895"];
		}
	}

	public string Clan
	{
		get
		{
			return (string)Language.listId["id5551"];
		}
	}

	public string ClanAchievements
	{
		get
		{
			return (string)Language.listId["id5847"];
		}
	}

	public string ClanPoints
	{
		get
		{
			return (string)Language.listId["id5866"];
		}
	}

	public string CompetitionCompleted
	{
		get
		{
			return (string)Language.listId["id5558"];
		}
	}

	public string CompetitionWillStartIn
	{
		get
		{
			return (string)Language.listId["id5563"];
		}
	}

	public string Completed
	{
		get
		{
			return (string)Language.listId["id5555"];
		}
	}

	public string Connected_Win_Name_PointsMemberClan
	{
		get
		{
			return (string)Language.listId["id660"];
		}
	}

	public string EarnPointsByCompletingFollowingTasksDependingOnNumberOfCompletedTasksAndAsResultScoredPointsWillChangeSizeOfRewardYouGetAfterCompletionOfCompetition
	{
		get
		{
			return (string)Language.listId["id5565"];
		}
	}

	public string EarnPointsByCompletingQuestsSizeOfAwardsWillDependOnTotalPointsEarnedByAllParticipantsOfYourClanInCourseOfTheCompetition
	{
		get
		{
			return (string)Language.listId["id5865"];
		}
	}

	public string Elite
	{
		get
		{
			return (string)Language.listId["id5550"];
		}
	}

	public string Ended
	{
		get
		{
			return (string)Language.listId["id7543"];
		}
	}

	public string Expected
	{
		get
		{
			return (string)Language.listId["id5553"];
		}
	}

	public string Global
	{
		get
		{
			return (string)Language.listId["id11580"];
		}
	}

	public string InThisDailyCompetitionWithinAllottedTimeClansAreFightingAmongThemselvesForRightToOccupyHighestLevelRankingCompetitionsAndGetYourRewardYouWillAlsoReceiveSpecialPrizesForAchievementOfEachCheckpoint
	{
		get
		{
			return (string)Language.listId["id5841"];
		}
	}

	public string InThisDailyCompetitionWithinFixedTimeJarlsfightAmongEachOtherForRightToTakeHighestRankingStepAndGetTheirRewardYouAlsoReceiveSpecialPrizesForAchievementOfEachCheckpoint
	{
		get
		{
			return (string)Language.listId["id5561"];
		}
	}

	public string InvadersDisappear
	{
		get
		{
			return (string)Language.listId["id7875"];
		}
	}

	public string JarlsMustDefeatInvaders
	{
		get
		{
			return (string)Language.listId["id7876"];
		}
	}

	public string JarlsTakingTheTopPlacesInTheQuestWillGetTheirWell_earnedReward
	{
		get
		{
			return (string)Language.listId["id5575"];
		}
	}

	public string JarlsWhoEarnedPoints
	{
		get
		{
			return (string)Language.listId["id16234"];
		}
	}

	public string KingdomN
	{
		get
		{
			return (string)Language.listId["id5573"];
		}
	}

	/// <summary>
	/// Returns the league names as an array built once per instance. All callers get the same
	/// instance, so a change one caller makes to it is seen by every later read.
	/// </summary>
	public JSONArray LeagueName
	{
		get
		{
			// The null check is the only guard. Once set, the field is never cleared, so the array
			// keeps what AddRange put in on the first read even if Language.listId changes
			// afterwards.
			if (_LeagueName != null)
			{
				return _LeagueName;
			}
			// The field is assigned before AddRange runs. If AddRange throws, the field already
			// holds this array, so later reads return it as it stands rather than building it
			// again.
			_LeagueName = new JSONArray();
			// Seven keys, id5582 to id5588, go in as one comma-separated string. Changing the set
			// of leagues means editing this string.
			Language.AddRange(_LeagueName, "id5582,id5583,id5584,id5585,id5586,id5587,id5588");
			return _LeagueName;
		}
	}

	public string Leagues
	{
		get
		{
			return (string)Language.listId["id6119"];
		}
	}

	public string Legendary
	{
		get
		{
			return (string)Language.listId["id16676"];
		}
	}

	public string MyClanInRanking
	{
		get
		{
			return (string)Language.listId["id11598"];
		}
	}

	public string New
	{
		get
		{
			return (string)Language.listId["id5554"];
		}
	}

	public string NoDailyQuests
	{
		get
		{
			return (string)Language.listId["id5579"];
		}
	}

	public string NPoints
	{
		get
		{
			return (string)Language.listId["id5570"];
		}
	}

	public string ParticipateInDailyCompetitionsAndGetForThisVariousItemsResourcesGoldAndOtherValuablePrizesWhichWillProvideYouWithAdditionalAdvantageOverEnemy
	{
		get
		{
			return (string)Language.listId["id5548"];
		}
	}

	public string Personal
	{
		get
		{
			return (string)Language.listId["id5552"];
		}
	}

	public string PlaceInRating
	{
		get
		{
			return (string)Language.listId["id5564"];
		}
	}

	public string Points
	{
		get
		{
			return (string)Language.listId["id5567"];
		}
	}

	public string Points_Parameter
	{
		get
		{
			return (string)Language.listId["id11599"];
		}
	}

	public string PointsJarlsWhoJoinedTheClanAfterCompetitionNotCountTheTotalClanPoints
	{
		get
		{
			return (string)Language.listId["id11672"];
		}
	}

	public string PointsPersonalClanAchievementsAreNotAccrued
	{
		get
		{
			return (string)Language.listId["id15601"];
		}
	}

	public string PositionInRanking
	{
		get
		{
			return (string)Language.listId["id12642"];
		}
	}

	public string Return
	{
		get
		{
			return (string)Language.listId["id7920"];
		}
	}

	public string Reward
	{
		get
		{
			return (string)Language.listId["id5569"];
		}
	}

	public string ShowAllRewards
	{
		get
		{
			return (string)Language.listId["id11882"];
		}
	}

	public string ShowFullList
	{
		get
		{
			return (string)Language.listId["id5574"];
		}
	}

	public string ShowMore
	{
		get
		{
			return (string)Language.listId["id8254"];
		}
	}

	/// <summary>
	/// The Tab_ properties read keys separate from their plain counterparts: Tab_Bonus uses id12047
	/// while Bonus uses id7918, and Tab_Clan uses id11639 while Clan uses id5551. Changing one of
	/// these texts leaves the other as it was.
	/// </summary>
	public string Tab_Bonus
	{
		get
		{
			return (string)Language.listId["id12047"];
		}
	}

	public string Tab_Clan
	{
		get
		{
			return (string)Language.listId["id11639"];
		}
	}

	public string Tab_Clansmen
	{
		get
		{
			return (string)Language.listId["id11597"];
		}
	}

	public string Tab_Info
	{
		get
		{
			return (string)Language.listId["id5559"];
		}
	}

	public string Tab_Kingdoms
	{
		get
		{
			return (string)Language.listId["id11596"];
		}
	}

	public string Tab_Points
	{
		get
		{
			return (string)Language.listId["id11558"];
		}
	}

	public string Tab_Rating
	{
		get
		{
			return (string)Language.listId["id5560"];
		}
	}

	public string TabInvaders
	{
		get
		{
			return (string)Language.listId["id12046"];
		}
	}

	public string TabInvadersAndBonus
	{
		get
		{
			return (string)Language.listId["id11884"];
		}
	}

	public string TabName
	{
		get
		{
			return (string)Language.listId["id11883"];
		}
	}

	public string Tasks
	{
		get
		{
			return (string)Language.listId["id5568"];
		}
	}

	/// <summary>
	/// Follows the same lazy pattern as LeagueName.
	/// </summary>
	public JSONArray TasksForCompetition
	{
		get
		{
			if (_TasksForCompetition != null)
			{
				return _TasksForCompetition;
			}
			_TasksForCompetition = new JSONArray();
			// The 78 keys are listed in rising numeric order but are not contiguous. They run
			// id5589 to id5609, then id6120 to id6126, then id8226 to id8231, and continue in
			// smaller groups up to id17560.
			Language.AddRange(_TasksForCompetition, "id5589,id5590,id5591,id5592,id5593,id5594,id5595,id5596,id5597,id5598,id5599,id5600,id5601,id5602,id5603,id5604,id5605,id5606,id5607,id5608,id5609,id6120,id6121,id6122,id6123,id6124,id6125,id6126,id8226,id8227,id8228,id8229,id8230,id8231,id11682,id11683,id11920,id12658,id12659,id12660,id12661,id12662,id12663,id12664,id12665,id12666,id12667,id13376,id13377,id13378,id13767,id13975,id13976,id14016,id14017,id14057,id14216,id14217,id14276,id14277,id14278,id14279,id14665,id14666,id14667,id14668,id14669,id14670,id17179,id17521,id17522,id17523,id17555,id17556,id17557,id17558,id17559,id17560");
			return _TasksForCompetition;
		}
	}

	/// <summary>
	/// A separate list from TasksForCompetition with its own cache field, so reading one of these
	/// two properties never builds the other.
	/// </summary>
	public JSONArray TasksForCompetitionName
	{
		get
		{
			if (_TasksForCompetitionName != null)
			{
				return _TasksForCompetitionName;
			}
			_TasksForCompetitionName = new JSONArray();
			// Holds 21 keys, id5812 through id5832, with no gaps.
			Language.AddRange(_TasksForCompetitionName, "id5812,id5813,id5814,id5815,id5816,id5817,id5818,id5819,id5820,id5821,id5822,id5823,id5824,id5825,id5826,id5827,id5828,id5829,id5830,id5831,id5832");
			return _TasksForCompetitionName;
		}
	}

	public string ThisClanCompetitionConductedAmongAllClansMeaningOfCompetitionIsSimpleAllClansAreCompetingWithEachOtherTakeAppropriateActionAndGettingPaidForItACertainNumberOfPointsPleaseNoteThatThisCompetitionMayParticipateOnlyClan
	{
		get
		{
			return (string)Language.listId["id5577"];
		}
	}

	public string ThisCompetitionBetweenClansWhichAnyJarl_Task_Text
	{
		get
		{
			return (string)Language.listId["id13555"];
		}
	}

	public string ThisCompetitionBetweenKingdomsNeedClan_Text
	{
		get
		{
			return (string)Language.listId["id12896"];
		}
	}

	public string ThisCompetitionBetweenKingdomsWhichAnyJarl_Task_Text
	{
		get
		{
			return (string)Language.listId["id11612"];
		}
	}

	public string ThisCompetitionBetweenKingdomsWhichAnyJarl_Text
	{
		get
		{
			return (string)Language.listId["id11611"];
		}
	}

	public string ThisCompetitionBetweenKingdomsWhichAnyJarl_Text1
	{
		get
		{
			return (string)Language.listId["id11613"];
		}
	}

	public string ThisIsAPersonalCompetitionConductedBetweenAllJarlsMeaningOfCompetitionIsSimpleAllJarlsCompetingWithEachOtherTakeAppropriateActionAndGettingPaidForItACertainNumberOfPoints
	{
		get
		{
			return (string)Language.listId["id5576"];
		}
	}

	public string TillEndOfCompetitionLeft
	{
		get
		{
			return (string)Language.listId["id5562"];
		}
	}

	public string TimeLimitBonus
	{
		get
		{
			return (string)Language.listId["id7919"];
		}
	}

	public string ToParticipateInClanVsCLanYouHaveToJoinClan
	{
		get
		{
			return (string)Language.listId["id16603"];
		}
	}

	public string ToParticipateInThisKindOfCompetitionYouHaveToJoinClan
	{
		get
		{
			return (string)Language.listId["id6118"];
		}
	}

	public string TypeN
	{
		get
		{
			return (string)Language.listId["id5549"];
		}
	}

	public string UntilBeginingOfCompetition
	{
		get
		{
			return (string)Language.listId["id6117"];
		}
	}

	public string UntilEndOfCompetition
	{
		get
		{
			return (string)Language.listId["id6116"];
		}
	}

	public string Upcoming
	{
		get
		{
			return (string)Language.listId["id7544"];
		}
	}

	public string VictoryInKingdomsCompetition
	{
		get
		{
			return (string)Language.listId["id11616"];
		}
	}

	/// <summary>
	/// Reads id11617, the key next to the one VictoryInKingdomsCompetition uses. The two are
	/// independent entries, so neither text is derived from the other.
	/// </summary>
	public string VictoryInKingdomsCompetition_Text
	{
		get
		{
			return (string)Language.listId["id11617"];
		}
	}

	public string VictoryKingdomsRetributionCompetition_Text
	{
		get
		{
			return (string)Language.listId["id13341"];
		}
	}

	public string WillStartIn
	{
		get
		{
			return (string)Language.listId["id5557"];
		}
	}

	public string Win_Name
	{
		get
		{
			return (string)Language.listId["id5547"];
		}
	}

	public string YouCannotGainPointsAndGetRewards
	{
		get
		{
			return (string)Language.listId["id12031"];
		}
	}

	public string YouCanViewListOfAllLeaguesInCompetition
	{
		get
		{
			return (string)Language.listId["id6263"];
		}
	}

	public string YouClanHasnotYetEarnedPointsInThisCompetition
	{
		get
		{
			return (string)Language.listId["id5867"];
		}
	}

	public string YouMovedKingdomAfterAnnounofCompetinInEventsWindow
	{
		get
		{
			return (string)Language.listId["id15685"];
		}
	}

	public string YourLeague
	{
		get
		{
			return (string)Language.listId["id5571"];
		}
	}

	/// <summary>
	/// The constructor sets nothing. The three cache fields start null and are filled by their
	/// properties, so each instance builds its own arrays the first time they are read.
	/// </summary>
	public XDailyCompetitions_Dialog()
	{
	}
}
