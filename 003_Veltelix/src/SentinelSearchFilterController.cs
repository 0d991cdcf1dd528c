using System;
using System.Collections.Generic;
using Braredex.Vikings.Server.API.Dictionary;

/// <summary>
/// The watchtower's search filter: the kind of location and the range of levels searched. The
/// filter block's buttons step to the next kind or level range; every change raises
/// OnFilterChanged.
/// </summary>
public class SentinelSearchFilterController
{
	/// <summary>Levels are searched in ranges of this many.</summary>
	public const int LevelsInRange = 5;
	public const int MaxLevel = 30;

	private readonly SentinelSearchFilterBlock _block;
	private readonly List<LocationTypesModel> _locations = new List<LocationTypesModel>();
	private readonly List<LocationLevelsModel> _levels = new List<LocationLevelsModel>();
	private int _locationIndex;
	private int _levelIndex;

	public event EmptyHandler OnFilterChanged;

	public SentinelSearchFilterController(SentinelSearchFilterBlock block)
	{
		_block = block;
		foreach (LocationType type in Enum.GetValues(typeof(LocationType)))
		{
			if (DataHelper.IsResourceLocation(type) && !_locations.Exists(l => l.Locations[0] == type))
			{
				_locations.Add(new LocationTypesModel((string)Language.Locations.Name[(int)type], new List<LocationType> { type }, _locations.Count));
			}
		}
		var group = new LocationsLevelsGroupsModel(_levels, string.Empty, 0);
		for (int min = 1; min <= MaxLevel; min += LevelsInRange)
		{
			int max = Math.Min(MaxLevel, min + LevelsInRange - 1);
			_levels.Add(new LocationLevelsModel(min, max, min + "-" + max, group, _levels.Count));
		}
		_block.LocationClickEvent += NextLocation;
		_block.LevelClickEvent += NextLevels;
		Show();
	}

	public LocationTypesModel ActiveLocations
	{
		get { return _locations[_locationIndex]; }
	}

	public LocationLevelsModel ActiveLevels
	{
		get { return _levels[_levelIndex]; }
	}

	/// <summary>
	/// Chooses the kind of location that holds the type (with the given kind of monster location).
	/// </summary>
	public void SelectFilterByLocationType(LocationType locationType, LocationKind locationKind)
	{
		int index = _locations.FindIndex(l => l.Locations.Contains(locationType));
		if (index < 0)
		{
			_locations.Add(new LocationTypesModel((string)Language.Locations.Name[(int)locationType], new List<LocationType> { locationType }, locationKind, _locations.Count));
			index = _locations.Count - 1;
		}
		_locationIndex = index;
		Show();
		FireChanged();
	}

	public void Clean()
	{
		_block.LocationClickEvent -= NextLocation;
		_block.LevelClickEvent -= NextLevels;
	}

	private void NextLocation()
	{
		_locationIndex = (_locationIndex + 1) % _locations.Count;
		Show();
		FireChanged();
	}

	private void NextLevels()
	{
		_levelIndex = (_levelIndex + 1) % _levels.Count;
		Show();
		FireChanged();
	}

	private void Show()
	{
		if (_locations.Count > 0)
		{
			_block.SelectLocation(ActiveLocations);
		}
		_block.SelectLevel(ActiveLevels);
	}

	private void FireChanged()
	{
		if (OnFilterChanged != null)
		{
			OnFilterChanged();
		}
	}
}
