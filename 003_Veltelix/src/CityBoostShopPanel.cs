/*
 * Shows the city skin boost shop: a scroll of buyable boost items, with the active skin pinned at
 * the top while the current city has one. A use click sends a use-item request and then waits on
 * BasePlugin.Waiting; when the waiting command ends, the list is refreshed from the resource
 * items. CitySkinsScroll reuses item controls through CachedScroll, matching them to dictionary
 * items by reference and wiring each one to the panel's use handler.
 */
using System.Collections.Generic;
using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;
using Server;

public class CityBoostShopPanel : CaptionPanel
{
	protected override void CreateControls()
	{
		base.CreateControls();

		Caption = Language.Common.CitySkinCaption;

		DynamicControl content = AddTopBorder();

		_scroll = new CitySkinsScroll(UseClickHandler);
		content.AddChild( _scroll);

		AddBottomBorder(content);

		FillList();
	}

	/// <summary>
	/// Subclasses can replace the top border; the control it returns receives the scroll and the
	/// bottom border.
	/// </summary>
	protected virtual DynamicControl AddTopBorder()
	{
		BackgroundControl background = AddChild(new BackgroundControl());
		background.AddChild(new VBorderSpacingControl(16));
		return background;
	}

	protected virtual void AddBottomBorder(DynamicControl bg)
	{
		bg.AddChild(new VBottomBorderSpacingControl(12));
	}

	CitySkinsScroll _scroll;
	ActiveSkinBoostItem _activeItem;

	private void FillList()
	{
		_scroll.UpdateItems();
	}

	private void UseClickHandler(BaseItem.UseItemData data)
	{
		// When data.Money is false, the item is used directly and the result is marked true. In
		// either case the panel waits for the next command to finish.
		if (!data.Money)
		{
			SoundManager.Instance.PlaySoundByName("apply_subject");

			CoreBase.Server.Item.UseItem(CoreBase.Game.User.CurrentCityId, data.Item.Id, data.Count);
			data.Result = true;
		}

		BasePlugin.Waiting += WaitUseCommandHandler;
	}

	private void WaitUseCommandHandler(string message, CommandWaitingType command, int error)
	{
		// Start notifications are skipped. The first other notification removes the handler, and
		// only End refreshes the list.
		if (CommandWaitingType.Start == command)
		{
			return;
		}
		BasePlugin.Waiting -= WaitUseCommandHandler;

		if (CommandWaitingType.End != command)
		{
			return;
		}
		FillList();
	}
}

class CitySkinsScroll : CachedScroll<BuyableBoostItem, DictionaryInfo.Item>
{
	public CitySkinsScroll(ParameterHandler<BaseItem.UseItemData> useClickHandler)
	{
		_useClickHandler = useClickHandler;
	}

	ActiveSkinBoostItem _activeItem;

	ParameterHandler<BaseItem.UseItemData> _useClickHandler;

	public void UpdateItems()
	{
		// If the city gains a skin, the active skin control is created at index 0; if it exists,
		// it is refreshed. It is removed and cleaned once the skin is gone.
		if (CoreBase.Game.User.CurrentCity.BoostSkin != null)
		{
			if (_activeItem != null)
			{
				_activeItem.UpdateData();
			}
			else
			{
				_activeItem = IoCSetup.Resolve<ActiveSkinBoostItem>();
				AddChild(_activeItem, 0);
			}
		}
		else
		{
			if (_activeItem != null)
			{
				RemoveChild(_activeItem);
				_activeItem.Clean();
				_activeItem = null;
			}
		}

		var array = ResourcesHelper.GetResourceItems(ItemType.BoostSkin, ResourcesHelper.CitySkinsComparison);
		UpdateItems(array);
	}

	protected override BuyableBoostItem FindItem(List<BuyableBoostItem> toDelete, DictionaryInfo.Item data)
	{
		// Matches by reference to the dictionary item, so an equal but distinct instance is not
		// reused.
		return toDelete.Find(item => item.Item == data);
	}

	protected override void UpdateItem(BuyableBoostItem item, DictionaryInfo.Item data)
	{
		item.SetItem(data);
	}

	protected override BuyableBoostItem CreateItem(DictionaryInfo.Item data)
	{
		BuyableBoostItem item = IoCSetup.Resolve<BuyableBoostItem>();
		item.CanAddInFavorites = true;
		item.SetItem(data);
		item.UseClick += _useClickHandler;

		return item;
	}

	protected override void CleanItem(BuyableBoostItem item)
	{
		// Unhooks the panel handler before cleaning so a discarded item cannot trigger a use.
		item.UseClick -= _useClickHandler;
		item.Clean();
	}
}
