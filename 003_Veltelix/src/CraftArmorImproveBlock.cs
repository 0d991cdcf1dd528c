/*
 * Builds the forge's craft order block for one armor. The craft time is formatted once the
 * controls exist, and each UpdatePercentage call stores the slot choices, recomputes CanCraft and
 * rebuilds the bonus child from the armor's boosts for the lowest material class. CraftClick later
 * reads the stored choices, turning materials into id and class pairs and armors into keys, then
 * asks the server to craft in the current city. Subclasses can hook hint setup, the hint parent
 * and target clicks, and Clean releases the hint before the base cleanup.
 */
using System.Collections.Generic;
using Assets.Scripts.NGUIScripts.Dynamic.Controls.Common.Hint.Craft;
using Braredex.Vikings.Server.API.Dictionary;
using EZData;
using SimpleJson;

/// <summary>
/// The forge's craft order for an armor: what the chosen materials add (UpdatePercentage), the
/// craft time, and the button that sends the materials and armors chosen.
/// </summary>
public class CraftArmorImproveBlock : DynamicControl
{
	protected readonly DictionaryInfo.Armor _armor;
	protected CraftPercentageBonusItem _percentageBlock;
	protected CraftHintControl _hint;
	private Dictionary<MaterialSlot, ICraftSelected> _selected = new Dictionary<MaterialSlot, ICraftSelected>();
	private readonly Property<string> _privateTimeProperty = new Property<string>();
	private readonly Property<bool> _privateCanCraftProperty = new Property<bool>();

	public CraftArmorImproveBlock(DictionaryInfo.Armor armor)
		: base("BuildingsPanel/Blacksmith/Craft/CraftArmorPanel/ImproveBlock")
	{
		_armor = armor;
	}

	public Property<string> TimeProperty { get { return _privateTimeProperty; } }
	public string Time { get { return TimeProperty.GetValue(); } set { TimeProperty.SetValue(value); } }

	public Property<bool> CanCraftProperty { get { return _privateCanCraftProperty; } }
	public bool CanCraft { get { return CanCraftProperty.GetValue(); } set { CanCraftProperty.SetValue(value); } }

	protected override void CreateControls()
	{
		base.CreateControls();
		Time = Helper.SecondsToString(_armor.Time, " ");
	}

	public override void Clean()
	{
		if (_hint != null)
		{
			_hint.Clean();
			_hint = null;
		}
		base.Clean();
	}

	/// <summary>
	/// Shows what the materials of the lowest class chosen add, since that class is the class of
	/// the armor made. Crafting needs every slot filled.
	/// </summary>
	public void UpdatePercentage(Dictionary<MaterialSlot, ICraftSelected> selectedMaterials)
	{
		_selected = selectedMaterials;
		MaterialClassType lowest = MaterialClassType.Undefined;
		int count = 0;
		bool allEnabled = true;
		foreach (ICraftSelected selected in selectedMaterials.Values)
		{
			// A disabled material clears allEnabled, while a choice that is not a material, such
			// as an armor, never does.
			allEnabled &= selected.Enabled || !(selected is CraftSelectedMaterial);
			if (!(selected is CraftSelectedMaterial) || !selected.Enabled)
				continue;
			// For example, enabled materials of classes 2, 1, 1 give lowest 2 with count 1, then a
			// reset to lowest 1 with count 1, then count 2.
			if (lowest == MaterialClassType.Undefined || selected.ClassType < lowest)
			{
				lowest = selected.ClassType;
				count = 0;
			}
			if (selected.ClassType == lowest)
				count++;
		}
		// With no enabled material, count stays 0 and lowest stays Undefined, so CanCraft is
		// false.
		CanCraft = allEnabled && count > 0;

		var boosts = new List<MaterialBoost>();
		// Boosts are gathered from every list in MaterialBoosts, keeping only those of the lowest
		// class.
		foreach (List<MaterialBoost> list in _armor.MaterialBoosts.Values)
			boosts.AddRange(list.FindAll(boost => boost.ClassType == lowest));

		// The old bonus block is removed and cleaned first, so repeated calls leave only one bonus
		// block.
		if (_percentageBlock != null)
		{
			RemoveChild(_percentageBlock);
			_percentageBlock.Clean();
		}
		_percentageBlock = AddChild(IoCSetup.Resolve<CraftPercentageBonusItem>(boosts, count, ""));
		if (Instance)
			InitHint();
		Update();
	}

	protected virtual bool IsInventoryFull
	{
		// The inventory counts as full once the armor count reaches MaxArmors; for example, 20
		// armors with a maximum of 20 block crafting.
		get { return CoreBase.Game.User.CurrentCity.MaxArmors <= CoreBase.Game.User.Armor.Count; }
	}

	protected virtual void InitHint()
	{
	}

	protected virtual DynamicControl GetHintParent()
	{
		return this;
	}

	protected virtual void OnClickTarget()
	{
	}

	/// <summary>
	/// Sends the craft: each chosen material with its class, and the keys of the armors given up.
	/// </summary>
	public void CraftClick()
	{
		// Nothing is sent while CanCraft is false, while the server is waiting on a command, or
		// while the inventory is full.
		if (!CanCraft || Server.BasePlugin.IsWaitCommand || IsInventoryFull)
			return;
		var materials = new JSONArray();
		var armors = new JSONArray();
		foreach (ICraftSelected selected in _selected.Values)
		{
			var material = selected as CraftSelectedMaterial;
			if (material != null)
			{
				var node = new JSONClass();
				node["mid"].AsInt = material.MaterialId;
				// The material's class is sent as its integer enum value.
				node["qid"].AsInt = (int)material.ClassType;
				materials.Add(node);
			}
			var armor = selected as BuildingsPanel.CraftSelectedArmor;
			if (armor != null)
			{
				var node = new JSONClass();
				node["akk"].AsInt = armor.ArmorKey;
				armors.Add(node);
			}
		}
		CoreBase.Server.Craft.CraftArmor(CoreBase.Game.User.CurrentCityId, _armor.Id, ObtainType.Resources, materials, armors);
	}
}
