/*
 * Fills a scroll with one row for each of the user's armor pieces that match the panel data's
 * armor id, or with a message when none match. Each row's Click reads the selection callback at
 * click time, closes the panel and then hands the chosen piece to that callback.
 */
using System.Collections.Generic;
using EZData;

/// <summary>
/// The player's pieces of one armor (Data "armorId") that a craft may take in; choosing one hands
/// it to Data "onSelect" and closes the panel.
/// </summary>
public class SelectArmorToCraftContent : DynamicControl
{
	protected Scroll _scroll;

	public SelectArmorToCraftContent()
		: base("EmptyControlWithBackground")
	{
		IsFlexibleWidth = IsFlexibleHeight = true;
	}

	protected override void CreateControls()
	{
		base.CreateControls();
		_scroll = AddChild(new Scroll());
		int armorId = Data.Get<int>("armorId");
		var pieces = new List<Data.ArmorData>();
		foreach (Data.ArmorData armor in CoreBase.Game.User.Armor.Values)
		{
			if (armor.Id == armorId)
				pieces.Add(armor);
		}
		// Sorts by ClassType in descending order (b compared to a), so classes 1, 3, 2 come out as
		// 3, 2, 1; List.Sort is unstable, so pieces of equal class may come in any order.
		pieces.Sort((a, b) => b.ClassType.CompareTo(a.ClassType));
		foreach (Data.ArmorData armor in pieces)
			_scroll.AddChild(new Row(armor));
		// The message appears only when no piece matched.
		if (pieces.Count == 0)
			_scroll.AddChild(new MessageBlock(Language.Forge_Dialog.NoEquipment));
	}

	private class Row : DynamicControl
	{
		private readonly Data.ArmorData _armor;
		private readonly Property<string> _privateNameProperty = new Property<string>();

		public Row(Data.ArmorData armor)
			: base("BuildingsPanel/Blacksmith/Craft/SelectArmorToCraftItem")
		{
			_armor = armor;
			// The name and the type come from localized tables, indexed by the armor id and by the
			// class as an int.
			Name = string.Format("{0} ({1})", (string)Language.Armors.Armors_Name[armor.Id], (string)Language.Armors.Armors_Types[(int)armor.ClassType]);
		}

		public Property<string> NameProperty { get { return _privateNameProperty; } }
		public string Name { get { return NameProperty.GetValue(); } set { NameProperty.SetValue(value); } }

		public void Click()
		{
			// The callback is read before the panel closes and is called after it closes; without
			// a callback the panel still closes.
			ParameterHandler<Data.ArmorData> onSelect = Data.Get<ParameterHandler<Data.ArmorData>>("onSelect");
			PanelManager.Back();
			if (onSelect != null)
				onSelect(_armor);
		}
	}
}
