/*
 * Fills the dialog for the additional-bookmark item with its price, icon, owned count and
 * description, and sends requests for the city named in the control's Data. UpdateControls must
 * run before Use or BuyAndUse, because it selects the item they send. Both actions play a closing
 * sound and go back one panel right after sending.
 */
using EZData;
using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;
using SimpleJson;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Dialog for the additional-bookmark item. Use uses an owned one, BuyAndUse buys one and uses it.
/// </summary>
public class MoreBookmarksContent : DynamicControl
{
	/// <summary>
	/// Chosen in UpdateControls from the dictionary; null until then.
	/// </summary>
	private DictionaryInfo.Item item;

	private CityData city;

	public MoreBookmarksContent()
		: base("BookmarksPanel/MoreBookmarksDialogControl")
	{
	}

	private readonly EZData.Property<string> _privateCountProperty = new EZData.Property<string>();

	public EZData.Property<string> CountProperty
	{
		get
		{
			return _privateCountProperty;
		}
	}

	public string Count
	{
		get
		{
			return CountProperty.GetValue();
		}
		set
		{
			CountProperty.SetValue(value);
		}
	}

	private readonly EZData.Property<string> _privateItemCountTitileProperty = new EZData.Property<string>();

	public EZData.Property<string> ItemCountTitileProperty
	{
		get
		{
			return _privateItemCountTitileProperty;
		}
	}

	public string ItemCountTitile
	{
		get
		{
			return ItemCountTitileProperty.GetValue();
		}
		set
		{
			ItemCountTitileProperty.SetValue(value);
		}
	}

	private readonly EZData.Property<int> _privatePriceProperty = new EZData.Property<int>();

	public EZData.Property<int> PriceProperty
	{
		get
		{
			return _privatePriceProperty;
		}
	}

	public int Price
	{
		get
		{
			return PriceProperty.GetValue();
		}
		set
		{
			PriceProperty.SetValue(value);
		}
	}

	private readonly EZData.Property<Texture2D> _privateImageProperty = new EZData.Property<Texture2D>();

	public EZData.Property<Texture2D> ImageProperty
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

	private readonly EZData.Property<string> _privateItemDescriptionProperty = new EZData.Property<string>();

	public EZData.Property<string> ItemDescriptionProperty
	{
		get
		{
			return _privateItemDescriptionProperty;
		}
	}

	public string ItemDescription
	{
		get
		{
			return ItemDescriptionProperty.GetValue();
		}
		set
		{
			ItemDescriptionProperty.SetValue(value);
		}
	}

	private readonly EZData.Property<bool> _privateBuyButtonVisibleProperty = new EZData.Property<bool>();

	public EZData.Property<bool> BuyButtonVisibleProperty
	{
		get
		{
			return _privateBuyButtonVisibleProperty;
		}
	}

	public bool BuyButtonVisible
	{
		get
		{
			return BuyButtonVisibleProperty.GetValue();
		}
		set
		{
			BuyButtonVisibleProperty.SetValue(value);
		}
	}

	private readonly EZData.Property<string> _privateCaptionProperty = new EZData.Property<string>();

	public EZData.Property<string> CaptionProperty
	{
		get
		{
			return _privateCaptionProperty;
		}
	}

	public string Caption
	{
		get
		{
			return CaptionProperty.GetValue();
		}
		set
		{
			CaptionProperty.SetValue(value);
		}
	}

	/// <summary>
	/// Owned quantity read in UpdateControls; zero when the user has none.
	/// </summary>
	private long _count;

	public virtual void Use()
	{
		// Uses the item in the city given by Data.CityId, not the user's current city.
		CoreBase.Server.Item.UseItem(Data.CityId, item.Id);
		SoundManager.Instance.PlaySoundByName("window_close");
		PanelManager.Back();
	}

	public virtual void BuyAndUse()
	{
		// Compares the user's money with the item's RealMoney price. When the user is short, the
		// code records the trigger with the item id and offers the bank instead of buying, and the
		// dialog stays open.
		if (CoreBase.Game.User.Money < (long)item.RealMoney)
		{
			BillingStatistics.SetTriggerType(TriggerType.ShortMoney, item.Id.ToString());
			PanelManager.OpenAlertDialog(Language.Message.Attention, Language.Message.ImpossibleToPerformActionNotEnoughGoldGoToBankToBuyGold, OpenBankClick, Language.Common.Yes, PanelManager.Back, Language.Common.Noo);
			return;
		}
		SoundManager.Instance.PlaySoundByName("purchase", string.Empty, null);
		// The panel closes right after the request, without waiting for the server result.
		CoreBase.Server.Item.BuyAndUseItem(item.Id, Data.CityId);
		SoundManager.Instance.PlaySoundByName("window_close");
		PanelManager.Back();
	}

	protected override void UpdateControls()
	{
		base.UpdateControls();
		city = CoreBase.Game.User.GetCity(Data.CityId);
		// Same selection rule as the bookmarks block: the last Boosters item of type
		// AdditionalBookmark enumerated wins.
		foreach (KeyValuePair<int, DictionaryInfo.Item> item in CoreBase.Game.Dictionary.Items)
		{
			if (item.Value.ItemGroup == ItemGroup.Boosters && item.Value.Type == ItemType.AdditionalBookmark)
			{
				this.item = item.Value;
			}
		}
		Data.ItemData userItem = DataHelper.GetUserItem(item.Id);
		Price = item.RealMoney;
		_count = ((userItem != null) ? userItem.Count : 0);
		SetImage(ImageProperty, item.IconURL, false);
		ItemCountTitile = Language.PalaceWarrior_ChangeHeroAppearance_Screen.PlayerHas;
		Count = Helper.FormatNumberWithSeparator(_count);
		// The buy button shows only when the user owns none; with one or more, only Use is
		// offered.
		BuyButtonVisible = _count < 1;
		Caption = "@�� ������ �������� ���������� ��������@";
		// Inserts the item's localized name, bold and in its own colour tag, into a localized
		// template that is itself wrapped in another colour tag.
		ItemDescription = "[dca563]" + string.Format(Language.OnslaughtMoreDetailed_Dialog.WithHelpOfItemNYouCanOpenAdditionalSlotForOneMoreParticipantOfOnslaught, "[ffe49c][b]" + (string)Language.Items.Name[item.Id] + "[/b][-]") + "[-]";
	}

	public void OpenBankClick()
	{
		// Closes the alert before opening the bank.
		PanelManager.Back();
		PanelManager.OpenBank();
	}
}
