using System;
using System.Collections.Generic;
using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;
using Data;
using Xunit;

public class DataModelTests
{
	static SimpleJson.JSONNode Json (string json)
	{
		return SimpleJson.JSON.Parse (json.Replace ('\'', '"'));
	}

	static Server.SocketEventData Event (string json)
	{
		return new Server.SocketEventData { Data = Json (json) };
	}

	[Fact]
	public void CitySkinPlacesPlotsAndOpensThemByCastleLevel ()
	{
		var skin = new CitySkin (7, "{'width': 2048, 'height': 1024, 'materials': [{'x': 0, 'y': 0}, {'x': 1024, 'y': 0}]," +
			" 'grid': [{'pid': 1, 'x': 100, 'y': 200}, {'pid': 2, 'x': 300, 'y': 400, 'layer': 5}]}".Replace ('\'', '"'));

		Assert.Equal (2048, skin.Width);
		Assert.Equal (2, skin.Materials.Count);
		Assert.Equal (300, skin.Grid[2].X);
		Assert.Equal (400, skin.Grid[2].Y);
		// only plots that name a layer have one
		Assert.False (skin.Layers.ContainsKey (1));
		Assert.Equal (5, skin.Layers[2]);

		Assert.False (skin.IsLevelLoaded (2));
		skin.LoadLevel (2, "{'placements': [1, 3], 'grid': [{'pid': 3, 'x': 500, 'y': 600}]}".Replace ('\'', '"'));
		Assert.True (skin.IsLevelLoaded (2));
		Assert.Equal (new[] { 1, 3 }, skin.LevelPlacements[2]);
		// a level's config adds its own plots to the grid
		Assert.Equal (500, skin.Grid[3].X);
		Assert.False (skin.IsLevelLoaded (3));
	}

	[Fact]
	public void AllianceCityReadsItsPlaceStoresAndQueue ()
	{
		var city = new AllianceCityData (Json ("{'st': 2, 'n': 'Keep', 'x': 10, 'y': 20, 'kid': 3, 'ckk': 'q1', 't': 60, 's': 120," +
			" 'rss': [{'rid': 1, 'v': 500}], 'ars': [{'rid': 2, 'v': 7}], 'itm': [{'iid': 4, 'c': 2}]}"), DateTime.Now);

		Assert.Equal ((AllianceCityStatus) 2, city.Status);
		Assert.Equal ("Keep", city.Name);
		Assert.Equal (new Point (10, 20, 3), city.Point);
		Assert.Equal ("q1", city.TimerKey);
		Assert.InRange (city.RemainingTime, 55, 60);
		Assert.Equal ((ResourceType) 1, Assert.Single (city.Resources.List).Id);
		Assert.Equal ((AllianceResourceType) 2, Assert.Single (city.AllianceResources.List).AllianceResourceId);
		Assert.Equal (1, city.Items.Count);

		// a move sends only the new place, which replaces the old one
		city.Update (new AllianceCityData (Json ("{'x': 11}"), DateTime.Now));
		Assert.Equal (new Point (11, 20, 3), city.Point);
	}

	[Fact]
	public void ShortRequestsGroupTheAlliancesByKind ()
	{
		var requests = new AllianceShortRequestEventData (Event ("{'rqs': [{'tid': 1, 'ids': [5, 6]}, {'tid': 1, 'ids': [7]}, {'tid': 2, 'ids': []}]}"));

		Assert.Equal (new List<int> { 5, 6, 7 }, requests.Dictionary[(MessageType) 1].Alliances);
		Assert.Empty (requests.Dictionary[(MessageType) 2].Alliances);
		Assert.Empty (new AllianceShortRequestEventData (Event ("{}")).Dictionary);
	}

	[Fact]
	public void FavoritesToggleInTheJsonTheSettingsSave ()
	{
		var array = new SimpleJson.JSONArray ();
		var favorites = new FavoritesData (array);
		var changes = new List<UpdateTypes> ();
		favorites.Changed += (type, id) => changes.Add (type);

		Assert.True (favorites.Toggle (5));
		favorites.Toggle (8);
		Assert.True (favorites.Contains (5));
		Assert.Equal (new[] { 5, 8 }, favorites);
		favorites.Toggle (5);
		Assert.False (favorites.Contains (5));
		// the settings node itself holds the list
		Assert.Equal (1, array.Count);
		Assert.Equal (8, array[0].AsInt);
		Assert.Equal (new[] { UpdateTypes.Add, UpdateTypes.Add, UpdateTypes.Remove }, changes);
	}

	[Fact]
	public void ClientSettingsGiveIconsAndBaseCapacities ()
	{
		var settings = new DictionaryInfo.ClientSettings ();
		settings.Parse (Json ("{'clientSettings': {'MoneyIcon': 'gold', 'AllianceCityMapParts': ['a', 'b']," +
			" 'ResourceIcons': {'3': 'metal'}, 'ResourceBaseCapacity': {'3': 5000}}}"));

		Assert.Equal ("gold", settings.MoneyIconPath);
		Assert.Null (settings.XpIconPath);
		Assert.Equal (new List<string> { "a", "b" }, settings.AllianceCityMapParts);
		Assert.Equal ("metal", settings.GetResourceIconPath ((ResourceType) 3));
		Assert.Null (settings.GetResourceIconPath ((ResourceType) 4));
		Assert.Equal (5000, settings.GetResourceBaseCapacity ((ResourceType) 3));
		Assert.Equal (0, settings.GetResourceBaseCapacity ((ResourceType) 4));
	}

	[Fact]
	public void WallsAreTheSameOnlyWithTheSamePieces ()
	{
		var walls = new AllianceCityWallLocationsData (Json ("{'wls': [{'aid': 4, 'kid': 2, 'w': [{'x': 1, 'y': 1, 'f': 3}, {'x': 2, 'y': 1, 'f': 2}]}]," +
			" 'rm': {'aid': 9, 'w': []}}"));
		var wall = walls.Walls[4];

		Assert.Equal (WallFlags.LeftTop, wall.GetWalls ()[new Point (1, 1, 2)]);
		Assert.Equal (9, walls.RemovedWall.AllianceId);
		Assert.True (wall.Equals (new AllianceCityWallInfo (Json ("{'aid': 4, 'kid': 2, 'w': [{'x': 2, 'y': 1, 'f': 2}, {'x': 1, 'y': 1, 'f': 3}]}"))));
		Assert.False (wall.Equals (new AllianceCityWallInfo (Json ("{'aid': 4, 'kid': 2, 'w': [{'x': 1, 'y': 1, 'f': 3}, {'x': 2, 'y': 1, 'f': 6}]}"))));
		Assert.False (wall.Equals (new AllianceCityWallInfo (Json ("{'aid': 5, 'kid': 2, 'w': [{'x': 1, 'y': 1, 'f': 3}, {'x': 2, 'y': 1, 'f': 2}]}"))));
	}

	[Fact]
	public void StoreHistoryEntriesAreKnownByTheirKey ()
	{
		var history = new ResourceHistoryEventData (Event ("{'hst': [{'hkk': 'a', 'v': 1}, {'hkk': 'b'}]}"));
		var shown = new HashSet<ResourceHistoryData> (history.List);

		// the same entry again in the next page is not a new one
		Assert.Contains (new ResourceHistoryData (Json ("{'hkk': 'a', 'v': 2}")), shown);
		Assert.DoesNotContain (new ResourceHistoryData (Json ("{'hkk': 'c'}")), shown);
		Assert.Null (new ResourceHistoryCountEventData (Event ("{'c': 4}")).List);
	}
}
