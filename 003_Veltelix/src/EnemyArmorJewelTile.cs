/*
 * Shows one stone slot of an armor piece: whether the armor's class allows that slot, which stone
 * sits in it, and the stone's name, class text, icon and class colour, with placeholder text
 * otherwise. CreateControls finds the MaterialClass sprite and then calls UpdateView. UpdateView
 * resets every visual to empty, decides availability from the class's slot count, and then scans
 * the armor's stones for one whose SlotId equals this tile's id. InfoClick reuses the stone, class
 * and slot captured by the last UpdateView to open the jewelry information dialog, and does
 * nothing for an empty slot.
 */
using System.Collections.Generic;
using Braredex.Vikings.Server.API.Dictionary;

/// <summary>Класс элемента слота джевела</summary>
public class EnemyArmorJewelTile : DynamicControl
{
	/// <summary>
	/// One-based slot number, compared with both the class's StoneSlotCount and each stone's
	/// SlotId.
	/// </summary>
	readonly int _id;
	UISprite _classSprite;
	/// <summary>
	/// Set by UpdateView and read by InfoClick; it is null while the slot holds no stone.
	/// </summary>
	protected DictionaryInfo.Stone _currentStone;
	MaterialClassType _currentType;
	private Data.ArmorData _armorData;

	/// <summary>Конструктор</summary>
	public EnemyArmorJewelTile(int id, Data.ArmorData armorData)
		: base("BuildingsPanel/Jewelry/Inlay/EnemyJewelTile")
	{
		_id = id;
		_armorData = armorData;
	}

	private readonly EZData.Property<bool> _privateIsEmptyProperty = new EZData.Property<bool>();
	/// <summary>Доступ к PrivateIsEmpty</summary>
	public EZData.Property<bool> IsEmptyProperty
	{
		get { return _privateIsEmptyProperty; }
	}

	/// <summary>IsEmpty</summary>
	public bool IsEmpty
	{
		get { return IsEmptyProperty.GetValue(); }
		set { IsEmptyProperty.SetValue(value); }
	}
	private readonly EZData.Property<bool> _privateEmptyProperty = new EZData.Property<bool>();
	/// <summary>Доступ к PrivateEmpty</summary>
	public EZData.Property<bool> EmptyProperty
	{
		get { return _privateEmptyProperty; }
	}

	/// <summary>Empty</summary>
	public bool Empty
	{
		get { return EmptyProperty.GetValue(); }
		set { EmptyProperty.SetValue(value); }
	}
	private readonly EZData.Property<string> _privateNameProperty = new EZData.Property<string>();
	/// <summary>Доступ к PrivateName</summary>
	public EZData.Property<string> NameProperty
	{
		get { return _privateNameProperty; }
	}

	/// <summary>Name</summary>
	public string Name
	{
		get { return NameProperty.GetValue(); }
		set { NameProperty.SetValue(value); }
	}
	private readonly EZData.Property<string> _privateQualityProperty = new EZData.Property<string>();
	/// <summary>Доступ к PrivateQuality</summary>
	public EZData.Property<string> QualityProperty
	{
		get { return _privateQualityProperty; }
	}

	/// <summary>Quality</summary>
	public string Quality
	{
		get { return QualityProperty.GetValue(); }
		set { QualityProperty.SetValue(value); }
	}
	private readonly EZData.Property<UnityEngine.Texture2D> _privateImageProperty = new EZData.Property<UnityEngine.Texture2D>();
	/// <summary>Доступ к PrivateImage</summary>
	public EZData.Property<UnityEngine.Texture2D> ImageProperty
	{
		get { return _privateImageProperty; }
	}

	/// <summary>Image</summary>
	public UnityEngine.Texture2D Image
	{
		get { return ImageProperty.GetValue(); }
		set { ImageProperty.SetValue(value); }
	}
	private readonly EZData.Property<UnityEngine.Texture2D> _privateMaterialClassProperty = new EZData.Property<UnityEngine.Texture2D>();
	/// <summary>Доступ к PrivateMaterialClass</summary>
	public EZData.Property<UnityEngine.Texture2D> MaterialClassProperty
	{
		get { return _privateMaterialClassProperty; }
	}

	/// <summary>MaterialClass</summary>
	public UnityEngine.Texture2D MaterialClass
	{
		get { return MaterialClassProperty.GetValue(); }
		set { MaterialClassProperty.SetValue(value); }
	}
	private readonly EZData.Property<string> _privateEnabledTextProperty = new EZData.Property<string>();
	/// <summary>Доступ к PrivateEnabledText</summary>
	public EZData.Property<string> EnabledTextProperty
	{
		get { return _privateEnabledTextProperty; }
	}

	/// <summary>EnabledText</summary>
	public string EnabledText
	{
		get { return EnabledTextProperty.GetValue(); }
		set { EnabledTextProperty.SetValue(value); }
	}
	/// <summary>
	/// IsEnabled reads and writes this property, so a binding for slot availability must use
	/// ValueProperty.
	/// </summary>
	private readonly EZData.Property<bool> _privateValueProperty = new EZData.Property<bool>();
	/// <summary>Доступ к PrivateValue</summary>
	public EZData.Property<bool> ValueProperty
	{
		get { return _privateValueProperty; }
	}

