using EZData;

/// <summary>
/// An armor's tile in the storehouse and the inventories: name, icon, class and whether it is worn;
/// a tap opens its details. OnArmorChanged fires when the armor changes (jewels, wearer, removal).
/// </summary>
public class JewelryArmorItem : DynamicControl
{
	private readonly Property<string> _privateNameProperty = new Property<string>();
	private readonly Property<string> _privateClassNameProperty = new Property<string>();
	private readonly Property<bool> _privateIsDressedProperty = new Property<bool>();
	private readonly Property<UnityEngine.Texture2D> _privateImageProperty = new Property<UnityEngine.Texture2D>();

	public JewelryArmorItem(Data.ArmorData armorData, DictionaryInfo.Armor armor)
		: base("BuildingsPanel/Blacksmith/Storage/JewelryArmorItem")
	{
		ArmorData = armorData;
		Armor = armor;
	}

	public event EmptyHandler OnArmorChanged;

	public Data.ArmorData ArmorData { get; private set; }

	public DictionaryInfo.Armor Armor { get; private set; }

	/// <summary>
	/// The hero or counselor the armor is chosen for; null in the storehouse.
	/// </summary>
	public HumanDataProvider HumanProvider { get; set; }

	public Property<string> NameProperty { get { return _privateNameProperty; } }
	public string Name { get { return NameProperty.GetValue(); } set { NameProperty.SetValue(value); } }

	public Property<string> ClassNameProperty { get { return _privateClassNameProperty; } }
	public string ClassName { get { return ClassNameProperty.GetValue(); } set { ClassNameProperty.SetValue(value); } }

	public Property<bool> IsDressedProperty { get { return _privateIsDressedProperty; } }
	public bool IsDressed { get { return IsDressedProperty.GetValue(); } set { IsDressedProperty.SetValue(value); } }

	public Property<UnityEngine.Texture2D> ImageProperty { get { return _privateImageProperty; } }

	protected override void CreateControls()
	{
		base.CreateControls();
		Name = (string)Language.Armors.Armors_Name[ArmorData.Id];
		ClassName = (string)Language.Armors.Armors_Types[(int)ArmorData.ClassType];
		// In the storehouse the wearer is whoever the armor suits, as the armor's details find him.
		HumanDataProvider wearer = HumanProvider ?? HumanDataProvider.GetSuitableForArmorData(Armor, ArmorData);
		IsDressed = wearer != null && wearer.EquipArmors.List.Exists(a => a.UniqueId == ArmorData.UniqueId);
		SetImage(ImageProperty, Armor.IconURL);
		CoreBase.Game.CraftManager.ArmorChanged += ArmorChangedHandler;
	}

	public override void Clean()
	{
		CoreBase.Game.CraftManager.ArmorChanged -= ArmorChangedHandler;
		base.Clean();
	}

	public void Click()
	{
		PanelManager.OpenStorehouseArmorPanel(HumanProvider, ArmorData, Armor, Data != null ? Data.Get<int>("slotId") : 0,
			Data != null && Data.Get<bool>("retunToHeroScreen"));
	}

	private void ArmorChangedHandler(UpdateTypes type, Data.ArmorData data)
	{
		if (data != null && data.UniqueId == ArmorData.UniqueId && OnArmorChanged != null)
			OnArmorChanged();
	}
}
