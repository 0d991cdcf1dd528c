/*
 * Shows the boosts of one subcategory as BoostItem controls in a scroll between a top and a bottom
 * border. CreateControls builds the scroll, fills it, restores its position and subscribes to user
 * boost changes. FillContent creates the items, may add a city skin item, then sorts them. Each
 * item is kept in _typeItems by BoostType, and its Repositioned event re-sorts the scroll. A boost
 * change of type Update refreshes only the matching items, while any other type clears and refills
 * the scroll.
 */
using System;
using System.Collections.Generic;
using Braredex.Vikings.Server.API.Dictionary;

public class BoostCategoryGroupTab : DynamicControl
{
	protected Scroll _scroll;
	protected readonly BoostSubcategory _subCategory;

	private IBoostPanelContentHelper _spacer;

	/// <summary>
	/// Maps each boost type to its item so boost changes can update single items; CreateItems
	/// replaces it on every fill.
	/// </summary>
	protected Dictionary<BoostType, BoostItem> _typeItems = new Dictionary<BoostType, BoostItem>(EnumComparer.BoostType);

	protected BoostCategoryGroupTab(BoostSubcategory subCategory)
	{
		_subCategory = subCategory;
		IsFlexibleHeight = IsFlexibleWidth = true;
	}

	protected override void CreateControls()
	{
		base.CreateControls();

		// The scroll must exist before FillContent, because AddBoostItem adds each item as its
		// child.
		_scroll = new Scroll();
		_scroll.DisableInvisibleItems = true;
		_scroll.ItemVisibleChanged += ItemVisibleChangedHandler;
		_spacer = IoCSetup.Resolve<IBoostPanelContentHelper>();

		_spacer.AddTopBorder(this);
		AddChild(_scroll);
		_spacer.AddBottomBorder(this);

		FillContent();

		_scroll.RestorePosition(_subCategory.ToString());

		CoreBase.Game.UserManager.BoostChanged += UserManagerOnBoostChanged;
	}

	public override void Clean()
	{
		if (_scroll != null)
		{
			_scroll.SavePosition(string.Empty);
		}

		_scroll = null;

		base.Clean();

		CoreBase.Game.UserManager.BoostChanged -= UserManagerOnBoostChanged;

		CleanBoostItems();
	}

	private void UserManagerOnBoostChanged(UpdateTypes updateType, List<BoostType> boostType)
	{
		// Update refreshes only types that already have an item and skips the rest; any other
		// update type rebuilds the whole list and keeps the scroll position.
		if (updateType == UpdateTypes.Update)
		{
			for (int i = 0; i < boostType.Count; i++)
			{
				BoostItem item = GetBoostItemByType(boostType[i]);
				if (item != null)
				{
					item.Update();
				}
			}
		}
		else if (_scroll != null)
		{
			_scroll.SavePosition(string.Empty);
			_scroll.CleanChilds();
			FillContent();
			_scroll.RestorePosition(string.Empty);
		}
	}

	protected void ItemOnRepositioned(BoostItem boostItem)
	{
		SortItems();
	}

	protected List<BoostType> GetBoosts()
	{
		if (!CoreBase.Game.Dictionary.BoostSubCategories.ContainsKey(_subCategory))
		{
			return new List<BoostType>();
		}

		return CoreBase.Game.Dictionary.BoostSubCategories[_subCategory];
	}

	// UPDATE CONTROLS ///////////////////////////////////
	private void FillContent()
	{
		// CreateItems runs first because it replaces _typeItems, which would drop a city skin item
		// added earlier; sorting runs last so every added item is ordered.
		CreateItems();
		TryAddCitySkinBoost();
		SortItems();
	}

	private void TryAddCitySkinBoost()
	{
		if (_subCategory != BoostSubcategory.Other)
		{
			return;
		}

		// Only the Other subcategory gets the city skin item, and only when the city already has a
		// skin or the user can buy it or has it active.
		if (CoreBase.Game.User.CurrentCity.BoostSkin == null &&
		    !DataHelper.UserCanBuyItemOrHaveActiveBoost(BoostType.CitySkin))
		{
			return;
		}

		CityBoostItem boostItem = IoCSetup.Resolve<CityBoostItem>();
		AddBoostItem(BoostType.CitySkin, boostItem);
	}

	protected virtual void CreateItems()
	{
		_typeItems = new Dictionary<BoostType, BoostItem>(EnumComparer.BoostType);

		foreach (BoostType boostType in GetBoosts())
		{
			if (boostType == BoostType.Na)
			{
				continue;
			}

			BoostCategory boostCategory;
			if (!CoreBase.Game.Dictionary.BoostCategories.TryGetValue(boostType, out boostCategory))
			{
				continue;
			}

			// A type is listed only when it is not Na, appears in both dictionaries with category
			// Boost, and the user can buy it or has it active.
			if (!CoreBase.Game.Dictionary.BoostTypes.ContainsKey(boostType) ||
			    boostCategory != BoostCategory.Boost)
			{
				continue;
			}

			if (!DataHelper.UserCanBuyItemOrHaveActiveBoost(boostType))
			{
				continue;
			}

			BoostItem boostItem = IoCSetup.Resolve<BoostItem>(boostType);
			AddBoostItem(boostType, boostItem);
		}
	}

	protected virtual void AddBoostItem(BoostType boostType, BoostItem item)
	{
		// Dictionary.Add throws on a key already present, so each type can be added once per fill.
		_typeItems.Add(boostType, item);
		item.Repositioned += ItemOnRepositioned;
		_scroll.AddChild(item);
	}

	private void CleanBoostItems()
	{
		foreach (BoostItem item in _typeItems.Values)
		{
			item.Repositioned -= ItemOnRepositioned;
		}

		_typeItems.Clear();
	}

	private BoostItem GetBoostItemByType(BoostType type)
	{
		BoostItem item;
		_typeItems.TryGetValue(type, out item);
		return item;
	}

	private void SortItems()
	{
		_scroll.SortChilds((a, b) =>
		{
			BoostItem aItem = a as BoostItem;
			BoostItem bItem = b as BoostItem;

			if (aItem == null || bItem == null)
			{
				return 0;
			}

			// Active items come first, then each group by ordinal Name: an active "Wood" precedes
			// an inactive "Axe", and "Axe" precedes "axe". Children that are not BoostItem compare
			// equal.
			if (aItem.IsActive == bItem.IsActive)
			{
				return string.Compare(aItem.Name, bItem.Name, StringComparison.Ordinal);
			}

			return aItem.IsActive ? -1 : 1;
		});
	}

	private void ItemVisibleChangedHandler(DynamicControl control, bool visible)
	{
		BoostItem boostItem = control as BoostItem;
		if (boostItem == null)
		{
			return;
		}

		boostItem.SetContentVisible(visible);
	}
}
