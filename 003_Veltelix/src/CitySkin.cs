using System.Collections.Generic;
using SimpleJson;

/// <summary>
/// The map of a player's city, read from the city map config: its size ("width", "height"), the
/// positions of its background parts ("materials": x, y), and where each building plot lies
/// ("grid": "pid", x, y and an optional drawing "layer"). Which plots a castle level opens comes
/// from that level's own config ("placements"), loaded once per level.
/// </summary>
public class CitySkin
{
	public readonly Dictionary<int, Point> Grid = new Dictionary<int, Point>();
	public readonly Dictionary<int, int> Layers = new Dictionary<int, int>();
	public readonly List<Point> Materials = new List<Point>();
	public readonly Dictionary<int, List<int>> LevelPlacements = new Dictionary<int, List<int>>();

	public CitySkin(int cityId, string config)
	{
		CityId = cityId;

		JSONNode json = JSON.Parse(config);
		Width = json["width"].AsInt;
		Height = json["height"].AsInt;

		var materials = json["materials"].AsArray;
		if (materials != null) {
			foreach (JSONNode material in materials) {
				Materials.Add(new Point(material["x"].AsInt, material["y"].AsInt));
			}
		}

		ReadGrid(json);
	}

	public int CityId { get; private set; }

	public int Width { get; private set; }

	public int Height { get; private set; }

	public bool IsLevelLoaded(int level)
	{
		return LevelPlacements.ContainsKey(level);
	}

	/// <summary>
	/// Reads a castle level's config: the plots it opens, and any plots it adds to the grid.
	/// </summary>
	public void LoadLevel(int level, string config)
	{
		JSONNode json = JSON.Parse(config);
		var placements = new List<int>();
		var array = json["placements"].AsArray;
		if (array != null) {
			foreach (JSONNode placement in array) {
				placements.Add(placement.AsInt);
			}
		}

		ReadGrid(json);
		LevelPlacements[level] = placements;
	}

	private void ReadGrid(JSONNode json)
	{
		var grid = json["grid"].AsArray;
		if (grid == null) {
			return;
		}

		foreach (JSONNode cell in grid) {
			int placementId = cell["pid"].AsInt;
			Grid[placementId] = new Point(cell["x"].AsInt, cell["y"].AsInt);
			if (cell.ContainsKey("layer")) {
				Layers[placementId] = cell["layer"].AsInt;
			}
		}
	}
}
