using Xunit;

public class DataModelTests
{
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
}
