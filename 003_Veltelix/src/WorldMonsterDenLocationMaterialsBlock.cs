/*
 * Lists the materials a monster den location can drop as MonsterItem children. Each item is
 * registered as a target of a hint that is passed in from outside, and clicking an item shows its
 * description in that hint. Dens at level 7 show at most three items, plus a "show all" button and
 * a "+N" counter that open the boss lair info dialog. Dens at other levels show at most five
 * items.
 */
using System;
using System.Collections.Generic;
using EZData;
using Braredex.Vikings.Server.API;
using UnityEngine;

public class WorldMonsterDenLocationMaterialsBlock : DialogControl
{
	/// <summary>
	/// The isBoss flag only chooses which prefab path is loaded.
	/// </summary>
	public WorldMonsterDenLocationMaterialsBlock(HintControl hint, bool isBoss = false) : base(isBoss ? "World/MonsterDen/BossMonsterDenLocationMaterialsBlock" : "World/MonsterDen/MonsterDenLocationMaterialsBlock")
	{
		this._hint = hint;
	}

	public Property<string> CaptionProperty
	{
		get
		{
			return this._privateCaptionProperty;
		}
	}

	public string Caption
	{
		get
		{
			return this.CaptionProperty.GetValue();
		}
		set
		{
			this.CaptionProperty.SetValue(value);
		}
	}

	public Collection<MonsterItem> Skins
	{
		get
		{
			return this._privateSkins;
		}
	}

	public Property<bool> IsMoreButtonVisibleProperty
	{
		get
		{
			return this._privateIsMoreButtonVisibleProperty;
		}
	}

	public bool IsMoreButtonVisible
	{
		get
		{
			return this.IsMoreButtonVisibleProperty.GetValue();
		}
		set
		{
			this.IsMoreButtonVisibleProperty.SetValue(value);
		}
	}

	public Property<bool> IsMoreCounterVisibleProperty
	{
		get
		{
			return this._privateIsMoreCounterVisibleProperty;
		}
	}

	public bool IsMoreCounterVisible
	{
		get
		{
			return this.IsMoreCounterVisibleProperty.GetValue();
		}
		set
		{
			this.IsMoreCounterVisibleProperty.SetValue(value);
		}
	}

	public Property<string> MoreCountProperty
	{
		get
		{
			return this._privateMoreCountProperty;
		}
	}

	public string MoreCount
	{
		get
		{
			return this.MoreCountProperty.GetValue();
		}
		set
		{
			this.MoreCountProperty.SetValue(value);
		}
	}

	public Property<string> MoreButtonTextProperty
	{
		get
		{
			return this._privateMoreButtonTextProperty;
		}
	}

	public string MoreButtonText
	{
		get
		{
			return this.MoreButtonTextProperty.GetValue();
		}
		set
		{
			this.MoreButtonTextProperty.SetValue(value);
		}
	}

	public override Transform ContentTransform
	{
		get
		{
			// Level 7 content goes under "MoreContainer" and other levels go under "Container". If
			// the named child is absent, children attach to the root transform.
			Transform transform = (base.Data.WorldLocation.Data.Level != 7) ? Instance.transform.Find("Container") : Instance.transform.Find("MoreContainer");
			if (transform == null)
			{
				return Instance.transform;
			}
			return transform;
		}
	}

	public override void Clean()
	{
		base.Clean();
		if (this._hint != null)
		{
			this._hint.Clean();
		}
		this._hint = null;
	}

	protected override void CreateControls()
	{
		base.CreateControls();
		var data = base.Data.WorldLocation.Data;
		HumanDataProvider humanDataProvider = HumanDataProvider.Create(data.LocationKind);
		this.Caption = humanDataProvider.TextProvider.MonsterAccessMaterialInLair;
		// Maps each hint target id to its item, so ItemClickHandler can find the clicked item from
		// the hint's active target.
		this._items = new Dictionary<int, MonsterItem>();
		this._layoutType = LayoutType.Horizontal;
		if (data.Level == 7)
		{
			this.MoreButtonText = Language.Common.ShowAllBtn;
			for (int i = 0; i < data.MonsterPresents.Count; i++)
			{
				MonsterItem monsterItem = new MonsterItem(data.MonsterPresents[i], true);
				base.AddChild(monsterItem, -1);
				this._hint.RegisterTarget(monsterItem.Instance, monsterItem.Instance, this, new Action(this.ItemClickHandler), null, 5f, -1, -1);
				// The id is read from the hint's last target, which relies on RegisterTarget
				// having just appended this item's target.
				this._items.Add(this._hint.Targets[this._hint.Targets.Count - 1].Id, monsterItem);
				// The break comes after the add, so when i reaches 2 the loop stops after the
				// third item; at most three items are shown.
				if (i >= 2)
				{
					break;
				}
			}
			// Example: 5 materials show three items and a counter of "+2".
			if (data.MonsterPresents.Count > 3)
			{
				this.IsMoreButtonVisible = true;
				this.IsMoreCounterVisible = true;
				this.MoreCount = string.Format("+{0}", data.MonsterPresents.Count - 3);
			}
		}
		else
		{
			for (int j = 0; j < data.MonsterPresents.Count; j++)
			{
				MonsterItem monsterItem2 = new MonsterItem(data.MonsterPresents[j], false);
				base.AddChild(monsterItem2, -1);
				this._hint.RegisterTarget(monsterItem2.Instance, monsterItem2.Instance, this, new Action(this.ItemClickHandler), null, 5f, -1, -1);
				this._items.Add(this._hint.Targets[this._hint.Targets.Count - 1].Id, monsterItem2);
				// Stops after the fifth item (j = 4) for dens that are not level 7.
				if (j >= 4)
				{
					break;
				}
			}
		}
	}

	public void MoreClick()
	{
		PanelData panelData = new PanelData();
		panelData.WorldLocation = base.Data.WorldLocation;
		// Opens the boss lair info dialog, resolved through IoCSetup, for the same world location.
		PanelManager.Instance.OpenPanel(IoCSetup.ResolveType<BossLairInfoDialog>(), panelData, -1f);
	}

	private void ItemClickHandler()
	{
		// Clean sets the hint to null, so a click that arrives after cleanup does nothing.
		if (this._hint == null)
		{
			return;
		}
		// The active target must be one registered in CreateControls, because the dictionary
		// indexer throws for an unknown id.
		MonsterItem monsterItem = this._items[this._hint.ActiveTarget.Id];
		PanelData panelData = new PanelData();
		panelData.Set("text", "[FFE49C]" + DataHelper.GetPresentDescription(monsterItem.PresentData) + "[-]");
		this._hint.SetData(panelData);
	}

	private HintControl _hint;

	private Dictionary<int, MonsterItem> _items;

	private readonly Property<string> _privateCaptionProperty = new Property<string>();

	private readonly Collection<MonsterItem> _privateSkins = new Collection<MonsterItem>(false);

	private readonly Property<bool> _privateIsMoreButtonVisibleProperty = new Property<bool>();

	private readonly Property<bool> _privateIsMoreCounterVisibleProperty = new Property<bool>();

	private readonly Property<string> _privateMoreCountProperty = new Property<string>();

	private readonly Property<string> _privateMoreButtonTextProperty = new Property<string>();
}
