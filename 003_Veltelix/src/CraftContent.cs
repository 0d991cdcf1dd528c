/*
 * Lists the enabled dictionary armors of one protection type and category in a scroll, sorted by
 * minimum hero level, and opens an armor's craft panel when its row is tapped. CreateControls
 * builds the scroll and then selects the head, usual tab. Each later SelectTab call clears the
 * scroll and rebuilds its rows. A SelectTab call made before CreateControls only sets the tab
 * properties and caption, and CreateControls then resets them to that default.
 */
using System.Collections.Generic;
using Braredex.Vikings.Server.API.Dictionary;
using EZData;

/// <summary>
/// The craft tab of the forge: the armors that can be made for one slot kind and one category
/// (SelectTab), the hero's by default. A tap opens the armor's craft panel for Data.HumanProvider.
/// </summary>
public class CraftContent : BuildingContentControl
{
	protected Scroll _scroll;
	private readonly Property<string> _privateSlotNameProperty = new Property<string>();

	public CraftContent()
		: base("EmptyControlWithBackground")
	{
	}

	public ProtectionType ProtectionType { get; private set; }

	public ArmorCategory Category { get; private set; }

	public Property<string> SlotNameProperty { get { return _privateSlotNameProperty; } }
	public string SlotName { get { return SlotNameProperty.GetValue(); } set { SlotNameProperty.SetValue(value); } }

	protected override void CreateControls()
	{
		base.CreateControls();
		_scroll = AddChild(new Scroll());
		SelectTab(ProtectionType.Head, ArmorCategory.Usual);
	}

	/// <summary>
	/// Shows the armors of the slot kind and category.
	/// </summary>
	public void SelectTab(ProtectionType protectionType, ArmorCategory category)
	{
		ProtectionType = protectionType;
		Category = category;
		SlotName = Helper.GetLocalizedProtectionType((int)protectionType);
		// Before CreateControls there is no scroll yet, so only the tab state and caption change.
		if (_scroll == null)
			return;
		// Rows of the previous tab are dropped before the new list is built.
		_scroll.CleanChilds();
		var armors = new List<DictionaryInfo.Armor>();
		foreach (DictionaryInfo.Armor armor in CoreBase.Game.Dictionary.Armors.Values)
		{
			if (armor.Enabled && armor.ProtectionType == protectionType && armor.Category == category)
				armors.Add(armor);
		}
		// Sorts ascending by MinHeroLevel, so armors needing levels 5, 1 and 3 are listed as 1, 3,
		// 5. List.Sort is not stable, so armors with equal levels may come in any order.
		armors.Sort((a, b) => a.MinHeroLevel.CompareTo(b.MinHeroLevel));
		foreach (DictionaryInfo.Armor armor in armors)
			_scroll.AddChild(new Row(armor));
		// An empty result shows the forge's no-equipment message instead of rows.
		if (armors.Count == 0)
			_scroll.AddChild(new MessageBlock(Language.Forge_Dialog.NoEquipment));
	}

	private class Row : DynamicControl
	{
		private readonly DictionaryInfo.Armor _armor;
		private readonly Property<string> _privateNameProperty = new Property<string>();
		private readonly Property<UnityEngine.Texture2D> _privateImageProperty = new Property<UnityEngine.Texture2D>();

		public Row(DictionaryInfo.Armor armor)
			: base("BuildingsPanel/Blacksmith/Craft/CraftArmorItem")
		{
			_armor = armor;
			// The name is looked up by armor id at construction, while the icon waits for
			// CreateControls.
			Name = (string)Language.Armors.Armors_Name[armor.Id];
		}

		public Property<string> NameProperty { get { return _privateNameProperty; } }
		public string Name { get { return NameProperty.GetValue(); } set { NameProperty.SetValue(value); } }

		public Property<UnityEngine.Texture2D> ImageProperty { get { return _privateImageProperty; } }

		protected override void CreateControls()
		{
			base.CreateControls();
			SetImage(ImageProperty, _armor.IconURL);
		}

		public void Click()
		{
			// Passes both flags as false and the provider of this row's own Data, or null when the
			// row has no Data.
			PanelManager.OpenCraftArmorPanel(_armor, false, false, Data != null ? Data.HumanProvider : null);
		}
	}
}
