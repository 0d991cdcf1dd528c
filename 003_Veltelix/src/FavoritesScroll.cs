/*
 * Builds one flat list of mixed entries for a scroll that creates controls by index. Active aces
 * and favourited active boosts come first, ordered together by remaining time, followed by the
 * available favourite aces and the favourite items in the order the settings return them. The base
 * class asks for the count, an estimated size and a control for each index, and CreateItem picks
 * the control from the runtime type of the entry. UpdateItems rebuilds the list and containers;
 * favourite toggles and ace changes schedule it one frame later. The ace change subscription lasts
 * from CreateControls to Clean.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class FavoritesScroll : ContainerizedItemsScroll
{
	/// <summary>
	/// Supplied by the owner; attached to each BuyableBoostItem's UseClick in CreateItem and
	/// removed in CleanItem.
	/// </summary>
	protected readonly ParameterHandler<BaseItem.UseItemData> _useClickHandler;

	/// <summary>
	/// Holds AceData, Data.BoostData, DictionaryInfo.Ace and DictionaryInfo.Item entries; positions
	/// in this list are the indexes the base class passes in.
	/// </summary>
	protected readonly List<object> _allItems = new List<object>(100);

	/// <summary>
	/// Kept between rebuilds so AcesChangedHandler can compare fresh ace state against what is
	/// shown.
	/// </summary>
	protected List<AceData> _activeAces = new List<AceData>();
	protected List<Data.BoostData> _activeBoosts = new List<Data.BoostData>();

	/// <summary>
	/// Returned by GetEstimateItemSize before a control exists: the first for favourite entries and
	/// aces, the second for active boosts.
	/// </summary>
	protected readonly Point _boostItemEstimateSize = new Point(768, 226);
	protected readonly Point _activeBoostEstimateSize = new Point(768, 180);

	public FavoritesScroll(ParameterHandler<BaseItem.UseItemData> useClickHandler)
	{
		_useClickHandler = useClickHandler;
	}
	
	public override void Clean()
	{
		CoreBase.Game.AcesManager.Changed -= AcesChangedHandler;
		base.Clean();
	}
	
	protected override void CreateControls()
	{
		base.CreateControls();

		CoreBase.Game.AcesManager.Changed += AcesChangedHandler;
	}

	private void UpdateScrollItems()
	{
		_allItems.Clear();
		
		_activeAces.Clear();
		_activeAces = GetActiveAces();
		_activeBoosts = GetActiveBoostItems();
		
		foreach (var aceData in _activeAces)
		{
			_allItems.Add(aceData);
		}

		foreach (var boostData in _activeBoosts)
		{
			_allItems.Add(boostData);
		}

		// Sorting runs before the favourites are appended, so only the active entries are ordered,
		// soonest to expire first; a boost with 10 s left goes before an ace with 30 s. The cast
		// throws unless each active entry is a Data.TimerData.
		_allItems.Sort((a, b) => ((Data.TimerData)a).RemainingTime.CompareTo(((Data.TimerData)b).RemainingTime));
		
		foreach (var ace in CoreBase.Game.Settings.GetAvailableFavoriteAces())
		{
			_allItems.Add(ace);
		}
		
		foreach (var item in CoreBase.Game.Settings.GetFavoriteItems())
		{
			_allItems.Add(item);
		}
		
	}

	private List<AceData> GetActiveAces()
	{
		var res = new List<AceData>();

		foreach (var aceData in CoreBase.Game.User.CurrentCity.Aces.Values)
		{
			if (aceData.IsActive)
			{
				res.Add(aceData);
			}
		}

		res.Sort((a, b) => a.RemainingTime.CompareTo(b.RemainingTime));
		return res;
	}

	private List<Data.BoostData> GetActiveBoostItems()
	{
		var res = new List<Data.BoostData>();
		// A copy of the user's boosts, so sorting does not reorder the user data.
		var boosts = new List<Data.BoostData>(CoreBase.Game.User.Boosts.Values);
		var favs = CoreBase.Game.Settings.GetFavoriteItems();
		boosts.Sort((a, b) => a.RemainingTime.CompareTo(b.RemainingTime));

		// Favourite items are turned into boost types so that a boost is listed only when its type
		// is favourited.
		var boostTypes = new List<Braredex.Vikings.Server.API.Dictionary.BoostType>();
		foreach (var fav in favs)
		{
			boostTypes.Add(DataHelper.ItemTypeToBoostType(fav));
		}

		bool hasSanatoria = false;
		foreach (var boost in boosts)
		{
			Braredex.Vikings.Server.API.Dictionary.BoostType bType = boost.Id;
			// City skin variants are matched as CitySkin against the favourites, but the category
			// lookup below still uses the real boost.Id.
			if (Helper.IsCitySkinBoost(bType))
			{
				bType = Braredex.Vikings.Server.API.Dictionary.BoostType.CitySkin;
			}

			if (!boostTypes.Contains(bType))
			{
				continue;
			}

			Braredex.Vikings.Server.API.Dictionary.BoostCategory category;
			if (!CoreBase.Game.Dictionary.BoostCategories.TryGetValue(boost.Id, out category))
			{
				continue;
			}

			// Item-category boosts yield only the first, which is the soonest to expire because of
			// the sort: with 60 s and 300 s left, only the 60 s one is added. Every Boost-category
			// boost is added; other categories are dropped.
			switch (category)
			{
				case Braredex.Vikings.Server.API.Dictionary.BoostCategory.Item:
				{
					if (!hasSanatoria)
					{
						res.Add(boost);
					}

					hasSanatoria = true;
					break;
				}
				case Braredex.Vikings.Server.API.Dictionary.BoostCategory.Boost:
				{
					res.Add(boost);
					break;
				}
			}

		}

		return res;
	}
	
	public void UpdateItems()
	{
		// Updates are locked while the list, the containers and the empty message are rebuilt in
		// that order, and unlocked at the end.
		LockUpdate(true);
		UpdateScrollItems();
		RecreateContainers();
		UpdateMessage();
		LockUpdate(false);
	}

	private void UpdateMessage()
	{
		// The empty-state block is added as an extra child and is not part of _allItems.
		if (_allItems.Count == 0)
		{
			MessageWithDescriptionBlock message =
				new MessageWithDescriptionBlock(Language.Boosts.ListFavoriteBoostsEmpty,
					Language.Boosts.ListFavoriteBoostsEmpty_Text,
					null);
			message.IsFlexibleHeight = true;
			AddChild(message);
		}
	}
	
	/// <summary>
	/// The flag is not used; any toggle rebuilds the whole list, since the entry may join or leave
	/// _allItems.
	/// </summary>
	protected void ToggleFavoritesHandler(bool isFavorites)
	{
		UpdateFavoritesScroll();
	}

	protected void ToggleAceFavoritesHandler(bool isFavorites)
	{
		// Like the item toggle, this refresh is deferred to the next frame and recreates the
		// containers.
		UpdateFavoritesScroll();
	}

	// ContainerizedItemsScroll
	protected override int GetTotalItemsCount()
	{
		return _allItems.Count;
	}

	protected override Point GetEstimateItemSize(int idx)
	{
		// Out-of-range indexes fall back to the favourite-entry size.
		if (idx < 0 || idx >= _allItems.Count)
		{
			return _boostItemEstimateSize;
		}

		object data = _allItems[idx];
		// Items get the larger estimate and active boosts the smaller; aces fall through to the
		// larger one.
		if (data is DictionaryInfo.Item)
		{
			return _boostItemEstimateSize;
		}
		else if (data is Data.BoostData)
		{
			return _activeBoostEstimateSize;
		}

		return _boostItemEstimateSize;
	}

	protected override DynamicControl CreateItem(int idx)
	{
		if (idx < 0 || idx >= _allItems.Count)
		{
			return null;
		}

		object data = _allItems[idx];

		// An AceData entry is an active ace and gets the Active state directly; a dictionary ace
		// takes its state from the city's ace data. Entries of any other type give null.
		AceData aData = data as AceData;
		if (aData != null)
		{
			return CreateAceItem(aData.Id, aData, AceFavoriteItem.AceFavoriteItemType.Active);
		}
		
		var aceDict = data as DictionaryInfo.Ace;
		if (aceDict != null)
		{
			AceData fundedAceData;
			// When the city lacks the ace, fundedAceData stays null and CreateAceItem gives it the
			// Normal state.
			CoreBase.Game.User.CurrentCity.Aces.TryGetValue(aceDict.Id, out fundedAceData);
			return CreateAceItem(aceDict.Id, fundedAceData);
		}
		
		var itemDict = data as DictionaryInfo.Item;
		if (itemDict != null)
		{
			var item = IoCSetup.Resolve<BuyableBoostItem>();
			item.CanAddInFavorites = true;
			item.SetItem(itemDict);
			item.UseClick += _useClickHandler;
			item.ToggleFavorites += ToggleFavoritesHandler;
			item.State = BoostItemState.FavoriteButton;
			return item;
		}

		Data.BoostData boostData = data as Data.BoostData;
		if (boostData != null)
		{
			if (Helper.IsCitySkinBoost(boostData.Id))
			{
				return new ActiveSkinBoostItem();
			}
			return new ActiveBoostItem(boostData.Id);
		}

		return null;
	}

	protected DynamicControl CreateAceItem(int aceId, AceData aceData, AceFavoriteItem.AceFavoriteItemType state = AceFavoriteItem.AceFavoriteItemType.Undefined)
	{
		// Undefined means the state is derived: Active only when data exists and IsActive is set,
		// otherwise Normal.
		if (state == AceFavoriteItem.AceFavoriteItemType.Undefined)
		{
			state = aceData != null && aceData.IsActive
				? AceFavoriteItem.AceFavoriteItemType.Active
				: AceFavoriteItem.AceFavoriteItemType.Normal;
		}
		
		var item = IoCSetup.Resolve<AceFavoriteItem>(aceId, state);
		item.ToggleFavorites += ToggleAceFavoritesHandler;
		
		return item;
	}

	protected override void CleanItem(int idx, DynamicControl item)
	{
		// Removes the handlers CreateItem attached; active boost items get none, so nothing is
		// removed for them.
		BuyableBoostItem sItem = item as BuyableBoostItem;
		if (sItem != null)
		{
			sItem.UseClick -= _useClickHandler;
			sItem.ToggleFavorites -= ToggleFavoritesHandler;
		}

		var aceItem = item as AceFavoriteItem;
		if (aceItem != null)
		{
			aceItem.ToggleFavorites -= ToggleAceFavoritesHandler;
		}
	}

	/// <summary>
	/// Schedules a rebuild in two cases: a shown active ace is now inactive and its id is among the
	/// changed ones, or a favourite ace known to the dictionary is active in the city but not
	/// shown. It returns after the first match.
	/// </summary>
	private void AcesChangedHandler(UpdateTypes type, List<int> data)
	{
		foreach (var activeAce in _activeAces)
		{
			AceData aceData;
			if (!CoreBase.Game.User.CurrentCity.Aces.TryGetValue(activeAce.Id, out aceData))
			{
				continue;
			}

			if (!aceData.IsActive && data.Contains(aceData.Id))
			{
				UpdateFavoritesScroll();
				return;
			}
		}

		foreach (var aceId in CoreBase.Game.Settings.FavoritesAces)
		{
			DictionaryInfo.Ace aceDict;
			if (!CoreBase.Game.Dictionary.Aces.TryGetValue(aceId, out aceDict))
			{
				continue;
			}
			
			AceData aceData;
			if (!CoreBase.Game.User.CurrentCity.Aces.TryGetValue(aceId, out aceData))
			{
				continue;
			}

			// Catches favourite aces that became active since the last rebuild, because
			// _activeAces only holds aces that were active then.
			if (aceData.IsActive && !_activeAces.Contains(aceData))
			{
				UpdateFavoritesScroll();
				return;
			}
		}
	}

	private void UpdateFavoritesScroll()
	{
		// Deferred by one frame, so several triggers within the same frame all lead to the same
		// UpdateItems call.
		Helper.Wait1Frame(UpdateItems, "UpdateFavoritesScroll");
	}
}
