/// <summary>
/// Hosts a FavoritesScroll between a top and a bottom border and turns use clicks from its items
/// into server commands: a buy-and-use request when the click data asks for money, a plain use
/// request otherwise, each with its own sound. After sending, it listens to
/// Server.BasePlugin.Waiting; it ignores None, unsubscribes on any other state, and only on End
/// refreshes the scroll one frame later. FillContent skips the refresh while the panel is cleaning,
/// while BuyableItem.WaitingForUse is set, or after Clean has nulled the scroll. Clean saves the
/// scroll position that CreateControls restores.
/// </summary>
public class FavoritesBoostTab : DynamicControl
{
	protected FavoritesScroll _scroll;
	private IBoostPanelContentHelper _spacer;

	public FavoritesBoostTab()
	{
		IsFlexibleHeight = IsFlexibleWidth = true;
	}

	protected override void CreateControls()
	{
		base.CreateControls();

		_scroll = new FavoritesScroll(ItemUseClickHandler) {DisableInvisibleItems = true};
		_spacer = IoCSetup.Resolve<IBoostPanelContentHelper>();

		_spacer.AddTopBorder(this);
		AddChild(_scroll);
		_spacer.AddBottomBorder(this);

		FillContent();

		_scroll.RestorePosition(string.Empty);
	}

	private void ItemUseClickHandler(BaseItem.UseItemData data)
	{
		if (data.Money)
		{
			ForceBuyAndUse(data.Item, data.Count);
		}
		else
		{
			ForceUse(data.Item, data.Count);
		}

		data.Result = true;
	}

	private void ForceUse(DictionaryInfo.Item item, int count)
	{
		SoundManager.Instance.PlaySoundByName("acceleration");
		CoreBase.Server.Item.UseItem(1, item.Id, count);
		Server.BasePlugin.Waiting += WaitUseCommandHandler;
	}

	private void ForceBuyAndUse(DictionaryInfo.Item item, int count)
	{
		SoundManager.Instance.PlaySoundByName("purchase");
		CoreBase.Server.Item.BuyAndUseItem(item.Id, 1, count);
		Server.BasePlugin.Waiting += WaitUseCommandHandler;
	}

	private void WaitUseCommandHandler(string message, CommandWaitingType command, int error)
	{
		if (command == CommandWaitingType.None)
		{
			return;
		}

		Server.BasePlugin.Waiting -= WaitUseCommandHandler;
		if (command != CommandWaitingType.End)
		{
			return;
		}
		
		Helper.Wait1Frame(FillContent);
	}
	
	public override void Clean()
	{
		if (_scroll != null)
		{
			_scroll.SavePosition(string.Empty);
		}

		_scroll = null;

		base.Clean();
	}

	// UPDATE CONTROLS ///////////////////////////////////
	private void FillContent()
	{
		if (IsPanelCleaning)
		{
			return;
		}

		if (BuyableItem.WaitingForUse)
		{
			return;
		}

		if (_scroll == null)
		{
			return;
		}

		_scroll.UpdateItems();
	}
}
