/*
 * Reads item and socketable stone definitions from dictionary JSON. Item copies scalar fields and
 * chest contents and keeps the raw node for GetData. Stone, the base of Jewel and Rune, groups
 * boosts, levels and effect values by material class. The subclasses add display names fetched
 * lazily from language tables, and Rune also takes its fragment price from the Simple level's
 * virtual obtains. StoneAmount reads jewel and rune slot counts for one material class from a
 * key/value node.
 */
using System.Collections.Generic;
using Braredex.Vikings.Server.API.Dictionary;
using SimpleJson;

namespace DictionaryInfo
{
	public class Item
	{
		/// <summary>
		/// Raw source node, returned by GetData so callers or subclasses can read fields that are
		/// not copied here.
		/// </summary>
		protected readonly JSONNode _data;
		public MaterialClassType MaxMaterialClassType;

		public Dictionary<int, int> ChestItems = new Dictionary<int, int>();

		public Item(JSONNode data)
		{
			_data = data;

			Id = data["itemId"].AsInt;
			Type = (ItemType)data["itemType"].AsInt;

			BoostType = (BoostType) data["boostType"].AsInt;

			Name = data["name"].Value;
			AccessType = (ItemAccessTypes)data["itemAccessType"].AsInt;
			RealMoney = data["money"].AsInt;
			EventMoney = data["eventMoney"].AsInt;
			Hit = data["hit"].AsBool;
			Time = data["time"].AsInt;
			Value = data["value"].AsInt;
			ItemGroup = (ItemGroup)data["itemGroup"].AsInt;
			SortId = data["sortId"].AsInt;
			IsUseShop = data["isUseShop"].AsBool;
			IsUseEventShop = data["isUseEventShop"].AsBool;
			IsUseOnlyBank = data["isUseOnlyBank"].AsBool;
			IconURL = data["icon"];
			IsInfinityAllianceMarketItem = data["addClanStore"].AsBool;
			IsInAllianceCatalog = data["useClanCatalog"].AsBool;
			ValourPoints = data["valorPoints"].AsInt;
			LoyaltyPoints = data["loyaltyPoints"].AsInt;
			MultyApply = data["multiApply"].AsBool;
			// An absent key leaves MassOpenImage null, and the literal text "null" is also turned
			// into null.
			if (data.ContainsKey("massOpenIcon"))
			{
				MassOpenImage = data["massOpenIcon"].Value;
				if (MassOpenImage == "null")
					MassOpenImage = null;
			}
			var jsNode = data["items"].AsArray;
			foreach (JSONNode node in jsNode)
				ChestItems[node["chestItemId"].AsInt] = node["count"].AsInt;

			var materials = data["materialQualities"].AsArray;
			// The number of material quality entries is cast to the class type, so three entries
			// give (MaterialClassType)3.
			MaxMaterialClassType = (MaterialClassType)materials.Count;
		}

		public int Id { get; private set; }

		public ItemType Type { get; private set; }

		public BoostType BoostType { get; private set; } 

		public string Name { get; private set; }

		public ItemAccessTypes AccessType { get; private set; }

		public int RealMoney { get; private set; }

		public int EventMoney { get; private set; }

		public bool Hit { get; private set; }

		public int Time { get; private set; }

		public int Value { get; private set; }

		public ItemGroup ItemGroup { get; private set; }

		public int SortId { get; private set; }

		public bool IsUseShop { get; private set; }

		public bool IsUseEventShop { get; private set; }

		public bool IsUseOnlyBank { get; private set; }

		public string IconURL { get; private set; }

		public bool Recomended { get; set; }

		public bool IsInAllianceCatalog { get; set; }

		public bool IsInfinityAllianceMarketItem { get; set; }

		public int ValourPoints { get; set; }

		public int LoyaltyPoints { get; set; }

		public bool MultyApply { get; private set; }

		public bool IsBuyableOnlyForGold { get; set; }

		public string MassOpenImage { get; private set; }
		public virtual JSONNode GetData()
		{
			return _data;
		}
	}

	public class Jewel : Stone
	{
		private string _name;

		public Jewel(JSONNode data) : base(data)
		{
		}

		public override string Name
		{
			get
			{
				// The name is fetched on first access and then cached. An empty lookup result is
				// fetched again on the next access.
				if (string.IsNullOrEmpty(_name))
				{
					_name = Language.Jewellery_Dialog.StoneName[Type];
				}
				return _name;
			}
		}
	}

	public class Rune : Stone
	{
		private string _name;

		public RuneFragmetPrice FragmetPrice { get; private set; }

