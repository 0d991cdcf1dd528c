/*
 * Mirrors server craft events into the user's materials, jewels, runes, rune fragments, craft
 * queues and armor, and raises a matching event after each batch. The public methods check the
 * request locally, send it to the server and return right away; the resulting state arrives later
 * through these handlers. Incoming lists are applied by update type: Add merges per-class amounts
 * into existing entries, Remove drops the listed classes, and Update overwrites them. The material
 * and stone handlers ignore all events while CoreBase.Game.IsFast is set.
 */
using Data;
using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;
using System;
using System.Collections.Generic;
using JSONArray = SimpleJson.JSONArray;

public class CraftManager : BaseManager
{
	/// <summary>
	/// Number of materials of the class below that are combined into one crafted material.
	/// </summary>
	public const int CombineMaterailCount = 4;
	public const int CombineStoneCount = 4;

	#region Constructors
	public CraftManager()
	{
		CoreBase.Server.Craft.MaterialChanged += MaterialChangedHandler;
		CoreBase.Server.Craft.JewelChanged += JewelChangeHandler;
		CoreBase.Server.Craft.JewelCraftChanged += JewelCraftChangeHandler;
		CoreBase.Server.Craft.RuneChanged += RuneChangeHandler;
		CoreBase.Server.Craft.RuneCraftChanged += RuneCraftChangeHandler;
		CoreBase.Server.Craft.RuneFragmentChanged += RuneFragmentChangedHandler;
		CoreBase.Server.Craft.CraftChanged += CraftChangedHandler;
		CoreBase.Server.Craft.ArmorChanged += ArmorChangedHandler;
		CoreBase.Server.Craft.ArmorReseted += ArmorResetedHandler;
	}
	#endregion

	#region Events
	public event EmptyHandler MaterialChanged;
	public event EmptyHandler JewelChanged;
	public event Parameter3Handler<StoneData, MaterialClassType, int> JewelAdded;
	public event ParameterHandler<StoneData> JewelRemoved;
	public event EmptyHandler RuneChanged;
	public event Parameter3Handler<StoneData, MaterialClassType, int> RuneAdded;
	public event ParameterHandler<StoneData> RuneRemoved;
	public event ParameterHandler<List<int>> RuneFragmentChanged;
	public event UpdateHandler<string> CraftChanged;
	public event UpdateHandler<string> JewelCraftChanged;
	public event UpdateHandler<string> RuneCraftChanged;
	public event Parameter2Handler<UpdateTypes, ArmorData> ArmorChanged;
    public event EmptyHandler ArmorsReseted;

    public event EmptyHandler JewelCraftCanceled;
    public event EmptyHandler RuneCraftCanceled;

    #endregion

    #region Public methods
    /// <summary>
    /// Combines exact amount of materials for getting new one.
    /// </summary>
    public bool CraftMaterial(int materialId, MaterialClassType classType, int count)
	{
		// Crafting consumes the class one below, so class values 0 and 1 are rejected. For
		// example, class 3 consumes class 2.
		if ((int)classType <= 1)
		{
			CoreBase.LogError("Can't craft material of class: {0}", classType);
			return false;
		}

		if (count <= 0)
		{
			CoreBase.LogError("Can't craft {0} materials", count);
			return false;
		}

		MaterialData material = User.Materials.ContainsKey(materialId) ? User.Materials[materialId] : null;
		// How many the user holds of the class below, or 0 when the material or that class is
		// absent.
		var materials = material != null && material.Classes.ContainsKey(classType - 1) ? material.Classes[classType - 1] : 0;
		// For example, count 2 needs 4 × 2 = 8 materials of the lower class.
		if (materials < (CombineMaterailCount * count))
		{
			CoreBase.LogError("Can't craft materials with only {0} materials, {1} required", materials, CombineMaterailCount * count);
			return false;
		}

		// True only means the request was sent. The new amounts arrive through
		// MaterialChangedHandler.
		CoreBase.Server.Craft.CraftMaterial(User.CurrentCityId, count, materialId, classType, ObtainType.SmartTick);
		return true;
	}

