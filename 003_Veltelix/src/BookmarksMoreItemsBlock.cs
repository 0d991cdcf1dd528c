/*
 * Shows how many bookmarks the user has stored against the current maximum, and offers a button to
 * raise that maximum with the additional-bookmark item. CreateControls fills the labels and
 * subscribes to the user manager's BookmarkChanged event, which refreshes the counts; Clean
 * removes that subscription. The button either asks to use an owned item or sends the user to the
 * shop to get one.
 */
using EZData;
using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;
using System.Collections.Generic;

public class BookmarksMoreItemsBlock : DynamicControl
{
	public BookmarksMoreItemsBlock()
		: base("BookmarksPanel/BookmarksMoreItemsBlock")
	{
	}

	private readonly EZData.Property<string> _privateUsedBookmarksProperty = new EZData.Property<string>();

	public EZData.Property<string> UsedBookmarksProperty
	{
		get
		{
			return _privateUsedBookmarksProperty;
		}
	}

	public string UsedBookmarks
	{
		get
		{
			return UsedBookmarksProperty.GetValue();
		}
		set
		{
			UsedBookmarksProperty.SetValue(value);
		}
	}

	private readonly EZData.Property<string> _privateTotalBookmarksProperty = new EZData.Property<string>();

	public EZData.Property<string> TotalBookmarksProperty
	{
		get
		{
			return _privateTotalBookmarksProperty;
		}
	}

	public string TotalBookmarks
	{
		get
		{
			return TotalBookmarksProperty.GetValue();
		}
		set
		{
			TotalBookmarksProperty.SetValue(value);
		}
	}

	private readonly EZData.Property<string> _privateMoreBookmarkLabelProperty = new EZData.Property<string>();

	public EZData.Property<string> MoreBookmarkLabelProperty
	{
		get
		{
			return _privateMoreBookmarkLabelProperty;
		}
	}

	public string MoreBookmarkLabel
	{
		get
		{
			return MoreBookmarkLabelProperty.GetValue();
		}
		set
		{
			MoreBookmarkLabelProperty.SetValue(value);
		}
	}

	private readonly EZData.Property<string> _privateMoreBookmarksBtnTextProperty = new EZData.Property<string>();

	public EZData.Property<string> MoreBookmarksBtnTextProperty
	{
		get
		{
			return _privateMoreBookmarksBtnTextProperty;
		}
	}

	public string MoreBookmarksBtnText
	{
		get
		{
			return MoreBookmarksBtnTextProperty.GetValue();
		}
		set
		{
			MoreBookmarksBtnTextProperty.SetValue(value);
		}
	}

	public void MoreBookmarksBtnClick()
	{
		// Picks the dictionary item in the Boosters group with type AdditionalBookmark; if several
		// match, the last one enumerated wins.
		DictionaryInfo.Item item = null;
		foreach (KeyValuePair<int, DictionaryInfo.Item> item2 in CoreBase.Game.Dictionary.Items)
		{
			if (item2.Value.ItemGroup == ItemGroup.Boosters && item2.Value.Type == ItemType.AdditionalBookmark)
			{
				item = item2.Value;
			}
		}
		Data.ItemData userItem = DataHelper.GetUserItem(item.Id);
		// A missing user item counts as zero owned.
		long num = ((userItem != null) ? userItem.Count : 0L);
		if (num > 0)
		{
			// With at least one owned, the code asks for confirmation first; the dialog text is
			// formatted with the literal 10.
			PanelManager.OpenAlertDialog(Language.Message.Attention, string.Format(Language.Bookmarks_Dialog.YouAreSureIncreaseAmountBookmarks, 10), delegate
			{
				// Closes the dialog before the server call, then uses one item in the user's
				// current city.
				PanelManager.Back();
				CoreBase.Server.Item.UseItem(CoreBase.Game.User.CurrentCityId, item.Id, 1);
			}, Language.Common.Yes, PanelManager.Back, Language.Common.Noo);
		}
		else
		{
			// With none owned, opens the shop for a quantity of one.
			PanelManager.OpenRequirementItemShopForBookmarks(item, 1L);
		}
	}

	public virtual void UpdateBookmarks()
	{
		// The used count is the number of entries in the user's bookmark collection, and the total
		// comes from BookmarkQuantity; both are formatted with thousands separators.
		UsedBookmarks = string.Format(GetFormatUsedBookmarks(), Language.Bookmarks_Dialog.UseBookmarks, Helper.FormatNumberWithSeparator(CoreBase.Game.User.Bookmarks.Values.Count));
		TotalBookmarks = string.Format(GetFormatTotalBookmarks(), Language.Bookmarks_Dialog.MaximumBookmarks, Helper.FormatNumberWithSeparator(CoreBase.Game.User.BookmarkQuantity));
	}

	public override void Clean()
	{
		base.Clean();
		CoreBase.Game.UserManager.BookmarkChanged -= UserManagerOnBookmarkChanged;
	}

	protected override void CreateControls()
	{
		base.CreateControls();
		MoreBookmarkLabel = Language.Bookmarks_Dialog.YouCanIncreaseAmountBookmarks;
		MoreBookmarksBtnText = Language.Bookmarks_Dialog.BtnIncrease;
		UpdateBookmarks();
		CoreBase.Game.UserManager.BookmarkChanged += UserManagerOnBookmarkChanged;
	}

	private void UserManagerOnBookmarkChanged(UpdateTypes type, List<int> data)
	{
		UpdateBookmarks();
	}

	/// <summary>
	/// Virtual so a subclass can change the markup; the base pattern wraps the label {0} and the
	/// number {1} in two different colour tags, each closed by [-].
	/// </summary>
	protected virtual string GetFormatUsedBookmarks()
	{
		return "[DCA563]{0}[-][FFE49C]{1}[-]";
	}

	protected virtual string GetFormatTotalBookmarks()
	{
		return "[DCA563]{0}[-][FFE49C]{1}[-]";
	}
}
