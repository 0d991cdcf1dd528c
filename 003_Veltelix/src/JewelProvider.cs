/*
 * Specializes StoneProvider for jewels. It maps each shared stone operation to the jewelry
 * building, its bonus types, the CraftManager jewel events, the user's jewel dictionaries and the
 * server jewel craft calls. The paired Add/Remove listener methods only attach and detach handlers
 * on the matching CraftManager events. OnMaxCombineMaterialClassChanged keeps a BuildingManager
 * subscription only while it has handlers of its own. Insert and remove play a sound, look up the
 * armor location and position, then send the server request.
 */
using System;
using System.Collections;
using Data;
using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;
using Object = UnityEngine.Object;
using ItemType = Braredex.Vikings.Server.API.Dictionary.ItemType;
using ObtainType = Braredex.Vikings.Server.API.Dictionary.ObtainType;
using ResearchType = Braredex.Vikings.Server.API.Dictionary.ResearchType;

public class JewelProvider : StoneProvider
{
	public JewelProvider()
	{
		// Set here because the property's setter is protected.
		TextProvider = new JewelTextProvider();
	}

	public override string InsertCommand { get { return "act.inj"; } }

	public override DictionaryInfo.BuildingType BuildingType { get { return DictionaryInfo.BuildingType.Jewelry; } }

	public override DictionaryInfo.BuildingBonusType MaxQualityBonusType
	{
		get { return DictionaryInfo.BuildingBonusType.JewelryMaxQuality; }
	}

	public override JewelryCombinationInfoBlock.InfoState BuildingLevelError { get { return JewelryCombinationInfoBlock.InfoState.BuildingLevelError; } }

	public override JewelryCombinationInfoBlock.InfoState ResearchLevelError { get { return JewelryCombinationInfoBlock.InfoState.BuildingLevelError; } }


	public override int CombineTabIndex { get { return 1; } }

	public override IStoneTextProvider TextProvider { get; protected set; }

	public override ItemType StoneRemoveItemType { get { return ItemType.Sapphire; } }

	public override double CraftTimeBonus
	{
		get
		{
			return DataHelper.GetBuildingBonus(DictionaryInfo.BuildingType.Jewelry, DictionaryInfo.BuildingBonusType.JewelryGemFusingSpeed);
		}
	}

	public override bool CanCombineStoneMaterialClass(MaterialClassType type)
	{
		// The bonus is cast to int and then to the enum. Example: a bonus of 3.0 becomes class
		// value 3, so classes with enum value 3 or lower pass.
		var maxClassTypeFromBonus = (MaterialClassType)((int)DataHelper.GetBuildingBonus(BuildingType, MaxQualityBonusType, CoreBase.Game.User.CurrentCityId));
		return maxClassTypeFromBonus >= type;
	}

	public override ResearchType ResearchTypeByClassType(MaterialClassType materialClassType)
	{
		return 0;
	}

	/// <summary>
	/// Scans the jewelry building levels (normal city) and returns the key of the first level, in
	/// enumeration order, whose max-quality bonus equals the class; returns 0 when none matches.
	/// </summary>
	public override int BuildingLevelByClassType(MaterialClassType materialClassType)
	{
		var research = DataHelper.GetBuildingInfo(BuildingType, CityType.Normal);
		foreach (var level in research.Levels)
		{
			if (!level.Value.Bonuses.ContainsKey(MaxQualityBonusType))
			{
				continue;
			}

			if ((MaterialClassType)level.Value.Bonuses[MaxQualityBonusType] == materialClassType)
			{
				return level.Key;
			}
		}

		return 0;
	}

	public override string StoneBackgroundImage { get { return "back_crystal"; } }

	public override string CraftProgressIcon { get { return "icon_84_diamond"; } }


	public override void AddChangedListener(EmptyHandler action)
	{
		CoreBase.Game.CraftManager.JewelChanged += action;
	}

	public override void RemoveChangedListener(EmptyHandler action)
	{
		CoreBase.Game.CraftManager.JewelChanged -= action;
	}

	public override void AddAddedListener(Parameter3Handler<Data.StoneData, MaterialClassType, int> action)
	{
		CoreBase.Game.CraftManager.JewelAdded += action;
	}

	public override void RemoveAddedListener(Parameter3Handler<Data.StoneData, MaterialClassType, int> action)
	{
		CoreBase.Game.CraftManager.JewelAdded -= action;
	}

	public override void AddCraftChangedListener(UpdateHandler<string> action)
	{
		CoreBase.Game.CraftManager.JewelCraftChanged += action;
	}

	public override void RemoveCraftChangedListener(UpdateHandler<string> action)
	{
		CoreBase.Game.CraftManager.JewelCraftChanged -= action;
	}

	public override void AddCraftCanceledListener(EmptyHandler action)
	{
		CoreBase.Game.CraftManager.JewelCraftCanceled += action;
	}

	public override void RemoveCraftCanceledListener(EmptyHandler action)
	{
		CoreBase.Game.CraftManager.JewelCraftCanceled -= action;
	}

	private event EmptyHandler _maxCombineMaterialClassChanged;