	/// <summary>IsEnabled</summary>
	public bool IsEnabled
	{
		get { return ValueProperty.GetValue(); }
		set { ValueProperty.SetValue(value); }
	}
	private readonly EZData.Property<string> _privateStoneBackgroundImageProperty = new EZData.Property<string>();
	/// <summary>Доступ к PrivateStoneBackgroundImage</summary>
	public EZData.Property<string> StoneBackgroundImageProperty
	{
		get { return _privateStoneBackgroundImageProperty; }
	}

	/// <summary>StoneBackgroundImage</summary>
	public string StoneBackgroundImage
	{
		get { return StoneBackgroundImageProperty.GetValue(); }
		set { StoneBackgroundImageProperty.SetValue(value); }
	}

	/// <summary>Создание элементов</summary>
	protected override void CreateControls()
	{
		base.CreateControls();

		// Looked up before UpdateView so the sprite's colour can be set there; the result may be
		// null, and UpdateView checks for that.
		_classSprite = FindAndGetComponent<UISprite>("MaterialClass");
		UpdateView(_armorData);
	}

	public virtual void UpdateView(Data.ArmorData armorData)
	{
		// Without an instance the call returns before anything changes, including the stored armor
		// data.
		if (Instance == null)
		{
			return;
		}
		_armorData = armorData;
		// Every visual is cleared first, so a tile reused for another armor does not keep the
		// previous stone's image, colour or name state.
		CleanTextures();
		SetImage(ImageProperty, null);
		SetImageFromResource(MaterialClassProperty, null);
		_currentStone = null;
		if (_classSprite)
		{
			// A zero-alpha colour makes the class sprite invisible until a stone supplies a real
			// colour.
			_classSprite.color = new UnityEngine.Color(0, 0, 0, 0);
		}
		IsEmpty = true;

		var count = CoreBase.Game.Dictionary.StoneAmounts[_armorData.ClassType];
		// For example, if StoneSlotCount is 3, tiles 1 to 3 are enabled and tile 4 is disabled.
		if (count.StoneSlotCount >= _id)
		{
			IsEnabled = true;
		}
		else
		{
			IsEnabled = false;
		}

		// The background is chosen from the slot number alone, so it is set even on disabled
		// slots.
		StoneBackgroundImage = GetStoneProviderBySlot(_id).StoneBackgroundImage;

		// The loop does not stop at the first match, so if two stones carry this SlotId, the later
		// one determines the view.
		foreach (var stone in _armorData.GetStones())
		{
			if (stone.SlotId == _id)
			{
				_currentStone = stone.Stone;
				_currentType = stone.ClassType;
				Name = GetItemName(stone);
				// The class text comes from the text provider of the stone's own provider, not
				// from the slot-based provider used above.
				Quality = StoneProvider.GetProviderByStone(_currentStone).TextProvider.ClassName(stone.ClassType);
				SetImageFromResource(MaterialClassProperty, "materialClassBackground/material_background" + (int)_currentType, true);
				UnityEngine.Color color;
				// The hex string from DataHelper is converted to a Unity colour before being
				// applied to the sprite.
				NguiColorBinding.HexToColor(DataHelper.GetMaterialClassTypeColor(stone.ClassType, false), out color);
				if (_classSprite)
				{
					_classSprite.color = color;
				}
				SetImage(ImageProperty, _currentStone.GetIconByLevel(stone.ClassType));
				IsEmpty = false;
			}
		}

		// EnabledText is written only for disabled or empty slots; an enabled slot with a stone
		// leaves the text as it was.
		if (!IsEnabled)
		{
			EnabledText = Language.Jewellery_Dialog.NotAvailable;
		}
		else if (IsEmpty)
		{
			EnabledText = Language.Jewellery_Dialog.Empty;
		}
	}

	protected StoneProvider GetStoneProviderBySlot(int slotId)
	{
		// Slot 4 uses the rune provider and every other slot number uses the jewel provider.
		return slotId == 4
			? StoneProvider.RuneProvider
			: StoneProvider.JewelProvider;
	}

	/// <summary>
	/// Virtual, so a subclass can show a different name than the stone's own.
	/// </summary>
	protected virtual string GetItemName(Data.ArmorStoneData item)
	{
		return item.Stone.Name;
	}

	/// <summary>Обработчик события щелчка мыши на элементе</summary>
	public void InfoClick()
	{
		// Empty slots have no stone to describe, so a click on one opens nothing.
		if (IsEmpty)
		{
			return;
		}

		// The dialog receives its state, stone, slot and class through these string keys, and the
		// armor data through ArmorData.
		var dialogState = new PanelData();
		dialogState.ArmorData = _armorData;
		dialogState.Set("state", JewelryInformationDialog.JewelryInformationState.Information);
		dialogState.Set("stone", _currentStone);
		dialogState.Set("stoneSlot", _id);
		dialogState.Set("class", _currentType);
		PanelManager.Instance.OpenPanel(typeof(JewelryInformationDialog), dialogState);
	}
}
