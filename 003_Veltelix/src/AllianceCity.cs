/*
 * Holds the client-side state of an alliance city: the server record plus keyed collections of
 * buildings, queues, researches, resources, items, conversions and recipes. ParceData stores a
 * record and merges it in through Update, which upserts resources, alliance resources and items by
 * id and recomputes the age from server time. ClearData empties everything so the object can be
 * reused. LoadCityMap separately fetches every map-part texture listed in the client settings and
 * runs its callback once all slots are filled.
 */
using System.Collections.Generic;
using Data;
using DictionaryInfo;
using Braredex.Vikings.Server.API.Dictionary;
using UnityEngine;

public class AllianceCity
{
	public AllianceCityData Data { get; private set; }

	/// <summary>
	/// Reports NotBuild whenever no record has been parsed, so callers need not check Data for null
	/// first.
	/// </summary>
	public AllianceCityStatus Status { get { return Data != null ? Data.Status : AllianceCityStatus.NotBuild; } }
	public int KingdomId { get { return Data.KingdomId; } }
	public double Age { get; set; }
	public int ResourceHistoryCount { get; set; }

	private BuildingData _center;
	/// <summary>
	/// Looked up once and then cached; a null lookup is retried on the next access.
	/// </summary>
	public BuildingData Center
	{
		get
		{
			if (_center == null)
			{
				_center = DataHelper.GetBuildingByType(AllianceBuildingType.Center);
			}
			return _center;
		}
	}

	public static string DefaultCityName
	{
		get { return Language.ClanCity.ClanCitadel; }
	}

	/// <summary>
	/// Falls back to the default name when the city is not built or its stored name is null or
	/// empty.
	/// </summary>
	public string CityNameOrDefault
	{
		get { return Status != AllianceCityStatus.NotBuild && !string.IsNullOrEmpty(Data.Name) ? Data.Name : DefaultCityName; }
	}

	public readonly Dictionary<string, AllianceCityBuildingData> Buildings = new Dictionary<string, AllianceCityBuildingData>(20);
	public readonly Dictionary<string, AllianceCityBuildingData> ConstructionsQueue = new Dictionary<string, AllianceCityBuildingData>(1);
	public readonly Dictionary<AllianceResearchType, int> Researches = new Dictionary<AllianceResearchType, int>(20, EnumComparer.AllianceResearchType);
	public readonly Dictionary<string, AllianceResearchData> ExplorationsQueue = new Dictionary<string, AllianceResearchData>(1);
	public readonly Dictionary<ResourceType, CityResourceData> Resources = new Dictionary<ResourceType, CityResourceData>(EnumComparer.ResourceType);
	public readonly Dictionary<int, ItemData> Items = new Dictionary<int, ItemData>();
	public readonly Dictionary<AllianceResourceType, CityResourceData> AllianceResources = new Dictionary<AllianceResourceType, CityResourceData>(EnumComparer.AllianceResourceType);
	public readonly Dictionary<AllianceResourceType, AllianceCityConversionData> Conversions = new Dictionary<AllianceResourceType, AllianceCityConversionData>(EnumComparer.AllianceResourceType);
	public readonly HashSet<int> Recipes = new HashSet<int>();
	public readonly Dictionary<int, AllianceCityRecipeResearchData> RecipeResearches = new Dictionary<int, AllianceCityRecipeResearchData>();
	public Dictionary<int, Texture2D> MapParts = new Dictionary<int, Texture2D>();

	public bool Destroyed = false;
	public void ParceData(AllianceCityData data)
	{
		Data = data;
		Update(data);
	}

	/// <summary>
	/// Merges rather than replaces: matching keys are overwritten, but keys absent from the new
	/// data stay until ClearData runs. Sections with zero entries are skipped.
	/// </summary>
	public void Update(AllianceCityData data)
	{
		if (data.Resources.Count > 0)
		{
			foreach (var resData in data.Resources.List)
			{
				Resources[resData.Id] = resData;
			}
		}

		if (data.AllianceResources.Count > 0)
		{
			foreach (var resData in data.AllianceResources.List)
			{
				AllianceResources[resData.AllianceResourceId] = resData;
			}
		}

		if (data.Items.Count > 0)
		{
			foreach (var itemData in data.Items.List)
			{
				Items[itemData.Id] = itemData;
			}
		}

		// Elapsed server time since creation; for example, server time 5000 and creation time 3200
		// give an age of 1800.
		Age = CoreBase.Game.ServerTime - data.CreationTime;
		Destroyed = false;
	}

	public void ClearData()
	{
		Data = null;
		Buildings.Clear();
		ConstructionsQueue.Clear();
		Researches.Clear();
		ExplorationsQueue.Clear();
		Resources.Clear();
		AllianceResources.Clear();
		Items.Clear();
		Conversions.Clear();
		Recipes.Clear();
		RecipeResearches.Clear();
		Age = 0;
	}

	#region LoadMapParts
		/// <summary>
		/// Stores the texture in its slot, then checks that every slot from zero up to the
		/// configured part count holds a non-null texture. The callback runs only when that holds,
		/// so it waits for the slowest part.
		/// </summary>
		private void SpriteLoaded(int index, Texture2D texture, System.Action callback)
		{
			MapParts[index] = texture;

			bool isLoaded = true;
			int mapPartsCount = CoreBase.Game.Dictionary.ClientSettings.AllianceCityMapParts.Count;
			for (int i = 0; i < mapPartsCount; i++)
			{
				isLoaded = isLoaded && MapParts.ContainsKey(i) && MapParts[i] != null;
			}
			if (isLoaded)
			{
				callback();
			}
		}

		public void LoadCityMap(System.Action callback)
		{
			// Clearing first keeps textures from an earlier load from counting toward this one.
			MapParts.Clear();

			var parts = CoreBase.Game.Dictionary.ClientSettings.AllianceCityMapParts;
			int mapPartsCount = parts.Count;
			for (int index = 0; index < mapPartsCount; index++)
			{
				// This per-iteration copy lets each load callback report its own slot rather than
				// the loop's final index.
				int partId = index;
				var assetPath = parts[partId];
				Bundles.Textures.Load(new LoadWaiter<Texture2D>
				{
					Preload = false,
					sender = this,
					Callback = delegate(Texture2D texture)
					{
						SpriteLoaded(partId, texture, callback);
						Bundles.Textures.UnloadAsset(assetPath);
					}
				}, assetPath);
			}
		}
		#endregion
}