		public Rune(JSONNode data) : base(data)
		{
			// The base constructor has already filled Levels, so this lookup works here. It throws
			// KeyNotFoundException if the JSON had no Simple level.
			var obtains = GetObtainsByLevel(MaterialClassType.Simple);
			if (obtains == null)
				return;

			if (obtains.Virtual == null)
				return;

			// Takes the first fragment price among the virtual prices; if there is none,
			// FragmetPrice stays null.
			foreach (var price in obtains.Virtual.Prices)
			{
				var fragmentPrice = price as RuneFragmetPrice;
				if (fragmentPrice == null)
					continue;

				FragmetPrice = fragmentPrice;
				break;
			}

		}

		public override string Name
		{
			get
			{
				if (string.IsNullOrEmpty(_name))
				{
					_name = Language.Runes_Dialog.RuneName[Type];
					
				}
				return _name;
			}
		}
	}

	public class RuneFragment
	{
		private string _name;

		public RuneFragment(JSONNode data)
		{
			Type = data["_id"].AsInt;
			Icon = data["icon"];
		}

		public int Type { get; private set; }
		public string Icon { get; private set; }
		public Rune Rune { get; set; }

		public string Name
		{
			get
			{
				if (string.IsNullOrEmpty(_name))
				{
					_name = Language.Runes_Dialog.RuneFragmentName[Type];

				}
				return _name;
			}
		}
	}

	public class StoneAmount
	{
		public StoneAmount(JSONNode data)
		{
			// Slot counts come from the value object "v" and the material class from the key "k".
			JewelSlotCount = data["v"]["stoneSlotCount"].AsInt;
			RuneSlotCount = data["v"]["runeSlotCount"].AsInt;
			ClassType = (MaterialClassType)data["k"].AsInt;
		}

		public int JewelSlotCount { get; private set; }

		public int RuneSlotCount { get; private set; }

		/// <summary>
		/// Total of both slot kinds: for example, 2 jewel slots and 1 rune slot give 3.
		/// </summary>
		public int StoneSlotCount { get { return JewelSlotCount + RuneSlotCount; } }

		public MaterialClassType ClassType { get; private set; }
	}

	public abstract class Stone
	{
		protected Stone(JSONNode data)
		{
			Type = data["_id"].AsInt;

			var jsonArray = data["boosts"].AsArray;
			for (var i = 0; i < jsonArray.Count; ++i)
			{
				var boost = new StoneBoost(jsonArray[i]);
				// Boosts that share a material class are collected into one list, in JSON order.
				if (!Boosts.ContainsKey(boost.ClassType))
					Boosts.Add(boost.ClassType, new List<StoneBoost>());

				Boosts[boost.ClassType].Add(boost);
			}

			jsonArray = data["levels"].AsArray;
			for (var i = 0; i < jsonArray.Count; ++i)
			{
				var level = new StoneLevel(jsonArray[i]);
				// Only the first level for each material class is kept; later duplicates are
				// ignored.
				if (!Levels.ContainsKey(level.ClassType))
					Levels[level.ClassType] = level;
			}

			var effectsArray = data["effects"].AsArray;
			if (effectsArray != null)
			{
				// Every defined material class first gets an empty map, so Effects[anyClass] never
				// misses once an effects array exists. Each value is then stored under its effect
				// id, and a later duplicate overwrites an earlier one.
				Effects.Clear();
				foreach (MaterialClassType mat in System.Enum.GetValues(typeof(MaterialClassType)))
				{
					Effects.Add(mat, new Dictionary<int, float>());
				}

				foreach (var effectData in effectsArray)
				{
					var effectId = effectData["_id"].AsInt;
					var values = effectData["values"].AsArray;
					foreach (var valueData in values)
					{
						var materialClass = (MaterialClassType)valueData["materialClassType"].AsInt;
						var power = valueData["value"].AsFloat;
						Effects[materialClass][effectId] = power;
					}
				}
			}
		}

		public int Type { get; private set; }

		public abstract string Name { get; }

		public readonly Dictionary<MaterialClassType, StoneLevel> Levels = new Dictionary<MaterialClassType, StoneLevel>(EnumComparer.MaterialClassType);
		public readonly Dictionary<MaterialClassType, List<StoneBoost>> Boosts = new Dictionary<MaterialClassType, List<StoneBoost>>(EnumComparer.MaterialClassType);
		public readonly Dictionary<MaterialClassType, Dictionary<int, float>> Effects = new Dictionary<MaterialClassType, Dictionary<int, float>>(EnumComparer.MaterialClassType);

		public string GetIconByLevel(MaterialClassType level)
		{
			// Returns string.Empty for a null or empty icon. A class with no level throws
			// KeyNotFoundException here, and so does GetObtainsByLevel.
			return string.IsNullOrEmpty(Levels[level].Icon) ? string.Empty : Levels[level].Icon;
		}

		public Obtains GetObtainsByLevel(MaterialClassType level)
		{
			return Levels[level].Obtains;
		}
	}
}
