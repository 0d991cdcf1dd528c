/*
 * Checks that the client's data models read server JSON as the game expects: city skins, alliance
 * short requests, favorites, alliance walls, resource history and the parsed dictionary. The Json,
 * Event and ParseDictionary helpers let each test write its JSON with single quotes, then hand the
 * result to the model's constructor or parser.
 */
using System;
using System.Collections.Generic;
using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Counselor;
using Braredex.Vikings.Server.API.Dictionary;
using Data;
using Xunit;

public class DataModelTests
{
	/// <summary>
	/// Every single quote becomes a double quote, so JSON can be written inline without escapes; a
	/// test string therefore cannot hold a literal apostrophe.
	/// </summary>
	static SimpleJson.JSONNode Json (string json)
	{
		return SimpleJson.JSON.Parse (json.Replace ('\'', '"'));
	}

	/// <summary>
	/// Event data models take the socket event wrapper, so the parsed node is set as its Data.
	/// </summary>
	static Server.SocketEventData Event (string json)
	{
		return new Server.SocketEventData { Data = Json (json) };
	}

	[Fact]
	public void CitySkinPlacesPlotsAndOpensThemByCastleLevel ()
	{
		// CitySkin takes the raw JSON text rather than a parsed node; plot 1 names no layer and
		// plot 2 names layer 5.
		var skin = new CitySkin (7, "{'width': 2048, 'height': 1024, 'materials': [{'x': 0, 'y': 0}, {'x': 1024, 'y': 0}]," +
			" 'grid': [{'pid': 1, 'x': 100, 'y': 200}, {'pid': 2, 'x': 300, 'y': 400, 'layer': 5}]}".Replace ('\'', '"'));

		// only plots that name a layer have one
		Assert.False (skin.Layers.ContainsKey (1));
		Assert.True (skin.Layers.ContainsKey (2));

		// No level's config is loaded until LoadLevel gives it one.
		Assert.False (skin.IsLevelLoaded (2));
		skin.LoadLevel (2, "{'placements': [1, 3], 'grid': [{'pid': 3, 'x': 500, 'y': 600}]}".Replace ('\'', '"'));
		Assert.True (skin.IsLevelLoaded (2));
		// a level's config adds its own plots to the grid
		Assert.True (skin.Grid.ContainsKey (1) && skin.Grid.ContainsKey (3));
		// Loading is tracked per level, so loading level 2 leaves level 3 unloaded.
		Assert.False (skin.IsLevelLoaded (3));
	}

	[Fact]
	public void ShortRequestsGroupTheAlliancesByKind ()
	{
		// Both entries with tid 1 merge into one kind in arrival order, giving 5, 6, 7; tid 2
		// still gets a key even though its ids are empty.
		var requests = new AllianceShortRequestEventData (Event ("{'rqs': [{'tid': 1, 'ids': [5, 6]}, {'tid': 1, 'ids': [7]}, {'tid': 2, 'ids': []}]}"));

		Assert.Equal (new List<int> { 5, 6, 7 }, requests.Dictionary[(MessageType) 1].Alliances);
		Assert.Empty (requests.Dictionary[(MessageType) 2].Alliances);
		// With no 'rqs' key the dictionary is empty rather than the constructor failing.
		Assert.Empty (new AllianceShortRequestEventData (Event ("{}")).Dictionary);
	}

	[Fact]
	public void FavoritesToggleInTheJsonTheSettingsSave ()
	{
		var array = new SimpleJson.JSONArray ();
		// The model writes into the array it is given, which is what lets the test inspect the
		// array afterwards.
		var favorites = new FavoritesData (array);
		var changes = new List<UpdateTypes> ();
		favorites.Changed += (type, id) => changes.Add (type);

		// Toggle returns true when it adds the id.
		Assert.True (favorites.Toggle (5));
		favorites.Toggle (8);
		Assert.True (favorites.Contains (5));
		// Enumeration keeps insertion order.
		Assert.Equal (new[] { 5, 8 }, favorites);
		favorites.Toggle (5);
		Assert.False (favorites.Contains (5));
		// the settings node itself holds the list
		Assert.Equal (1, array.Count);
		Assert.Equal (8, array[0].AsInt);
		// One event is raised per toggle: 5 added, 8 added, 5 removed.
		Assert.Equal (new[] { UpdateTypes.Add, UpdateTypes.Add, UpdateTypes.Remove }, changes);
	}

