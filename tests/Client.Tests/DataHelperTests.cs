/*
 * Each test runs against a fresh Game component that the constructor makes the static
 * CoreBase.Game, with the fixture's own dictionary and user behind it. A test fills those two
 * objects with JSON-built entries, calls a DataHelper method and checks its result. Dispose puts
 * back the Game that was current before. The "PlayerLoop" collection, shared with CoreTests, keeps
 * xUnit from running these tests in parallel with the rest of that collection while the static
 * Game is swapped.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;
using Braredex.Vikings.Server.API.Effects;
using Data;
using DictionaryInfo;
using SimpleJson;
using UnityEngine;
using Xunit;

/// <summary>
/// DataHelper's rules over the game dictionary and the player's state. The program fills both at login
/// (Game.Dictionary from the dictionary file, Game.User from the balancer's answer and the server's state
/// events); here the fixture sets them on a fresh Game, and the state is built from server-shaped JSON by
/// the client's own data classes.
/// </summary>
[Collection ("PlayerLoop")]
public class DataHelperTests : IDisposable
{
	private readonly GameObject _gameObject;
	private readonly DictionaryInfo.Dictionary _dictionary = new DictionaryInfo.Dictionary ();
	private readonly User _user = new User { Id = 7 };
	/// <summary>
	/// Field initializers run before the constructor body, so this still holds the earlier Game
	/// when the swap is made, and Dispose can restore it.
	/// </summary>
	private readonly Game _previousGame = CoreBase.Game;

	public DataHelperTests ()
	{
		_gameObject = new GameObject ("Game");
		var game = _gameObject.AddComponent<Game> ();
		game.Dictionary = _dictionary;
		// GetSetMethod(true) also returns a non-public setter; the null target is for the static
		// property.
		typeof (CoreBase).GetProperty ("Game").GetSetMethod (true).Invoke (null, new object[] { game });
		// Game.User is set on the new instance, so every DataHelper call in the tests reads _user
		// and its current city.
		typeof (Game).GetProperty ("User").GetSetMethod (true).Invoke (game, new object[] { _user });
	}

	public void Dispose ()
	{
		// The old Game is restored before the GameObject is destroyed, so CoreBase.Game never
		// points at a destroyed component.
		typeof (CoreBase).GetProperty ("Game").GetSetMethod (true).Invoke (null, new object[] { _previousGame });
		UnityEngine.Object.DestroyImmediate (_gameObject);
	}

	private static JSONNode J (string json)
	{
		// Every single quote becomes a double quote, so JSON strings in these tests cannot hold an
		// apostrophe.
		return JSON.Parse (json.Replace ('\'', '"'));
	}

	private CityData City { get { return _user.CurrentCity; } }

	private void SetFood (double value)
	{
		// The food entry is replaced rather than edited, so each call sets the amount outright.
		City.Resources[ResourceType.Food] = new CityResourceData (J ("{'rid':" + (int)ResourceType.Food + ",'v':" + value + "}"));
	}

	/// <summary>
	/// Research 1 level 1: 150 food and research 2 at level 1 by resources, 60 s; 40 gold by money.
	/// </summary>
	private void AddResearch ()
	{
		// Level 2 has value 8 and no obtains, which the money test relies on for its -1.
		_dictionary.Research[(ResearchType)1] = new Research (J ("{'researchType':1,'enabled':true,'fractionSkins':[],'levels':[" +
			"{'id':1,'levelSkins':[],'value':5,'obtains':[" +
			"{'obtainType':" + (int)ObtainType.Virtual + ",'time':60,'prices':[{'type':3,'value':150,'resourceType':" + (int)ResourceType.Food + "}]," +
			"'requirements':[{'type':" + (int)RequirementType.Research + ",'researchType':2,'level':1}]}," +
			"{'obtainType':" + (int)ObtainType.Real + ",'prices':[{'type':2,'value':40}]}]}," +
			"{'id':2,'levelSkins':[],'value':8}]}"));
		// Research 2 has one level, so setting _user.Research[2] to 1 meets research 1's
		// requirement.
		_dictionary.Research[(ResearchType)2] = new Research (J ("{'researchType':2,'enabled':true,'fractionSkins':[],'levels':[{'id':1,'levelSkins':[],'value':1}]}"));
	}

	[Fact]
	public void UpgradePricesTimeAndMoneyComeFromTheLevelsObtains ()
	{
		AddResearch ();
		Assert.Equal (150, DataHelper.GetUpgradePrice ((ResearchType)1, 1, ResourceType.Food));
		// No wood price is listed, so the expected price is 0.
		Assert.Equal (0, DataHelper.GetUpgradePrice ((ResearchType)1, 1, ResourceType.Wood));
		Assert.Equal (60, DataHelper.GetUpgradeTime ((ResearchType)1, 1));
		Assert.Equal (40, DataHelper.GetUpgradeMoney ((ResearchType)1, 1));
		// a level that cannot be bought with money
		Assert.Equal (-1, DataHelper.GetUpgradeMoney ((ResearchType)1, 2));
	}

	[Fact]
	public void UpgradeProblemsListWhatThePlayerLacks ()
	{
		AddResearch ();
		SetFood (100);
		// 100 food is short of 150 and research 2 is not learned, giving one price problem and one
		// requirement problem.
		var problems = DataHelper.GetUpgradeProblems ((ResearchType)1, 1);
		Assert.Single (problems.Prices);
		Assert.Single (problems.Requirements);

		_user.Research[(ResearchType)2] = 1;
		// Exactly 150 food is enough: a price equal to the stock is not a problem.
		SetFood (150);
		problems = DataHelper.GetUpgradeProblems ((ResearchType)1, 1);
		Assert.Empty (problems.Prices);
		Assert.Empty (problems.Requirements);
		// nothing to upgrade to
		Assert.Null (DataHelper.GetUpgradeProblems ((ResearchType)1, 3));
	}

	[Fact]
	public void PriceProblemsScaleByCountAndCostBonusAsThePriceIsShown ()
	{
		AddResearch ();
		SetFood (149);
		var food = _dictionary.Research[(ResearchType)1].Levels[1].Obtains.Virtual.Prices[0];
		// 149 is one short of 150.
		Assert.True (DataHelper.IsProblem (food, 0));
		// 150 * 0.99 = 148.5 is shown and paid as 148
		Assert.False (DataHelper.IsProblem (food, 0, 1, 0.99));
		// two at half price cost 150 again
		Assert.True (DataHelper.IsProblem (food, 0, 2, 0.5));

		// The player holds 4 of item 2.
		_user.Items[2] = new ItemData (J ("{'iid':2,'c':4}"));
		var items = new ItemPrice (J ("{'type':1,'itemId':2,'value':3}"));
		// One lot of 3 fits in 4; two lots need 6 and do not.
		Assert.False (DataHelper.IsProblem (items, 0));
		Assert.True (DataHelper.IsProblem (items, 0, 2));
	}

	[Fact]
	public void UnitImprovementsCostMoreForEachUnitTypeStarted ()
	{
		// Ratio id 2 costs 1.5 times what id 1 costs.
		_dictionary.UnitImproveRatios[1] = 1.0;
		_dictionary.UnitImproveRatios[2] = 1.5;
		_dictionary.UnitImproves[100] = new UnitImprove (J ("{'_id':100,'unitType':1,'icons':[],'levels':[{'id':1,'levelSkins':[],'effectValue':2}]}"));
		_dictionary.UnitImproves[200] = new UnitImprove (J ("{'_id':200,'unitType':2,'icons':[],'levels':[{'id':1,'levelSkins':[],'effectValue':2}]}"));
		// With no unit type started, the first ratio id applies.
		Assert.Equal (1, DataHelper.GetUnitImproveRatioId ((UnitType)1));

		// Unit type 1 is started on ratio id 1 with improvement 100 at level 1.
		_user.UnitsImprove[(UnitType)1] = new UnitsImproveData (J ("{'tid':1,'rid':1,'lvl':[{'iid':100,'lid':1}]}"));
		Assert.Equal (1, DataHelper.GetUnitImproveRatioId ((UnitType)1));
		// Improvement 200 is for unit type 2, which is not started yet, so it takes the next
		// ratio, 1.5.
		Assert.Equal (1.5, DataHelper.GetUnitImproveRatio (200));
		// Id 2 is the highest ratio id defined.
		Assert.True (DataHelper.IsLastRatio ((UnitType)2));
		Assert.Equal (1, DataHelper.GetUserUnitImproveLevel (100));
	}

	[Fact]
	public void BonusesCountOnlyWhatIsActiveAndFitsTheRole ()
	{
		_user.Boosts[BoostType.MarchSpeed] = new BoostData (J ("{'bid':" + (int)BoostType.MarchSpeed + ",'v':25,'t':100}"), DateTime.Now);
		_user.Boosts[BoostType.TrainSpeed] = new BoostData (J ("{'bid':" + (int)BoostType.TrainSpeed + ",'v':10,'t':0}"), DateTime.Now);
		// The entry with 't' 100 counts in full, and the one with 't' 0 adds nothing.
		Assert.Equal (25f, DataHelper.GetBoostBonus (BoostType.MarchSpeed));
		Assert.Equal (0f, DataHelper.GetBoostBonus (BoostType.TrainSpeed));

		_dictionary.Effects[10] = Effect.Create (J ("{'_id':10,'type':0,'bonusType':" + (int)EffectBonusType.ResearchTime + "}"));
		_dictionary.EffectDignities[1] = new EffectDignity (J ("{'_id':1,'effects':[{'effectId':10,'value':5}]}"));
		_dictionary.EffectDignities[2] = new EffectDignity (J ("{'_id':2,'effects':[{'effectId':10,'value':-3}]}"));
		_user.DignityIds.Add (1);
		_user.DignityIds.Add (2);
		// Both dignities count here: 5 + (-3) = 2.
		Assert.Equal (2f, DataHelper.GetAllEffectsBonusValue (EffectBonusType.ResearchTime));
		// Filtered by role, the test expects dignity 1 to count for Monarch and dignity 2 for
		// Courtier.
		Assert.Equal (5f, DataHelper.GetDignityBonusValue (EffectBonusType.ResearchTime, EffectRole.Monarch));
		Assert.Equal (-3f, DataHelper.GetDignityBonusValue (EffectBonusType.ResearchTime, EffectRole.Courtier));

		_dictionary.HeroSkills[5] = new HeroSkill (J ("{'id':5,'skillType':" + (int)HeroSkillsType.MarchSpeed + ",'levels':[{'id':1,'levelSkins':[],'value':4},{'id':2,'levelSkins':[],'value':9}]}"));
		// The hero has skill 5 at level 2, so the level-2 value 9 applies, not 4.
		City.Hero = new HeroData (J ("{'n':'H','skl':[{'sid':5,'l':2}],'arm':[]}"));
		Assert.Equal (9f, DataHelper.GetHeroBonusValue (HeroSkillsType.MarchSpeed));
	}

	[Fact]
	public void QueueEntriesAreFoundByKeyAndByWhatTheyTrain ()
	{
		City.UnitsQueue["q1"] = new UnitData (J ("{'uid':3,'c':10,'tkk':'q1','t':30}"), DateTime.Now);
		// The first argument is 0 in each queue lookup.
		Assert.Equal (10, DataHelper.GetUnitQueueData (0, "q1").Count);
		// The same entry is also found by the unit it trains, id 3.
		Assert.Equal ("q1", DataHelper.GetUnitQueueData (0, (UnitId)3).QueueKey);
		Assert.Null (DataHelper.GetUnitQueueData (0, "q2"));

		_user.ResearchQueue["r1"] = new ResearchData (J ("{'rid':1,'l':1,'ekk':'r1','t':50}"), DateTime.Now);
		Assert.Equal (1, DataHelper.GetResearchQueueData ("r1", false).Level);

		// 'bkk' 'a' is the key the building check uses, and 'ckk' 'b1' is the queue key the lookup
		// uses.
		City.BuildingsQueue["b1"] = new CityBuildingData (J ("{'bid':1,'bkk':'a','l':3,'ckk':'b1','t':50}"), DateTime.Now);
		Assert.Equal (3, DataHelper.GetBuildingQueueData ("b1", 0).Level);
		Assert.True (DataHelper.IsBuildingInQueue ("a", 0));
	}

	[Fact]
	public void SuitableItemIsTheSmallestThatCoversTheNeedElseTheLargest ()
	{
		var items = new List<Item> ();
		foreach (int value in new[] { 60, 300, 3600 })
		{
			items.Add (new Item (J ("{'itemId':" + value + ",'itemType':30,'value':" + value + ",'items':[],'materialQualities':[]}")));
		}
		// 200 is more than 60, and 300 is the smallest value that covers it.
		Assert.Equal (300, DataHelper.FindSuitableItem (items, 200).Value);
		// No item covers 99999, so the largest, 3600, is chosen.
		Assert.Equal (3600, DataHelper.FindSuitableItem (items, 99999).Value);
		Assert.Null (DataHelper.FindSuitableItem (new List<Item> (), 10));
	}

	[Fact]
	public void EffectValuesShowTheEffectsSignAndTheValuesColour ()
	{
		// For research time, a positive bonus is shown with a minus sign in the first colour, and
		// a negative bonus with a plus sign in the second.
		var researchTime = Effect.Create (J ("{'_id':10,'type':0,'bonusType':" + (int)EffectBonusType.ResearchTime + "}"));
		// 5 off the research time
		Assert.Equal ("[00ff00]-5%[-]", DataHelper.FormatEffectBonusValue (researchTime, 5, true, "[00ff00]", "[ff0000]"));
		Assert.Equal ("[ff0000]+5%[-]", DataHelper.FormatEffectBonusValue (researchTime, -5, true, "[00ff00]", "[ff0000]"));
	}
}
