using System.Collections.Generic;
using EZData;
using UnityEngine;

/// <summary>
/// The list under a shop or inventory tile: the items a chest holds, or the boosts of a city skin.
/// </summary>
public class ShopItemBonusBlock : DynamicControl
{
	public ShopItemBonusBlock(string prefabName = "GameItemBonus")
		: base(prefabName)
	{
	}

	/// <summary>
	/// One row per chest item (item id → count); the icons load now only with loadImage.
	/// </summary>
	public void FillItems(Dictionary<int, int> items, bool loadImage)
	{
		foreach (KeyValuePair<int, int> pair in items)
		{
			DictionaryInfo.Item item;
			if (!CoreBase.Game.Dictionary.Items.TryGetValue(pair.Key, out item))
				continue;
			AddChild(new BonusRow(Language.Items.Name[item.Id], "x" + Helper.FormatNumberWithSeparator(pair.Value), item.IconURL));
		}
		if (loadImage)
			LoadImage();
	}

	/// <summary>
	/// One row per boost (boost type → percent).
	/// </summary>
	public void FillBoosts(Dictionary<int, double> boosts, bool loadImage)
	{
		foreach (KeyValuePair<int, double> pair in boosts)
		{
			AddChild(new BonusRow((string)Language.Boosts.BoostsName[pair.Key], "+" + Helper.FormatNumberWithSeparator(pair.Value, ",", true), null));
		}
		if (loadImage)
			LoadImage();
	}

	public void LoadImage()
	{
		foreach (BonusRow row in GetChilds<BonusRow>())
			row.LoadImage();
	}

	private class BonusRow : DynamicControl
	{
		private readonly string _iconUrl;
		private readonly Property<string> _privateNameProperty = new Property<string>();
		private readonly Property<string> _privateValueProperty = new Property<string>();
		private readonly Property<Texture2D> _privateIconProperty = new Property<Texture2D>();

		public BonusRow(string name, string value, string iconUrl)
			: base("GameItemBonusItem")
		{
			_iconUrl = iconUrl;
			Name = name;
			Value = value;
		}

		public Property<string> NameProperty { get { return _privateNameProperty; } }
		public string Name { get { return NameProperty.GetValue(); } set { NameProperty.SetValue(value); } }

		public Property<string> ValueProperty { get { return _privateValueProperty; } }
		public string Value { get { return ValueProperty.GetValue(); } set { ValueProperty.SetValue(value); } }

		public Property<Texture2D> IconProperty { get { return _privateIconProperty; } }

		public void LoadImage()
		{
			if (!string.IsNullOrEmpty(_iconUrl))
				SetImage(IconProperty, _iconUrl);
		}
	}
}