	/// <summary>
	/// Craft an armor type with materials and other resources
	/// </summary>
	/// <param name="armorId"></param>
	/// <param name="cityId"></param>
	/// <param name="obtainType"></param>
	/// <returns></returns>
	public bool CraftArmor(int armorId, int cityId, ObtainType obtainType, JSONArray materials, JSONArray armors)
	{
		// Check if contains the armor into dictionary
		if (!Dictionary.Armors.ContainsKey(armorId))
		{
			CoreBase.LogError("No armor found: {0}", armorId);
			return false;
		}

		// Check if the object contains Obrains
		DictionaryInfo.Armor armor = Dictionary.Armors[armorId];
		// Requires a virtual obtains entry. Prices are not checked here, and the arrays are
		// forwarded unchanged.
		if (armor.Obtains == null || armor.Obtains.Virtual == null)
		{
			CoreBase.LogError("No obtains found for armor: {0}", armorId);
			return false;
		}

		// Provide default city id
		if (cityId <= 0)
			cityId = User.CurrentCityId;

		CoreBase.Server.Craft.CraftArmor(cityId, armorId, obtainType, materials, armors);
		return true;
	}

    /// <summary>
    /// Cancel crafting in queue.
    /// </summary>
    /// <param name="cityId">The city id.</param>
    /// <param name="craftKey">The jewelCraft key to cancel.</param>
    public void CancelJewelCraft(int cityId, string craftKey)
    {
        // The event fires right after the request is sent, without waiting for the server. The
        // queue entry is removed only when the server's Remove reaches StoneCraftChangedHandler.
        CoreBase.Server.Craft.CancelJewelCraft(cityId, craftKey);
        if (JewelCraftCanceled != null)
            JewelCraftCanceled();
    }

    /// <summary>
    /// Cancels the rune craft.
    /// </summary>
    /// <param name="cityId">The city id.</param>
    /// <param name="craftKey">The jewelCraft key to cancel.</param>
    public void CancelRuneCraft(int cityId, string craftKey)
    {
        CoreBase.Server.Craft.CancelRuneCraft(cityId, craftKey);
        if (RuneCraftCanceled != null)
            RuneCraftCanceled();
    }
	#endregion

	#region Event handlers
	void MaterialChangedHandler(UpdateTypes type, MaterialEventData data)
	{
        if (CoreBase.Game.IsFast)
            return;

		// Refresh clears the collection first and then rebuilds it through the same merge path as
		// Add.
		if (type == UpdateTypes.Refresh)
			User.Materials.Clear();

		foreach (MaterialData materialData in data.List)
		{
			switch (type)
			{
				case UpdateTypes.Add:
				case UpdateTypes.Refresh:

					// Add sums amounts into an existing material per class. For example, 5 held
					// plus 3 added gives 8. An unknown material stores the incoming object itself.
					if (User.Materials.ContainsKey(materialData.MaterialId))
						foreach (KeyValuePair<MaterialClassType, int> classAmount in materialData.Classes)
						{
							var user = User.Materials[materialData.MaterialId];
							if (user.Classes.ContainsKey(classAmount.Key))
								user.Classes[classAmount.Key] += classAmount.Value;
							else
								user.Classes[classAmount.Key] = classAmount.Value;
						}
					else
						User.Materials[materialData.MaterialId] = materialData;

					break;

				// Remove deletes the listed classes entirely rather than subtracting amounts, and
				// drops the material once no classes remain.
				case UpdateTypes.Remove:
					foreach (KeyValuePair<MaterialClassType, int> classAmount in materialData.Classes)
						User.Materials[materialData.MaterialId].Classes.Remove(classAmount.Key);

					if (User.Materials[materialData.MaterialId].Classes.Count == 0)
						User.Materials.Remove(materialData.MaterialId);
					break;

				// Update replaces each listed class amount with the server value.
				case UpdateTypes.Update:
					foreach (KeyValuePair<MaterialClassType, int> classAmount in materialData.Classes)
						User.Materials[materialData.MaterialId].Classes[classAmount.Key] = classAmount.Value;
					break;
			}
		}

		if (MaterialChanged != null)
		{
			MaterialChanged();
		}
	}

