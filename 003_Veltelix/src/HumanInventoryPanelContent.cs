/*
 * Builds a scrollable list of the user's armor items that suit one protection type, and rebuilds
 * it whenever the human's armor or the craft manager's armor changes. CreateControls reads the
 * protection type and the provider, fills the list, and then subscribes to both events. Clean
 * unsubscribes the two handlers. Items are grouped by material class, ordered from Legendary down
 * to Simple, and sorted by localized name within each class. Subclasses decide suitability and add
 * the human's own armors first. When no suitable item appears, a warning control is added instead
 * of a list.
 */
using DictionaryInfo;
using EZData;
using Braredex.Vikings.Server.API.Dictionary;
using System.Collections.Generic;

public abstract class HumanInventoryPanelContent : BackgroundControl
{
	protected Scroll _scroll;
	protected HeroInventoryWarning _warning;
	protected ProtectionType _protectionType;
	/// <summary>
	/// Holds the items currently shown, so each one can be cleaned on a rebuild.
	/// </summary>
	protected readonly List<JewelryArmorItem> _items = new List<JewelryArmorItem>();

	public HumanInventoryPanelContent(string prefabName = "BackgroundControl") : base(0, prefabName)
	{
	}

	public HumanDataProvider HumanProvider
	{
		get;
		protected set;
	}

	protected override void CreateControls()
	{
		base.CreateControls();
		_protectionType = GetData<ProtectionType>("protectionType");
		HumanProvider = Data.HumanProvider;
		CreateItems();
		HumanProvider.ArmorChanged += ArmorChangedHandler;
		CoreBase.Game.CraftManager.ArmorChanged += CraftManagerOnArmorChanged;
	}

	public override void Clean()
	{
		base.Clean();
		HumanProvider.ArmorChanged -= ArmorChangedHandler;
		CoreBase.Game.CraftManager.ArmorChanged -= CraftManagerOnArmorChanged;
	}

	private void ArmorChangedHandler()
	{
		RemoveItems();
		CreateItems();
	}

	private void CraftManagerOnArmorChanged(UpdateTypes type, Data.ArmorData data)
	{
		RemoveItems();
		CreateItems();
	}

	/// <summary>
	/// Tears down every child, item, scroll and warning before CreateItems runs again, so a rebuild
	/// starts from an empty control.
	/// </summary>
	private void RemoveItems()
	{
		CleanChilds();
		foreach(JewelryArmorItem item in _items)
		{
			item.Clean();
		}
		_items.Clear();
		if (_scroll != null)
		{
			_scroll.Clean();
			_scroll = null;
		}
		if (_warning != null)
		{
			_warning.Clean();
			_warning = null;
		}
		Update();
	}

	private void CreateItems()
	{
		AddTopControl();
		AddHumanArmors();
		// Buckets the user's armor by class using the enum comparer. A class with no armor gets no
		// key, which is why each class is checked with ContainsKey below.
		var map = new Dictionary<MaterialClassType, List<Data.ArmorData>>(EnumComparer.MaterialClassType);
		foreach(var pair in CoreBase.Game.User.Armor)
		{
			if(!map.ContainsKey(pair.Value.ClassType))
			{
				map.Add(pair.Value.ClassType, new List<Data.ArmorData>());
			}
			map[pair.Value.ClassType].Add(pair.Value);
		}
		foreach(var pair in map)
		{
			// Within a class, armors sort alphabetically by their localized name from the Armors
			// table.
			pair.Value.Sort((a, b) => 
				string.Compare((string)Language.Armors.Armors_Name[a.Id], (string)Language.Armors.Armors_Name[b.Id]));
		}
		if (map.ContainsKey(MaterialClassType.Legendary))
		{
			AddArmors(map[MaterialClassType.Legendary]);
		}
		if (map.ContainsKey(MaterialClassType.Epic))
		{
			AddArmors(map[MaterialClassType.Epic]);
		}
		if (map.ContainsKey(MaterialClassType.Magic))
		{
			AddArmors(map[MaterialClassType.Magic]);
		}
		if (map.ContainsKey(MaterialClassType.Unusual))
		{
			AddArmors(map[MaterialClassType.Unusual]);
		}
		if (map.ContainsKey(MaterialClassType.Usual))
		{
			AddArmors(map[MaterialClassType.Usual]);
		}
		if (map.ContainsKey(MaterialClassType.Simple))
		{
			AddArmors(map[MaterialClassType.Simple]);
		}
		// _items counts only armors that passed IsSuitable.
		if(_items.Count == 0)
		{
			CreateWaring();
		}
		AddBottomSpacing();
		Update();
	}

	protected virtual void AddTopControl()
	{
		AddChild(new VBorderSpacingControl(15));
	}

	protected virtual void AddBottomSpacing()
	{
		AddChild(new VBorderSpacingControl(15));
	}

	protected virtual void AddBetweenItemsSpacing()
	{
		_scroll.AddChild(new VBorderSpacingControl(7));
	}

	private void AddArmors(IEnumerable<Data.ArmorData> list)
	{
		foreach(Data.ArmorData value in list)
		{
			TryToCreateItem(value);
		}
	}

	protected void TryToCreateItem(Data.ArmorData data)
	{
		Armor armor = CoreBase.Game.Dictionary.Armors[data.Id];
		if(IsSuitable(armor))
		{
			// The first suitable armor creates the scroll lazily, so when nothing matches no
			// scroll exists.
			if(_scroll == null)
			{
				_scroll = new Scroll();
				AddChild(_scroll);
			}
			CreateItem(data, armor);
		}
	}

	private void CreateItem(Data.ArmorData value, Armor armor)
	{
		var item = IoCSetup.Resolve<JewelryArmorItem>(value, armor);
		item.HumanProvider = HumanProvider;
		_scroll.AddChild(item);
		// A spacer follows every item, including the last one.
		AddBetweenItemsSpacing();
		_items.Add(item);
	}

	protected virtual void CreateWaring()
	{
		_warning = IoCSetup.Resolve<HeroInventoryWarning>(_protectionType);
		AddChild(_warning);
	}

	protected abstract bool IsSuitable(Armor armor);

	protected abstract void AddHumanArmors();
}
