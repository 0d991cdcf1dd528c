/*
 * Drives the hero rename dialog. UpdateControls fills the name input with the current hero name
 * and finds the rename item, its price, icon and the user's count. Use renames with the last
 * argument false, BuyAndUse first checks that the user's money covers the item price and calls
 * with true, and both validate the cleaned name beforehand. UpdateControls must run before either
 * action, because it sets the city, input and item fields they read. The bound properties feed the
 * count text, price, image, description and buy-button visibility to the view.
 */
using EZData;
using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;
using System.Collections.Generic;
using UnityEngine;

public class RenameHeroContent : DynamicControl
{
	public RenameHeroContent() : base("RenameHeroControl")
	{
	}

	public Property<string> CountTextProperty
	{
		get;
	} = new Property<string>();

	public string CountText
	{
		get
		{
			return CountTextProperty.GetValue();
		}
		set
		{
			CountTextProperty.SetValue(value);
		}
	}

	public Property<int> PriceProperty
	{
		get;
	} = new Property<int>();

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

	public Property<Texture2D> ImageProperty
	{
		get;
	} = new Property<Texture2D>();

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

	public Property<string> ItemDescriptionProperty
	{
		get;
	} = new Property<string>();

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

	public Property<bool> BuyButtonVisibleProperty
	{
		get;
	} = new Property<bool>();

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

	public virtual void Use()
	{
		// Trims both ends and collapses repeated spaces before validation, so surrounding spaces
		// never count toward the length.
		string text = inputLabel.GetComponent<UIInputEx>().value;
		text = Helper.stripMultipleSpaces(text.Trim());
		if (!IsCorrectName(text))
		{
			return;
		}
		CoreBase.Server.Hero.RenameHero(Data.CityId, text, false);
		SoundManager.Instance.PlaySoundByName("window_close", false, string.Empty, null);
		Data.DialogSuccessResult = true;
		PanelManager.Back();
	}

	public virtual void BuyAndUse()
	{
		string text = inputLabel.GetComponent<UIInputEx>().value;
		text = Helper.stripMultipleSpaces(text.Trim());
		if (!IsCorrectName(text))
		{
			return;
		}
		// Compares the user's money with the item's real-money price. On a shortfall, it records a
		// not-enough-money trigger for the item id and offers to open the bank.
		if (CoreBase.Game.User.Money < item.RealMoney)
		{
			BillingStatistics.SetTriggerType(TriggerType.NotEnoughMoney, new[]
			{
				item.Id.ToString()
			});
			PanelManager.OpenAlertDialog(Language.Message.Attention, Language.Message.ImpossibleToPerformActionNotEnoughGoldGoToBankToBuyGold, OpenBankClick, Language.Common.Yes, delegate
			{
				SoundManager.Instance.PlaySoundByName("window_close", false, string.Empty, null);
				PanelManager.Back();
			}, Language.Common.Noo, false);
			return;
		}
		SoundManager.Instance.PlaySoundByName("purchase", string.Empty, null);
		CoreBase.Server.Hero.RenameHero(Data.CityId, text, true);
		Data.DialogSuccessResult = true;
		PanelManager.Back();
	}

	public void OpenBankClick()
	{
		// Closes the alert before opening the bank.
		PanelManager.Back();
		PanelManager.OpenBank(-1, false);
	}

	private bool IsCorrectName(string input)
	{
		// Checks run in this order: unchanged name, empty, then length. Only the first failure
		// shows an alert. Because the input is already trimmed, whitespace-only text arrives here
		// as empty.
		if (input.Equals(city.Hero.Name))
		{
			PanelManager.OpenAlertDialog(Language.Message.Attention, Language.Message.YouHaventMadeAnyChangesToHeroName, delegate
			{
				SoundManager.Instance.PlaySoundByName("window_close", false, string.Empty, null);
				PanelManager.Back();
			}, Language.Common.Close, null, null, false);
			return false;
		}
		if (string.IsNullOrEmpty(input))
		{
			PanelManager.OpenAlertDialog(Language.Message.Attention, Language.Message.SuchHeroNameIsUnacceptable, delegate
			{
				SoundManager.Instance.PlaySoundByName("window_close", false, string.Empty, null);
				PanelManager.Back();
			}, Language.Common.Back, null, null, false);
			return false;
		}
		// Accepts 3 to 12 characters inclusive; for example, a 3-letter name passes and a
		// 13-letter one fails. The same message covers both the too-short and too-long cases.
		if (input.Length < 3 || input.Length > 12)
		{
			PanelManager.OpenAlertDialog(Language.Message.Attention, Language.Message.YouHaveToEnterAtLeast3Symbols, delegate
			{
				SoundManager.Instance.PlaySoundByName("window_close", false, string.Empty, null);
				PanelManager.Back();
			}, Language.Common.Close, null, null, false);
			return false;
		}
		return true;
	}

	protected override void UpdateControls()
	{
		base.UpdateControls();
		city = CoreBase.Game.User.CurrentCity;
		var transform = UIWidget.transform.Find("TopContent");
		inputLabel = transform.Find("HeroNameInput");
		inputLabel.GetComponent<UILabel>().text = city.Hero.Name;
		inputLabel.GetComponent<UIInputEx>().value = city.Hero.Name;
		// Scans all dictionary items. If several common hero-name-changer items exist, the last
		// one enumerated is kept.
		foreach (KeyValuePair<int, DictionaryInfo.Item> kvp in CoreBase.Game.Dictionary.Items)
		{
			var current = kvp.Value;
			if (current.ItemGroup != ItemGroup.Common)
			{
				continue;
			}
			if (current.Type != ItemType.HeroNameChanger)
			{
				continue;
			}
			item = current;
		}
		var itemData = DataHelper.GetUserItem(item.Id);
		Price = item.RealMoney;
		// Count is 0 when the user owns none of the item, and that shows the buy button.
		Count = itemData != null ? itemData.Count : 0;
		SetImage(ImageProperty, item.IconURL, false);
		SetCountText();
		BuyButtonVisible = Count < 1;
		SetItemDescription();
	}

	protected virtual void SetItemDescription()
	{
		// Colour markup wraps the whole text, and the item name is highlighted in bold.
		ItemDescription = "[dca563]" + string.Format(Language.PalaceWarrior_Dialog.WithHelpOfItemRenamingHeroYouCanAtAnyMomentChangeNameOfYourHero, "[ffe49c][b]" + (string)Language.Items.Name[item.Id] + "[/b][-]") + "[-]";
	}

	protected virtual void SetCountText()
	{
		// For example, a Count of 1234 renders as "x1,234" after the localized prefix.
		CountText = Language.PalaceWarrior_ChangeHeroAppearance_Screen.PlayerHas + " x" + Helper.FormatNumberWithSeparator(Count, ",");
	}

	protected DictionaryInfo.Item item;
	private CityData city;
	private Transform inputLabel;
	protected long Count;
}