	void JewelChangeHandler(UpdateTypes type, JewelEventData data)
	{
		// Jewels and runes share one generic handler, which receives the target collection and
		// that stone kind's events.
		StoneChangedHandler(type, data, User.Jewels, JewelAdded, JewelRemoved, JewelChanged);
	}

	void RuneChangeHandler(UpdateTypes type, RuneEventData data)
	{
		StoneChangedHandler(type, data, User.Runes, RuneAdded, RuneRemoved, RuneChanged);
	}

	/// <summary>
	/// Stones are keyed by their Type. Add merges amounts and reports added with Undefined and 0.
	/// Remove works like the material handler and reports removed. Update reports only increases
	/// through added, and changed fires once after the whole batch.
	/// </summary>
	void StoneChangedHandler<T>(UpdateTypes type, StoneEventData<T> data, Dictionary<int, T> col, Parameter3Handler<StoneData, MaterialClassType, int> added, ParameterHandler<StoneData> removed, EmptyHandler changed)
		where T : StoneData
	{
        if (CoreBase.Game.IsFast)
            return;

		foreach (T item in data.List)
		{
			switch (type)
			{
				case UpdateTypes.Add:
					if (col.ContainsKey(item.Type))
					{
						var col_item = col[item.Type];
						foreach (KeyValuePair<MaterialClassType, int> classAmount in item.Classes)
						{
							if (col_item.Classes.ContainsKey(classAmount.Key))
								col_item.Classes[classAmount.Key] += classAmount.Value;
							else
								col_item.Classes[classAmount.Key] = classAmount.Value;
						}
					}
					else
					{
                        col[item.Type] = item;
					}

					if (added != null)
						added(item, MaterialClassType.Undefined, 0);
					break;

				case UpdateTypes.Remove:
					{
						var col_item = col[item.Type];
						foreach (KeyValuePair<MaterialClassType, int> classAmount in item.Classes)
							col_item.Classes.Remove(classAmount.Key);

						if (col_item.Classes.Count == 0)
							col.Remove(item.Type);

						if (removed != null)
							removed(item);

						break;
					}

				case UpdateTypes.Update:
					// A stone type not yet held reports each positive class amount in full, then
					// stores the incoming object.
					if (!col.ContainsKey(item.Type))
					{
						foreach (KeyValuePair<MaterialClassType, int> classAmount in item.Classes)
							if (added != null && classAmount.Value > 0)
								added(item, classAmount.Key, classAmount.Value);
						col[item.Type] = item;
						break;
					}
					foreach (KeyValuePair<MaterialClassType, int> classAmount in item.Classes)
					{
						var col_item = col[item.Type];
						int databaseAmount = col_item.Classes.ContainsKey(classAmount.Key) ? col_item.Classes[classAmount.Key] : 0;
						int classItemAmount = classAmount.Value;

						// Only increases are reported. For example, held 3 and new 5 reports 2,
						// while a decrease reports nothing before the value is overwritten.
						if (databaseAmount < classItemAmount)
						{
							if (added != null)
								added(item, classAmount.Key, classItemAmount - databaseAmount);
						}

						col_item.Classes[classAmount.Key] = classAmount.Value;
					}
					break;
			}
		}

		if (changed != null)
		{
			changed();
		}
	}

	void JewelCraftChangeHandler(UpdateTypes type, JewelCraftEventData data)
	{
		StoneCraftChangedHandler(type, data, User.JewelCraftQueue, JewelCraftChanged);
	}

	void RuneCraftChangeHandler(UpdateTypes type, RuneCraftEventData data)
	{
		StoneCraftChangedHandler(type, data, User.RuneCraftQueue, RuneCraftChanged);
	}

	void StoneCraftChangedHandler<T>(UpdateTypes type, StoneCraftEventData<T> data, Dictionary<string, T> craftQueue, UpdateHandler<string> changed)
		where T : StoneCraftData
	{
		foreach (T item in data.List)
		{
			switch (type)
			{
				case UpdateTypes.Add:
					// Add starts a timer for the entry. Remove stops the timer of the stored
					// instance before dropping it from the queue.
					AddTimer(item);
					craftQueue[item.Key] = item;
					break;

				case UpdateTypes.Update:
					if (craftQueue.ContainsKey(item.Key))
						craftQueue[item.Key].Update(item);
					break;

				case UpdateTypes.Remove:
					if (craftQueue.ContainsKey(item.Key))
					{
						RemoveTimer(craftQueue[item.Key]);
						craftQueue.Remove(item.Key);
					}
					break;
			}

			// Fires once per item, including for an Update or Remove whose key is not in the queue
			// and for any other update type.
			if (changed != null)
				changed(type, item.Key);
		}
	}

