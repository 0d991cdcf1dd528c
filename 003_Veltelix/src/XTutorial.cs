/// <summary>
/// Supplies tutorial text as read-only string properties. Each property resolves one fixed key
/// against Language.listId and casts the result to string on every read. The properties share no
/// field, keep no cache and need no call order, so two reads of the same property simply repeat the
/// lookup. Properties named N, a number, an underscore and a second number all read keys between
/// id2924 and id2970. Other entries reach as high as id17703, so a property's place in the class
/// says nothing about its key.
/// </summary>
public class XTutorial
{
	/// <summary>
	/// The two AdvisorhHasReachedNewLevel properties read the adjacent keys id14691 and id14692.
	/// </summary>
	public string AdvisorhHasReachedNewLevel
	{
		get
		{
			return (string)Language.listId["id14691"];
		}
	}

	public string AdvisorhHasReachedNewLevel_TreeSkills
	{
		get
		{
			return (string)Language.listId["id14692"];
		}
	}

	/// <summary>
	/// AesBuilding_N1 to AesBuilding_N9 read the consecutive keys id17623 to id17631, so suffix n
	/// reads key 17622 + n; for example, _N5 gives 17622 + 5 = id17627.
	/// </summary>
	public string AesBuilding_N1
	{
		get
		{
			return (string)Language.listId["id17623"];
		}
	}

	public string AesBuilding_N2
	{
		get
		{
			return (string)Language.listId["id17624"];
		}
	}

	public string AesBuilding_N3
	{
		get
		{
			return (string)Language.listId["id17625"];
		}
	}

	public string AesBuilding_N4
	{
		get
		{
			return (string)Language.listId["id17626"];
		}
	}

	public string AesBuilding_N5
	{
		get
		{
			return (string)Language.listId["id17627"];
		}
	}

	public string AesBuilding_N6
	{
		get
		{
			return (string)Language.listId["id17628"];
		}
	}

	public string AesBuilding_N7
	{
		get
		{
			return (string)Language.listId["id17629"];
		}
	}

	public string AesBuilding_N8
	{
		get
		{
			return (string)Language.listId["id17630"];
		}
	}

	public string AesBuilding_N9
	{
		get
		{
			return (string)Language.listId["id17631"];
		}
	}

	/// <summary>
	/// Although it shares the AesBuilding prefix, this property reads id17703 rather than the key
	/// after id17631.
	/// </summary>
	public string AesBuildingNeedsStrongholdLevel_N
	{
		get
		{
			return (string)Language.listId["id17703"];
		}
	}

	public string BeforeAcquaintanceWithPlayerDialog
	{
		get
		{
			return (string)Language.listId["id1803"];
		}
	}

	public string BuildRuneWorkshop
	{
		get
		{
			return (string)Language.listId["id14676"];
		}
	}

	public string BuildRuneWorkshopWithoutCondition
	{
		get
		{
			return (string)Language.listId["id15421"];
		}
	}

	public string ConditionsForBuildInquisiotions
	{
		get
		{
			return (string)Language.listId["id15661"];
		}
	}

	public string FinalStep
	{
		get
		{
			return (string)Language.listId["id1799"];
		}
	}

	public string firstStepFB
	{
		get
		{
			return (string)Language.listId["id12894"];
		}
	}

	public string LordGodsFavorYouForSuccessfulCompletionOfInitialTasksYouGetASpecialGiftVIPStatusFor1DayUseItWisely
	{
		get
		{
			return (string)Language.listId["id6380"];
		}
	}

	/// <summary>
	/// When sorted by the two numbers in their names, the underscore series reads keys in ascending
	/// order from id2924 to id2970. Key id2927 is skipped, and there is a jump from id2928 (N2_16)
	/// to id2949 (N2_23).
	/// </summary>
	public string N1_1Greeting
	{
		get
		{
			return (string)Language.listId["id2924"];
		}
	}

	/// <summary>
	/// The four N10_ properties appear early in class order but hold the top keys of the series,
	/// id2967 to id2970, ordered by their second number: N10_1, N10_6, N10_14 and N10_26.
	/// </summary>
	public string N10_14ExamineAndAnalyseYourReports
	{
		get
		{
			return (string)Language.listId["id2969"];
		}
	}

