/*
 * Binding context for one counselor armor slot, numbered 1 to 6. The constructor maps the slot
 * number to a protection type and a sprite name. UpdateData then sets the locked, empty-back and
 * obtained flags and loads the armor icon and class background through a per-slot image loader.
 * Views call Click, which raises Clicked with this context. Subclasses can override ApplySlotIcon,
 * Click and Clean, and being a subclass also changes EffectEnabled for locked or empty slots.
 */
using System;
using DictionaryInfo;
using EZData;
using Braredex.Vikings.Server.API.Dictionary;
using UnityEngine;
using Data;

public class CounselorArmorSlotContext : Context
{
	protected DynamicImageLoader _imageLoader;
	private readonly Property<Texture2D> _privateImageProperty = new Property<Texture2D>();
	
	private readonly Property<bool> _privateBackVisibleProperty = new Property<bool>();
	
	private readonly Property<bool> _privateLockedProperty = new Property<bool>();
	
	private readonly Property<Texture2D> _privateClassTypeProperty = new Property<Texture2D>();
	
	private readonly Property<string> _privateSlotIconSpriteProperty = new Property<string>();
	
	private readonly Property<bool> _privateIsObtainedProperty = new Property<bool>();

	public CounselorArmorSlotContext(Counselor counselor, int slotId)
	{
		SlotId = slotId;
		Counselor = counselor;

		// The loader key is "armorSlotImageLoader" plus the slot number; for example, slot 3 gives
		// "armorSlotImageLoader3", so each slot has its own key.
		_imageLoader = new DynamicImageLoader(()=>"armorSlotImageLoader" + SlotId);

		// Slots 5 and 6 both map to Ring, and any number outside 1 to 6 falls back to Jacket.
		switch (SlotId)
		{
			case 1:
				ProtectionType = ProtectionType.Helmet;
			break;
			case 2:
				ProtectionType = ProtectionType.Jacket;
			break;
			case 3:
				ProtectionType = ProtectionType.Boots;
			break;
			case 4:
				ProtectionType = ProtectionType.Shield;
			break;
			case 5:
				ProtectionType = ProtectionType.Ring;
			break;
			case 6:
				ProtectionType = ProtectionType.Ring;
			break;
			default:
				ProtectionType = ProtectionType.Jacket;
			break;
		}
		
		// Virtual call made from the constructor, so a subclass override runs before that
		// subclass's own constructor body.
		ApplySlotIcon();
	}
	
	public int SlotId { get; private set; }
	
	public ProtectionType ProtectionType { get; private set; }
	
	public Counselor Counselor { get; private set; }
	
	public CounselorData CounselorData { get; protected set; }
	
	/// <summary>
	/// Set only by UpdateData. It is true for a filled slot. For a locked or empty slot it is true
	/// only when this object's type is exactly this class.
	/// </summary>
	public bool EffectEnabled { get; private set; }
	
	public Property<Texture2D> ImageProperty
	{
		get
		{
			return _privateImageProperty;
		}
	}
	
	public Texture2D Image
	{
		get
		{
			return ImageProperty.GetValue();
		}
		set
		{
			ImageProperty.SetValue(value);
		}
	}
	
	public Property<bool> BackVisibleProperty
	{
		get
		{
			return _privateBackVisibleProperty;
		}
	}
	
	public bool BackVisible
	{
		get
		{
			return BackVisibleProperty.GetValue();
		}
		set
		{
			BackVisibleProperty.SetValue(value);
		}
	}
	
	public Property<bool> LockedProperty
	{
		get
		{
			return _privateLockedProperty;
		}
	}
	
	public bool Locked
	{
		get
		{
			return LockedProperty.GetValue();
		}
		set
		{
			LockedProperty.SetValue(value);
		}
	}
	
	public Property<Texture2D> ClassTypeProperty
	{
		get
		{
			return _privateClassTypeProperty;
		}
	}
	
	public Texture2D ClassType
	{
		get
		{
			return ClassTypeProperty.GetValue();
		}
		set
		{
			ClassTypeProperty.SetValue(value);
		}
	}
	
	public Property<string> SlotIconSpriteProperty
	{
		get
		{
			return _privateSlotIconSpriteProperty;
		}
	}
	
	public string SlotIconSprite
	{
		get
		{
			return SlotIconSpriteProperty.GetValue();
		}
		set
		{
			SlotIconSpriteProperty.SetValue(value);
		}
	}
	
	public Property<bool> IsObtainedProperty
	{
		get
		{
			return _privateIsObtainedProperty;
		}
	}
	
	public bool IsObtained
	{
		get
		{
			return IsObtainedProperty.GetValue();
		}
		set
		{
			IsObtainedProperty.SetValue(value);
		}
	}

	public virtual void Click()
	{
		if (Clicked != null)
			Clicked(this);
	}

	public event ParameterHandler<CounselorArmorSlotContext> Clicked;
	
	public virtual void Clean()
	{
	}

	public void UpdateData(CounselorData counselorData)
	{
		CounselorData = counselorData;
		
		// Obtained depends only on whether counselor data exists, not on the state of this slot.
		IsObtained = CounselorData != null;

		EffectEnabled = true;
		// Exact type test, so any subclass, such as the enemy slot context, gets false here.
		bool isErrorSlot = GetType() == typeof(CounselorArmorSlotContext);

		ArmorData armorData = null;

		// No data, or the slot is not opened yet: mark it locked and clear both images.
		// BackVisible keeps whatever value it had before on this path.
		if (CounselorData == null || !CounselorData.OpenedSlots.Contains(SlotId))
		{
			Locked = true;
			
			_imageLoader.SetImage(ImageProperty, null);
			_imageLoader.SetImage(ClassTypeProperty, null);
			EffectEnabled = isErrorSlot;
			
			return;
		}

		Locked = false;
		
		// A missing key leaves armorData null, and that case is handled below as an empty slot.
		CounselorData.ArmorInSlots.TryGetValue(SlotId, out armorData);
		
		if (armorData == null)
		{
			BackVisible = true;
			
			_imageLoader.SetImage(ImageProperty, null);
			_imageLoader.SetImage(ClassTypeProperty, null);
			EffectEnabled = isErrorSlot;
			
			return;
		}
		
		// Filled slot: Locked is false, the back is hidden and EffectEnabled stays true.
		BackVisible = false;
		
		_imageLoader.SetImage(ImageProperty, CoreBase.Game.Dictionary.Armors[armorData.Id].IconURL);
		// The resource name ends with the numeric armor class value; for example, class value 2
		// gives "material_background2".
		_imageLoader.SetImageFromResource(ClassTypeProperty, "materialClassBackground/material_background" + (int) armorData.ClassType);
	}
	
	protected virtual void ApplySlotIcon()
	{
		switch (SlotId)
		{
			case 1:
				SlotIconSprite = "shlem";
			break;
			case 2:
				SlotIconSprite = "dospeh";
			break;
			case 3:
				SlotIconSprite = "sapogy";
			break;
			case 4:
				SlotIconSprite = "weapon";
			break;
			case 5:
				SlotIconSprite = "kolco";
			break;
			case 6:
				SlotIconSprite = "kolco";
			break;
			default:
				// Unknown slot numbers get no sprite, even though the constructor still assigns
				// them Jacket.
				SlotIconSprite = string.Empty;
			break;
		}
	}
}