	[Fact]
	public void WallsAreTheSameOnlyWithTheSamePieces ()
	{
		// The 'rm' object is parsed into RemovedWall; alliance 4's wall holds two pieces in
		// kingdom 2.
		var walls = new AllianceCityWallLocationsData (Json ("{'wls': [{'aid': 4, 'kid': 2, 'w': [{'x': 1, 'y': 1, 'f': 3}, {'x': 2, 'y': 1, 'f': 2}]}]," +
			" 'rm': {'aid': 9, 'w': []}}"));
		var wall = walls.Walls[4];

		// A piece is keyed by its x and y with the wall's kid as the third coordinate; its f value
		// of 3 reads as LeftTop.
		Assert.Equal (WallFlags.LeftTop, wall.GetWalls ()[new Point (1, 1, 2)]);
		Assert.Equal (9, walls.RemovedWall.AllianceId);
		// Equality ignores the order of the pieces.
		Assert.True (wall.Equals (new AllianceCityWallInfo (Json ("{'aid': 4, 'kid': 2, 'w': [{'x': 2, 'y': 1, 'f': 2}, {'x': 1, 'y': 1, 'f': 3}]}"))));
		// Changing the flag of one piece, here 2 to 6, makes the walls unequal.
		Assert.False (wall.Equals (new AllianceCityWallInfo (Json ("{'aid': 4, 'kid': 2, 'w': [{'x': 1, 'y': 1, 'f': 3}, {'x': 2, 'y': 1, 'f': 6}]}"))));
		// Same pieces under a different alliance id are not equal.
		Assert.False (wall.Equals (new AllianceCityWallInfo (Json ("{'aid': 5, 'kid': 2, 'w': [{'x': 1, 'y': 1, 'f': 3}, {'x': 2, 'y': 1, 'f': 2}]}"))));
	}

	[Fact]
	public void StoreHistoryEntriesAreKnownByTheirKey ()
	{
		var history = new ResourceHistoryEventData (Event ("{'hst': [{'hkk': 'a', 'v': 1}, {'hkk': 'b'}]}"));
		// The HashSet's Contains relies on ResourceHistoryData's equality, which the next asserts
		// show follows 'hkk' alone.
		var shown = new HashSet<ResourceHistoryData> (history.List);

		// the same entry again in the next page is not a new one
		Assert.Contains (new ResourceHistoryData (Json ("{'hkk': 'a', 'v': 2}")), shown);
		Assert.DoesNotContain (new ResourceHistoryData (Json ("{'hkk': 'c'}")), shown);
		// A count event carries no entry list, so List stays null.
		Assert.Null (new ResourceHistoryCountEventData (Event ("{'c': 4}")).List);
	}

	/// <summary>
	/// Parse takes the byte array by ref, so it needs a local variable rather than an expression.
	/// </summary>
	static DictionaryInfo.Dictionary ParseDictionary (string json)
	{
		var bytes = System.Text.Encoding.UTF8.GetBytes (json.Replace ('\'', '"'));
		var dictionary = new DictionaryInfo.Dictionary ();
		dictionary.Parse (ref bytes);
		return dictionary;
	}

