using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Braredex.Vikings.Server.API.Dictionary;
using Data;
using DictionaryInfo;

/// <summary>
/// Items, boosts and resources: the player's items and resources, the dictionary's items, active
/// boosts and the values they give, VIP levels, and what the player may buy.
/// </summary>
public static partial class DataHelper
{
	#region Items

	public static Item GetItemInfo(int itemId)
	{
		Item item;
		return Dictionary.Items.TryGetValue(itemId, out item) ? item : null;
	}

	/// <summary>
	/// The dictionary item of the type with the lowest sort id; with onlyShop, the shop's item of
	/// the type when the shop sells one.
	/// </summary>
	public static Item GetItemInfo(ItemType type, bool onlyShop = false)
	{
		var items = Dictionary.Items.Values.Where(item => item.Type == type).ToList();
		if (onlyShop && items.Any(item => item.IsUseShop))
		{
			items = items.Where(item => item.IsUseShop).ToList();
		}
		return items.OrderBy(item => item.SortId).FirstOrDefault();
	}

	/// <summary>
	/// The player's stack of the item, or null when the player has none.
	/// </summary>
	public static ItemData GetUserItem(int itemId)
	{
		ItemData item;
		return User.Items.TryGetValue(itemId, out item) && item.Count > 0 ? item : null;
	}

	/// <summary>
	/// The player's first stack (by item id) of an item of the type, or null.
	/// </summary>
	public static ItemData GetUserItem(ItemType type)
	{
		return GetUserItems(type).FirstOrDefault();
	}

	/// <summary>
	/// The player's stacks of items of the type, by item id.
	/// </summary>
	public static List<ItemData> GetUserItems(ItemType type)
	{
		var result = new List<ItemData>();
		foreach (var pair in User.Items.OrderBy(p => p.Key))
		{
			var info = GetItemInfo(pair.Key);
			if (info != null && info.Type == type && pair.Value.Count > 0)
			{
				result.Add(pair.Value);
			}
		}
		return result;
	}

	public static long GetUserItemCount(int itemId)
	{
		var item = GetUserItem(itemId);
		return item == null ? 0 : item.Count;
	}

	/// <summary>
	/// How many items of the type the player holds, over all stacks.
	/// </summary>
	public static long GetUserItemCount(ItemType type)
	{
		return GetUserItems(type).Sum(item => item.Count);
	}

	/// <summary>
	/// The teleport item of the type for the category: the throne category has its own teleport
	/// items (to the throne and back); the default category takes the other items of the type.
	/// </summary>
	public static Item GetItemInfoForTeleportCategory(ItemType type, TeleportCategory category)
	{
		Item found = null;
		foreach (var item in Dictionary.Items.Values)
		{
			if (item.Type != type)
			{
				continue;
			}
			bool isThroneItem = item.Id == Veltelix.Framework.Constants.TeleportThroneBattle
				|| item.Id == Veltelix.Framework.Constants.TeleportReturnThroneBattle;
			if (isThroneItem != (category == TeleportCategory.Throne))
			{
				continue;
			}
			if (found == null || item.SortId < found.SortId)
			{
				found = item;
			}
		}
		return found;
	}

	public static ItemData GetUserItemForTeleportCategory(ItemType type, TeleportCategory category)
	{
		var info = GetItemInfoForTeleportCategory(type, category);
		return info == null ? null : GetUserItem(info.Id);
	}

	public static ItemData GetAllianceCityItem(int itemId)
	{
		ItemData item;
		return User.AllianceCity.Items.TryGetValue(itemId, out item) ? item : null;
	}

	/// <summary>
	/// The item that best covers the need (time to speed up, experience, resources): the smallest
	/// item whose value covers it, or else the largest item. Null for an empty list.
	/// </summary>
	public static Item FindSuitableItem(List<Item> items, double need)
	{
		Item smallestCovering = null;
		Item largest = null;
		if (items == null)
		{
			return null;
		}
		foreach (var item in items)
		{
			if (item == null)
			{
				continue;
			}
			if (largest == null || item.Value > largest.Value)
			{
				largest = item;
			}
			if (item.Value >= need && (smallestCovering == null || item.Value < smallestCovering.Value))
			{
				smallestCovering = item;
			}
		}
		return smallestCovering ?? largest;
	}

	/// <summary>
	/// The gift kind of a chest item, read from the item's dictionary name; Undefined when it names
	/// none.
	/// </summary>
	public static GiftItemType GetGiftItemType(int itemId)
	{
		var item = GetItemInfo(itemId);
		if (item == null || string.IsNullOrEmpty(item.Name))
		{
			return GiftItemType.Undefined;
		}
		foreach (GiftItemType type in Enum.GetValues(typeof(GiftItemType)))
		{
			if (type != GiftItemType.Undefined && item.Name.IndexOf(type.ToString(), StringComparison.OrdinalIgnoreCase) >= 0)
			{
				return type;
			}
		}
		return GiftItemType.Undefined;
	}