	void RuneFragmentChangedHandler(UpdateTypes type, RuneFragmentEventData data)
	{
		// Collects every item's fragment type, removals included, so listeners receive all ids
		// affected by the batch.
		var changedIds = new List<int>(data.List.Count);
		foreach (RuneFragmentData item in data.List)
		{
			changedIds.Add(item.FragmentType);

			switch (type)
			{
				case UpdateTypes.Add:
				// Refresh only overwrites the listed fragments and does not clear the others
				// first.
				case UpdateTypes.Refresh:
					User.RuneFragments[item.FragmentType] = item;
					break;

				case UpdateTypes.Update:
					if (User.RuneFragments.ContainsKey(item.FragmentType))
						User.RuneFragments[item.FragmentType].Update(item);
					break;

				case UpdateTypes.Remove:
					// Removing an absent fragment type is a no-op.
					User.RuneFragments.Remove(item.FragmentType);
					break;
			}
		}

		if (RuneFragmentChanged != null)
		{
			RuneFragmentChanged(changedIds);
		}
	}

	/// <summary>
	/// Run when any craft operation is running (armor, jewerly)
	/// We use only add & delete event whenever we do not need a craft progressbar
	/// because we do have custom crafy bars for pvp, raids and quests
	/// </summary>
	/// <param name="data"></param>
	void CraftChangedHandler(UpdateTypes type, CraftEventData data)
	{
		// Same queue pattern as StoneCraftChangedHandler, applied to User.CraftQueue and raising
		// CraftChanged per item.
		foreach (var craft in data.List)
		{
			switch (type)
			{
				case UpdateTypes.Add:
					AddTimer(craft);
					User.CraftQueue[craft.Key] = craft;
					break;

				case UpdateTypes.Update:
					if (User.CraftQueue.ContainsKey(craft.Key))
						User.CraftQueue[craft.Key].Update(craft);
					break;

				case UpdateTypes.Remove:
					if (User.CraftQueue.ContainsKey(craft.Key))
					{
						RemoveTimer(User.CraftQueue[craft.Key]);
						User.CraftQueue.Remove(craft.Key);
					}
					break;
			}

			if (CraftChanged != null)
				CraftChanged(type, craft.Key);
		}
	}

	void ArmorChangedHandler(UpdateTypes type, ArrayData<ArmorData> data)
	{
		foreach (ArmorData armor in data.List)
		{
			switch (type)
			{
				case UpdateTypes.Add:
					User.Armor[armor.Key] = armor;
					if (ArmorChanged != null)
						ArmorChanged(type, armor);
					break;

				case UpdateTypes.Update:
					// Expects the key to be present already, and the event receives the stored,
					// updated instance.
					User.Armor[armor.Key].Update(armor);
					if (ArmorChanged != null)
						ArmorChanged(type, User.Armor[armor.Key]);
					break;

				case UpdateTypes.Remove:
					// The event receives the incoming object, because the stored one has just been
					// removed.
					if (User.Armor.ContainsKey(armor.Key))
					{
						User.Armor.Remove(armor.Key);
						if (ArmorChanged != null)
							ArmorChanged(type, armor);
					}
					break;
			}
		};
	}

	/// <summary>
	/// Mostly it works when user dies then gets revived.
	/// </summary>
	void ArmorResetedHandler(ArrayData<ArmorData> data)
	{
		// Replaces the whole armor collection with the server list and raises one event instead of
		// one per piece.
		User.Armor.Clear();
		foreach (ArmorData armor in data.List)
		{
			User.Armor[armor.Key] = armor;
		}

		if (ArmorsReseted != null)
		{
			ArmorsReseted();
		}
	}
	#endregion
}