	public string N10_1YouGetReportRightAwayAfterBattle
	{
		get
		{
			return (string)Language.listId["id2967"];
		}
	}

	public string N10_26PlunderIsWayToGetResources
	{
		get
		{
			return (string)Language.listId["id2970"];
		}
	}

	public string N10_6ReportsAreDisplayedInMail
	{
		get
		{
			return (string)Language.listId["id2968"];
		}
	}

	/// <summary>
	/// This property, N2YouChoseAdviser and N3ExcellentWorkPowerfulAdviserCalled share no key range
	/// with the underscore series; they read the consecutive keys id14683, id14684 and id14685.
	/// </summary>
	public string N1LetMeShowYouHowSummonAdviser
	{
		get
		{
			return (string)Language.listId["id14683"];
		}
	}

	public string N2_12SpeedUpFarmConstructionForFree
	{
		get
		{
			return (string)Language.listId["id2926"];
		}
	}

	public string N2_16TakeYourReward
	{
		get
		{
			return (string)Language.listId["id2928"];
		}
	}

	public string N2_1BuildFarm
	{
		get
		{
			return (string)Language.listId["id2925"];
		}
	}

	public string N2_23CompleteRecommendedQuests
	{
		get
		{
			return (string)Language.listId["id2949"];
		}
	}

	public string N2YouChoseAdviser
	{
		get
		{
			return (string)Language.listId["id14684"];
		}
	}

	public string N3_14SpeedUpLumberConstructionForFree
	{
		get
		{
			return (string)Language.listId["id2950"];
		}
	}

	public string N3_23ComplimentNowThereIsLumber
	{
		get
		{
			return (string)Language.listId["id2951"];
		}
	}

	public string N3ExcellentWorkPowerfulAdviserCalled
	{
		get
		{
			return (string)Language.listId["id14685"];
		}
	}

	public string N4_21SpeedUpResearchForFree
	{
		get
		{
			return (string)Language.listId["id2953"];
		}
	}

	public string N4_7AdvantagesOfResearches
	{
		get
		{
			return (string)Language.listId["id2952"];
		}
	}

	public string N7_7BuildBarrack
	{
		get
		{
			return (string)Language.listId["id2954"];
		}
	}

	public string N8_12BlockedWillBeAvailableAfterResearchUpgrade
	{
		get
		{
			return (string)Language.listId["id2956"];
		}
	}

	public string N8_17YouCanChooseNumberOfWarriorsToTrain
	{
		get
		{
			return (string)Language.listId["id2957"];
		}
	}

	public string N8_1TrainWarriors
	{
		get
		{
			return (string)Language.listId["id2955"];
		}
	}

	public string N8_23WatchProgressOfProcessAndSpeedUpItIfYouWant
	{
		get
		{
			return (string)Language.listId["id2958"];
		}
	}

	public string N9_12TapOnObjectToGetInformation
	{
		get
		{
			return (string)Language.listId["id2960"];
		}
	}

	public string N9_1AttackToGetResources
	{
		get
		{
			return (string)Language.listId["id2959"];
		}
	}

	public string N9_21ChooseWarriorsAndSendAttack
	{
		get
		{
			return (string)Language.listId["id2961"];
		}
	}

	public string N9_27WatchYourArmyMoveOnMap
	{
		get
		{
			return (string)Language.listId["id2962"];
		}
	}

	public string N9_28SpeedUpYourArmy
	{
		get
		{
			return (string)Language.listId["id2963"];
		}
	}

	public string N9_36SuccessfulAttackCollectingResources
	{
		get
		{
			return (string)Language.listId["id2964"];
		}
	}

	public string N9_41YouCanWithdrawYourArmy
	{
		get
		{
			return (string)Language.listId["id2965"];
		}
	}

	public string N9_46ResourcesWillBeAddedAfterReturnOfYourArmy
	{
		get
		{
			return (string)Language.listId["id2966"];
		}
	}

	/// <summary>
	/// This key, id14690, sits just below id14691 and id14692, which the two
	/// AdvisorhHasReachedNewLevel properties at the top of the class read.
	/// </summary>
	public string NowYouCanBuildHallBuildingOrdinances
	{
		get
		{
			return (string)Language.listId["id14690"];
		}
	}
}