	public override event EmptyHandler OnMaxCombineMaterialClassChanged
	{
		// The first handler subscribes to BuildingManager.Changed and removing the last one
		// unsubscribes, so the provider listens for building changes only while someone listens to
		// it.
		add { if (_maxCombineMaterialClassChanged == null) CoreBase.Game.BuildingManager.Changed += ResearchChangedHandler; _maxCombineMaterialClassChanged += value; }
		remove { _maxCombineMaterialClassChanged -= value; if (_maxCombineMaterialClassChanged == null) CoreBase.Game.BuildingManager.Changed -= ResearchChangedHandler; }
	}

	/// <summary>
	/// Raises the event at most once per batch: keys with no building data or for other building
	/// types are skipped, and the loop stops at the first jewelry building.
	/// </summary>
	void ResearchChangedHandler(UpdateTypes updateType, int cityId, System.Collections.Generic.List<string> buildingKeys)
	{
		for (var i = 0; i < buildingKeys.Count; i++)
		{
			var buildingData = DataHelper.GetBuildingData(buildingKeys[i]);
			if (buildingData == null || buildingData.Building.Type != BuildingType)
			{
				continue;
			}
			_maxCombineMaterialClassChanged();
			break;
		}
	}
	public override ICollection GetArmorStonesData(ArmorData data)
	{
		return data.Jewels;
	}

	public override ICollection GetStonesData()
	{
		return CoreBase.Game.User.Jewels.Values;
	}

	public override StoneData GetStoneData(int id)
	{
		// Returns null for an unknown id instead of throwing.
		return CoreBase.Game.User.Jewels.ContainsKey(id) ? CoreBase.Game.User.Jewels[id] : null;
	}

	public override ICollection GetStonesCraftQueueData()
	{
		return CoreBase.Game.User.JewelCraftQueue.Values;
	}

	public override StoneCraftData GetStoneCraftQueueData(string id)
	{
		return CoreBase.Game.User.JewelCraftQueue.ContainsKey(id) ? CoreBase.Game.User.JewelCraftQueue[id] : null;
	}

	public override void InsertStone(int cityId, ArmorData armorData, int slotId, MaterialClassType classType, int type)
	{
		SoundManager.Instance.PlaySoundByName("gem_inlay");
		ArmorLocation location = 0;
		int position = -1;
		// The default location and position are overwritten by the out parameters.
		FindArmorLocation(armorData, out location, out position);
		CoreBase.Server.Craft.InsertJewel(cityId, location, armorData.Key, armorData.SlotId, slotId, classType, type, position);
	}

	public override void RemoveStone(int cityId, ArmorData armorData, int slotId, int itemId, bool money)
	{
		// An itemId of 0 plays the destroy sound; any other itemId plays the remove sound.
		SoundManager.Instance.PlaySoundByName(itemId != 0 ? "gem_remove" : "gem_destroy");
		ArmorLocation location = 0;
		int position = -1;
		FindArmorLocation(armorData, out location, out position);
		CoreBase.Server.Craft.RemoveJewel(cityId, location, armorData.Key, armorData.SlotId, slotId, itemId, money, position);
	}

	public override void CraftStone(int jewelId, ObtainType obtainType, MaterialClassType classType, int count)
	{
		CoreBase.Server.Craft.CraftJewel(CoreBase.Game.User.CurrentCityId, jewelId, obtainType, classType, count);
		// Only bought crafts play the finish sound, right after the request is sent.
		if (obtainType == ObtainType.Buy)
		{
			SoundManager.Instance.PlaySoundByName("gem_combine_finish", "gem_combine_finish");
		}
	}

	public override void CancelStoneCraft(int cityId, string craftKey)
	{
		// Goes through CraftManager, while speedup and complete call the server directly.
		CoreBase.Game.CraftManager.CancelJewelCraft(cityId, craftKey);
	}

	public override void SpeedupStoneCraft(int cityId, string craftKey, int itemId, bool money, int count)
	{
		CoreBase.Server.Craft.SpeedupJewelCraft(cityId, craftKey, itemId, money, count);
	}

	public override void CompleteStoneCraft(int cityId, string craftKey)
	{
		CoreBase.Server.Craft.CompleteJewelCraft(cityId, craftKey);
	}

	/// <summary>
	/// Each class checks its own boost bonus and needs it above zero; any other class returns
	/// false.
	/// </summary>
	public override bool CanInstantCraft(MaterialClassType materialClassType)
	{
		//был бонус - можно использовать 
		if (materialClassType == MaterialClassType.Usual)
		{
			return DataHelper.GetBoostBonus(BoostType.JewelUsualBonus) > 0;
		}
		if (materialClassType == MaterialClassType.Unusual)
		{
			return DataHelper.GetBoostBonus(BoostType.JewelUnusualBonus) > 0;
		}
		if (materialClassType == MaterialClassType.Magic)
		{
			return DataHelper.GetBoostBonus(BoostType.JewelMagicBonus) > 0;
		}
		if (materialClassType == MaterialClassType.Epic)
		{
			return DataHelper.GetBoostBonus(BoostType.JewelEpicBonus) > 0;
		}
		if (materialClassType == MaterialClassType.Legendary)
		{
			return DataHelper.GetBoostBonus(BoostType.JewelLegendaryBonus) > 0;
		}
		return false;
	}
}
