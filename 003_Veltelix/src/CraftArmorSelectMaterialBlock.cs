using System.Collections.Generic;
using Braredex.Vikings.Server.API.Dictionary;
using EZData;
using UnityEngine;

/// <summary>
/// The armor being crafted and its four material slots; a tap on a slot raises ClickEvent with the
/// slot and the choices. After a craft the armor made is shown (SetResult) until the next one.
/// </summary>
public class CraftArmorSelectMaterialBlock : DynamicControl
{
	private static readonly MaterialSlot[] Slots = { MaterialSlot.One, MaterialSlot.Two, MaterialSlot.There, MaterialSlot.Four };

	protected readonly DictionaryInfo.Armor _armor;
	private Dictionary<MaterialSlot, ICraftSelected> _selected = new Dictionary<MaterialSlot, ICraftSelected>();
	private readonly Property<Texture2D> _privateArmorImageProperty = new Property<Texture2D>();
	private readonly Property<string> _privateArmorNameProperty = new Property<string>();
	private readonly Property<string> _privateResultProperty = new Property<string>();
	private readonly Property<bool> _privateResultVisibleProperty = new Property<bool>();
	private readonly Property<string>[] _slotIcons = { new Property<string>(), new Property<string>(), new Property<string>(), new Property<string>() };
	private readonly Property<bool>[] _slotEnabled = { new Property<bool>(), new Property<bool>(), new Property<bool>(), new Property<bool>() };

	public CraftArmorSelectMaterialBlock(DictionaryInfo.Armor armor)
		: base("BuildingsPanel/Blacksmith/Craft/CraftArmorPanel/SelectMaterialBlock")
	{
		_armor = armor;
	}

	public event Parameter2Handler<MaterialSlot, Dictionary<MaterialSlot, ICraftSelected>> ClickEvent;

	public Property<Texture2D> ArmorImageProperty { get { return _privateArmorImageProperty; } }

	public Property<string> ArmorNameProperty { get { return _privateArmorNameProperty; } }
	public string ArmorName { get { return ArmorNameProperty.GetValue(); } set { ArmorNameProperty.SetValue(value); } }

	public Property<string> ResultProperty { get { return _privateResultProperty; } }
	public string Result { get { return ResultProperty.GetValue(); } set { ResultProperty.SetValue(value); } }

	public Property<bool> ResultVisibleProperty { get { return _privateResultVisibleProperty; } }
	public bool ResultVisible { get { return ResultVisibleProperty.GetValue(); } set { ResultVisibleProperty.SetValue(value); } }

	public Property<string> Slot1IconProperty { get { return _slotIcons[0]; } }
	public Property<string> Slot2IconProperty { get { return _slotIcons[1]; } }
	public Property<string> Slot3IconProperty { get { return _slotIcons[2]; } }
	public Property<string> Slot4IconProperty { get { return _slotIcons[3]; } }
	public Property<bool> Slot1EnabledProperty { get { return _slotEnabled[0]; } }
	public Property<bool> Slot2EnabledProperty { get { return _slotEnabled[1]; } }
	public Property<bool> Slot3EnabledProperty { get { return _slotEnabled[2]; } }
	public Property<bool> Slot4EnabledProperty { get { return _slotEnabled[3]; } }

	protected override void CreateControls()
	{
		base.CreateControls();
		ArmorName = (string)Language.Armors.Armors_Name[_armor.Id];
		SetImage(ArmorImageProperty, _armor.IconURL);
	}

	/// <summary>
	/// Shows the choices of the slots; enabled tells how many of each class the player holds.
	/// </summary>
	public void UpdatePercentage(Dictionary<MaterialSlot, ICraftSelected> selected, Dictionary<MaterialClassType, int> enabled)
	{
		_selected = selected;
		for (int i = 0; i < Slots.Length; i++)
		{
			ICraftSelected choice;
			bool has = selected.TryGetValue(Slots[i], out choice);
			_slotIcons[i].SetValue(has ? choice.IconUrl : string.Empty);
			_slotEnabled[i].SetValue(has && choice.Enabled);
		}
	}

	/// <summary>
	/// The slot tapped: index 0 to 3, as the slot buttons pass it.
	/// </summary>
	public void SlotClick(object index)
	{
		MaterialSlot slot = Slots[(int)index];
		if (_selected.ContainsKey(slot) && ClickEvent != null)
			ClickEvent(slot, _selected);
	}

	public void SetResult(Data.ArmorData armor)
	{
		Result = string.Format("{0} ({1})", (string)Language.Armors.Armors_Name[armor.Id], (string)Language.Armors.Armors_Types[(int)armor.ClassType]);
		ResultVisible = true;
		CraftCurrentArmor();
	}

	public void ClearResult()
	{
		ResultVisible = false;
		Result = string.Empty;
	}

	/// <summary>
	/// The moment an armor comes out of the forge; the game's version plays its effect.
	/// </summary>
	public virtual void CraftCurrentArmor()
	{
	}
}