	/// <summary>
	/// The name of what a present gives.
	/// </summary>
	public static string GetPresentDescription(PresentData present)
	{
		if (present == null)
		{
			return string.Empty;
		}
		switch (present.Type)
		{
			case PresentType.Xp:
				return Language.Common.Experience;
			case PresentType.Money:
				return Language.Common.Gold;
			case PresentType.Item:
				return Language.Items.Name[present.ItemId].Value;
			case PresentType.Resource:
				return GetResourceName(present.Resource);
			case PresentType.Unit:
				return GetUnitName(present.UnitId);
			case PresentType.Material:
				return Language.Materials.Name[present.MaterialId].Value;
			case PresentType.VipPoints:
				return Language.Bank_Dialog.VipPoints;
			case PresentType.LoyaltyPoints:
				return Language.Common.PointsOfLoyalty;
			case PresentType.ValorPoints:
				return Language.Common.PointsOfValour;
			default:
				return present.Type.ToString();
		}
	}

	private static string GetResourceName(ResourceType type)
	{
		switch (type)
		{
			case ResourceType.Food:
				return Language.Common.Food;
			case ResourceType.Wood:
				return Language.Common.Wood;
			case ResourceType.Iron:
				return Language.Common.Metal;
			case ResourceType.Stone:
				return Language.Common.Stone;
			case ResourceType.Silver:
				return Language.Common.Silver;
			default:
				return type.ToString();
		}
	}

	/// <summary>
	/// The product's price in the player's currency: the symbol (or the currency code) with the
	/// value, rounded to the digits when they are not negative.
	/// </summary>
	public static string GetPriceWithCurrency(ProductData product, int digits)
	{
		if (product == null)
		{
			return string.Empty;
		}
		double value = digits >= 0 ? Math.Round(product.ProductUserPriceValue, digits) : product.ProductUserPriceValue;
		string format = digits >= 0 ? "F" + digits : "0.##";
		string number = value.ToString(format, CultureInfo.InvariantCulture);
		if (!string.IsNullOrEmpty(product.CurrencySymbol))
		{
			return product.CurrencySymbol + number;
		}
		return string.IsNullOrEmpty(product.ProductUserCurrency) ? number : number + " " + product.ProductUserCurrency;
	}

	#endregion

	#region Boosts

	private static BoostData GetActiveBoost(BoostType type)
	{
		BoostData boost;
		return User.Boosts.TryGetValue(type, out boost) && boost.RemainingTime > 0 ? boost : null;
	}

	/// <summary>
	/// The value of the player's active boost of the type; 0 when none is running.
	/// </summary>
	public static float GetBoostBonus(BoostType type)
	{
		var boost = GetActiveBoost(type);
		return boost == null ? 0 : boost.Value;
	}

	public static float GetBoostBonuses(params BoostType[] types)
	{
		float sum = 0;
		foreach (var type in types)
		{
			sum += GetBoostBonus(type);
		}
		return sum;
	}

	/// <summary>
	/// The boost type an item activates; None for an item that starts no boost.
	/// </summary>
	public static BoostType ItemTypeToBoostType(Item item)
	{
		return item == null || item.BoostType == BoostType.Undefined ? BoostType.None : item.BoostType;
	}

	/// <summary>
	/// True when a boost of the item's boost type is still running, so using the item replaces it.
	/// </summary>
	public static bool HasToReActiveBoost(Item item)
	{
		var type = ItemTypeToBoostType(item);
		return type != BoostType.None && GetActiveBoost(type) != null;
	}

