/*
 * Keeps per-panel state in a string-keyed bag, with typed properties that each read and write one
 * fixed key through Set and Get. Get returns the type's default for a missing key, a stored null
 * or a value of another type, and logs only the last case. The first WorldLocation assignment
 * records that location's point and subscribes to the kingdom manager's location and sector
 * events. Those handlers reload the location from the user's WorldLocations and raise
 * WorldLocationChanged; Clean removes the listeners and the subscription.
 */
using System;
using System.Collections.Generic;
using Data;
using Braredex.Vikings.Server.API.Dictionary;

public class PanelData
{
	public PanelData ()
	{
	}

	public void Set (string key, object value)
	{
		// Overwrites any value already stored under the key.
		_dynamics[key] = value;
	}

	public T Get<T> (string key)
	{
		if (!Contain (key))
		{
			return default (T);
		}

		var obj = _dynamics [key];
		if(obj is T)
		{
			return (T)obj;
		}
		// A stored null fails the is-check and comes back as default with no log; a value of
		// another type, such as a string stored under "cityId" and read through CityId, is logged
		// and gives 0.
		if(obj != null)
		{
			CoreBase.LogError("can't cast PanelData[{0}]({1}:{2}) to {3}", key, obj, obj.GetType().Name, typeof(T).Name);
		}
		return default (T);
	}

	public bool Contain (string key)
	{
		return _dynamics.ContainsKey (key);
	}

	public void Remove (string key)
	{
		if (_dynamics.ContainsKey (key)) 
		{
			_dynamics.Remove (key);
		}
	}

	public User User
	{
		// Read from the game on every access; never stored in the bag.
		get { return CoreBase.Game.User; }
	}

	public int CityId
	{
		// Gives 0 while no city id has been set.
		get { return Get<int>("cityId"); }
		set { Set("cityId", value); }
	}

	public CityData City
	{
		get { return CoreBase.Game.User.GetCity(CityId); }
	}

	public string QueueKey
	{
		get { return Get<string>("queueKey"); }
		set { Set("queueKey", value); }
	}

	public int PlacementId
	{
		get { return Get<int>("placementId"); }
		set { Set("placementId", value); }
	}

	public ResearchType ResearchType
	{
		get { return Get<ResearchType>("researchType"); }
		set { Set("researchType", value); }
	}

	public AllianceResearchType AllianceResearchType
	{
		get { return Get<AllianceResearchType>("allianceResearchType"); }
		set { Set("allianceResearchType", value); }
	}

	public int SkillId
	{
		get { return Get<int>("skillId"); }
		set { Set("skillId", value); }
	}

	public ArmorData ArmorData
	{
		get { return Get<ArmorData>("armorData"); }
		set { Set("armorData", value); }
	}

	public HumanDataProvider HumanProvider
	{
		get { return Get<HumanDataProvider>("humanProvider"); }
		set { Set("humanProvider", value); }
	}

	public event Parameter2Handler<WorldLocationData, WorldLocationData> WorldLocationChanged;

	public WorldLocationData WorldLocation
	{
		get { return Get<WorldLocationData>("worldLocation"); }
		set
		{ 
			// Read before Set so that the event receives both the old and the new value.
			var prev = WorldLocation;
			Set("worldLocation", value);
			// Only the first assignment, made while no point is recorded, fixes the tracked point
			// and subscribes. It reads value.Point, so that value must be non-null. Later
			// assignments keep the first point, and a point set directly beforehand skips the
			// subscription.
			if(prev == null && WorldLocationPoint == null)
			{
				WorldLocationPoint = value.Point;
				SubscribeWorldLocation();
			}
			if(WorldLocationChanged != null)
			{
				WorldLocationChanged(prev, value);
			}
		}
	}

	public Point WorldLocationPoint
	{
		get;
		set;
	}

	public int QuestKey
	{
		get { return Get<int>("questKey"); }
		set { Set("questKey", value); }
	}

	public bool IsClose
	{
		get;
		set;
	}

	public bool? Topmost
	{
		get;
		set;
	}

	public bool DialogSuccessResult
	{
		get;
		set;
	}

	public bool IsAllianceCityPanel
	{
		get;
		set;
	}

	public void Clean()
	{
		WorldLocationChanged = null;
		UnsubscribeWorldLocation();
	}

	~PanelData()
	{
		Clean();
	}

	private void SubscribeWorldLocation()
	{
		// The flag stops the handlers from being added twice and stops Unsubscribe from removing
		// handlers that were never added.
		if(_worldLocationDataSubscribed)
		{
			return;
		}
		_worldLocationDataSubscribed = true;
		CoreBase.Game.KingdomManager.LocationReceived += LocationReceivedHandler;
		CoreBase.Game.KingdomManager.SectorReceived += SectorReceivedHandler;
	}

	private void UnsubscribeWorldLocation()
	{
		if(!_worldLocationDataSubscribed)
		{
			return;
		}
		_worldLocationDataSubscribed = false;
		CoreBase.Game.KingdomManager.LocationReceived -= LocationReceivedHandler;
		CoreBase.Game.KingdomManager.SectorReceived -= SectorReceivedHandler;
	}

	private void LocationReceivedHandler(LocationData v)
	{
		// Only a location at the tracked point triggers a reload.
		if(v.Point != WorldLocationPoint)
		{
			return;
		}
		UpdateWorldLocation();
	}

	private void SectorReceivedHandler(WorldSectorData data, HashSet<Point> emptyPoints)
	{
		// A tracked point listed among the sector's empty points is reloaded as well.
		if(WorldLocationPoint != null && emptyPoints.Contains(WorldLocationPoint))
		{
			UpdateWorldLocation();
			return;
		}
		// Otherwise each sector location at the tracked point triggers a reload.
		for (var i = 0; i < data.Locations.Count; i++) 
		{
			if(data.Locations[i].Point != WorldLocationPoint)
			{
				continue;
			}
			UpdateWorldLocation();
		}
	}

	private void UpdateWorldLocation()
	{
		// Goes through the WorldLocation setter, so WorldLocationChanged fires on each refresh; a
		// point absent from the user's WorldLocations gives null.
		WorldLocation = CoreBase.Game.User.WorldLocations.ContainsKey(WorldLocationPoint) ? CoreBase.Game.User.WorldLocations[WorldLocationPoint] : null;
	}

	private bool _worldLocationDataSubscribed;
	private readonly Dictionary<string, object> _dynamics = new Dictionary<string, object> ();
}