	[Fact]
	public void DictionaryParseFillsBuildingsPlotsAndCounselors ()
	{
		var dictionary = ParseDictionary ("{'version': 3," +
			" 'buildings': [{'id': 1, 'name': 'Castle', 'placementType': 1, 'maxLevel': 2, 'singleton': true, 'fractionStoreIcons': [{'fractionId': 1, 'icon': 'castle'}], 'levels': [" +
			"  {'id': 1, 'levelSkins': [], 'bonuses': [{'bonusType': 1, 'value': 10}]}," +
			"  {'id': 2, 'levelSkins': [], 'bonuses': [{'bonusType': 1, 'value': 25}, {'bonusType': 2, 'value': 5}]," +
			"   'obtainsContainer': {'obtains': [{'obtainType': 19, 'time': 60, 'prices': [{'type': 2, 'value': 100}, {'type': 6, 'value': 1}]," +
			"    'requirements': [{'type': 1, 'buildingType': 2, 'level': 1}, {'type': 0}]}]}}]}]," +
			" 'buildingPlacements': [{'id': 7, 'buildingId': 1, 'placementType': 1}, {'id': 8, 'placementType': 2, 'enabled': false}]," +
			" 'citySkins': [{'id': 4, 'categoryIcon': 'skin', 'boosts': [{'boostType': 9, 'value': 1.5}]}]," +
			" 'common': {'city': [{'id': 1}]}," +
			" 'counselors': [{'_id': 5, 'startQuality': 1, 'maxSpellPower': 40, 'levels': [{'id': 1, 'xp': 0, 'levelSkins': []}], 'qualities': [" +
			"  {'quality': 1, 'nextQuality': 2, 'maxLevel': 10, 'passiveSkills': [{'effectId': 30, 'value': 2}]}," +
			"  {'quality': 2, 'maxLevel': 20, 'passiveSkills': [{'effectId': 30, 'value': 4}]}]}]," +
			" 'commons': [], 'heroLevels': [], 'jewelryAmounts': [], 'boostCategories': [], 'boostTypes': [], 'vipStatuses': [], 'dignities': []}");

		var castle = dictionary.Buildings[1];
		// a city building's id is its type
		Assert.Equal (DictionaryInfo.BuildingType.Castle, castle.Type);
		// Level 1 lists only bonus type 1, so type 2 is absent from it.
		Assert.False (castle.Levels[1].Bonuses.ContainsKey ((DictionaryInfo.BuildingBonusType) 2));
		// Level 2 has one obtain, type 19, and it is reached here through Virtual.
		var upgrade = castle.Levels[2].Obtains.Virtual;
		// prices and requirements of a kind the client has no class for are left out
		Assert.IsType<DictionaryInfo.MoneyPrice> (Assert.Single (upgrade.Prices));
		Assert.IsType<DictionaryInfo.BuildingRequirement> (Assert.Single (upgrade.Requirements));

		// Entries under common.city are keyed by their id.
		Assert.True (dictionary.City.ContainsKey (1));

		var counselor = dictionary.Counselors[5];
		// MaxQuality is the highest listed quality, 2.
		Assert.Equal ((CounselorQuality) 2, counselor.MaxQuality);
		Assert.Equal ((CounselorQuality) 2, counselor.QualityUpgrades[(CounselorQuality) 1].NextQuality);
		// the last quality leads nowhere
		Assert.Equal ((CounselorQuality) 2, counselor.QualityUpgrades[(CounselorQuality) 2].NextQuality);
	}

	[Fact]
	public void PlotTakesOnlyTheBuildingsItFits ()
	{
		// Buildings 1, 3 and 9 have placement types 1, 2 and 0. Plot 1 is tied to building 1, plot
		// 2 takes type 2, and plot 3 is type 2 but disabled.
		var dictionary = ParseDictionary ("{'buildings': [" +
			" {'id': 1, 'placementType': 1, 'levels': []}, {'id': 3, 'placementType': 2, 'levels': []}, {'id': 9, 'placementType': 0, 'levels': []}]," +
			" 'buildingPlacements': [{'id': 1, 'buildingId': 1, 'placementType': 1}, {'id': 2, 'placementType': 2}, {'id': 3, 'placementType': 2, 'enabled': false}]}");
		var fixedPlot = dictionary.BuildingsPlacement[1];
		var resourcePlot = dictionary.BuildingsPlacement[2];

		Assert.True (fixedPlot.CanBuild (dictionary.Buildings[1]));
		// a plot tied to one building takes no other
		Assert.False (fixedPlot.CanBuild (dictionary.Buildings[9]));
		Assert.True (resourcePlot.CanBuild (dictionary.Buildings[3]));
		Assert.False (resourcePlot.CanBuild (dictionary.Buildings[1]));
		// a building without a placement type goes on any free plot
		Assert.True (resourcePlot.CanBuild (dictionary.Buildings[9]));
		// A disabled plot refuses even a building whose placement type matches.
		Assert.False (dictionary.BuildingsPlacement[3].CanBuild (dictionary.Buildings[3]));
	}
}