	/// <summary>
	/// True when the boost is running, or the player holds an item that starts it, or the shop
	/// sells one.
	/// </summary>
	public static bool UserCanBuyItemOrHaveActiveBoost(BoostType type)
	{
		if (GetActiveBoost(type) != null)
		{
			return true;
		}
		foreach (var item in Dictionary.Items.Values)
		{
			if (item.BoostType != type)
			{
				continue;
			}
			if (item.IsUseShop || GetUserItem(item.Id) != null)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// True when the boost type belongs to the VIP category.
	/// </summary>
	public static bool IsVipBoost(BoostType type)
	{
		BoostTypeInfo info;
		return Dictionary.BoostTypes.TryGetValue(type, out info) && info.Category == BoostCategory.Vip;
	}

	/// <summary>
	/// The value the current city's active skin gives for the boost type.
	/// </summary>
	public static float GetCitySkinBoost(BoostType type)
	{
		var skin = User.CurrentCity.BoostSkin;
		if (skin == null || skin.Skin == null || skin.Skin.Boosts == null || skin.RemainingTime <= 0)
		{
			return 0;
		}
		double value;
		return skin.Skin.Boosts.TryGetValue((int)type, out value) ? (float)value : 0;
	}

	/// <summary>
	/// The value the alliance city's level gives for the boost type. With onlyWhenBuilt the alliance
	/// city must stand (not be under construction).
	/// </summary>
	public static float GetAllianceCityBoostValue(BoostType type, bool onlyWhenBuilt = false)
	{
		float result = 0;
		GetAllianceCityBoostValues(onlyWhenBuilt, (boostType, value) =>
		{
			if (boostType == type)
			{
				result += value;
			}
		});
		return result;
	}

	/// <summary>
	/// Calls back with each boost the alliance city's level gives.
	/// </summary>
	public static void GetAllianceCityBoostValues(bool onlyWhenBuilt, Action<BoostType, float> callback)
	{
		if (!HasAllianceCity() || Dictionary.AllianceCity == null)
		{
			return;
		}
		if (onlyWhenBuilt && User.AllianceCity.Status != AllianceCityStatus.Constructed)
		{
			return;
		}
		var center = User.AllianceCity.Center;
		AllianceCityLevel level;
		if (center == null || !Dictionary.AllianceCity.Levels.TryGetValue(center.Level, out level))
		{
			return;
		}
		foreach (var pair in level.Boosts)
		{
			callback(pair.Key, pair.Value);
		}
	}

	/// <summary>
	/// Seconds below which a process of the kind may be completed for free: the dictionary's
	/// constant (the client's default until the dictionary has it) plus the VIP free-complete
	/// boost. Every kind of process has the same limit.
	/// </summary>
	public static double GetFreeSpeedupSeconds(FreeSpeedupProcessType processType = FreeSpeedupProcessType.Undefined)
	{
		double seconds = Dictionary.Commons.ContainsKey(CommonConstants.FreeSpeedupSeconds)
			? Dictionary.GetConstant(CommonConstants.FreeSpeedupSeconds)
			: Veltelix.Framework.Constants.FreeSpeedupSeconds;
		return seconds + GetBoostBonus(BoostType.VipFreeComplete);
	}

	#endregion

	#region VIP

	public static int GetMaxVipLevel()
	{
		return Dictionary.VipLevels.Count == 0 ? 0 : Dictionary.VipLevels.Keys.Max();
	}

	/// <summary>
	/// How far the player's VIP points have come from the current level's threshold towards the
	/// next level's, from 0 to 1; 1 at the last level.
	/// </summary>
	public static float GetPositionOnCurrentVipSlider(int nextLevel)
	{
		int currentLevel = User.VipStatusData != null ? User.VipStatusData.Id : User.VipLevel;
		VipLevel next;
		if (currentLevel >= GetMaxVipLevel() || !Dictionary.VipLevels.TryGetValue(nextLevel, out next))
		{
			return 1f;
		}
		VipLevel current;
		int from = Dictionary.VipLevels.TryGetValue(currentLevel, out current) ? current.Points : 0;
		int span = next.Points - from;
		if (span <= 0)
		{
			return 1f;
		}
		return Math.Max(0f, Math.Min(1f, (float)(User.VipPoints - from) / span));
	}

	#endregion

	#region Spell power

	/// <summary>
	/// True when the hero of the current city may still receive spell power.
	/// </summary>
	public static bool IsEnableBuySpellPower()
	{
		var hero = User.CurrentCity.Hero;
		return hero != null && hero.SpellPower < hero.SpellPowerMax;
	}

	public static bool IsEnableBuyCounselorSpellPower(CounselorData counselor)
	{
		return counselor != null && counselor.SpellPower < counselor.SpellPowerMax;
	}

	#endregion

	#region Resources

	/// <summary>
	/// The city's stock of the resource; 0 when the city has none.
	/// </summary>
	public static double GetResourceCountInDouble(ResourceType type, int cityId = 0)
	{
		CityResourceData resource;
		return GetCity(cityId).Resources.TryGetValue(type, out resource) ? resource.Value : 0;
	}

	/// <summary>
	/// The city's stock of the resource, rounded down.
	/// </summary>
	public static long GetResourceCount(ResourceType type, int cityId = 0)
	{
		return (long)Math.Floor(GetResourceCountInDouble(type, cityId));
	}

	public static double GetAllianceCityResourceCountInDouble(AllianceResourceType type)
	{
		CityResourceData resource;
		return User.AllianceCity.AllianceResources.TryGetValue(type, out resource) ? resource.Value : 0;
	}

	/// <summary>
	/// The alliance city's store of a player resource.
	/// </summary>
	public static double GetAllianceCityStoreCount(ResourceType type)
	{
		CityResourceData resource;
		return User.AllianceCity.Resources.TryGetValue(type, out resource) ? resource.Value : 0;
	}

	/// <summary>
	/// False when the current city's food runs down (its hourly gain, after the units' upkeep, is
	/// negative).
	/// </summary>
	public static bool CheckUnitResourceGain()
	{
		CityResourceData food;
		return !User.CurrentCity.Resources.TryGetValue(ResourceType.Food, out food) || food.Gain >= 0;
	}

	/// <summary>
	/// The percent by which units' food upkeep is reduced: boosts (item and VIP) and the hero's
	/// consumption skill.
	/// </summary>
	public static float GetUsageReduceFoodBonus()
	{
		return GetBoostBonus(BoostType.UsageReduceFood)
			+ GetBoostBonus(BoostType.VipUsageReduceFood)
			+ GetHeroBonusValue(HeroSkillsType.UnitConsumptionDecr);
	}

	#endregion
}
