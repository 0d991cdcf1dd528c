using System;
using System.Collections.Generic;
using Braredex.Vikings.Server.API.Dictionary;
using Data;
using EZData;
using DictionaryInfo;

/// <summary>
/// Sending resources to a clansman ("recipient" of the panel data) from the city of "cityId": the
/// recipient, then an amount for each resource the city holds. Together they stay within what the
/// city's market carries (MaxSizeOfResourcesHelp); the market keeps its fee (Tax30, lowered by
/// DecreaseOfMarketFee) of what is sent. Subclasses supply the background and its spacing.
/// </summary>
public class SendResourcesPanel : CaptionPanel
{
	/// <summary>
	/// The market's fee in percent of what is sent, before the market's decrease.
	/// </summary>
	public const double MarketFeePercent = 30;

	private readonly List<SendResourceItem> _items = new List<SendResourceItem>();
	private readonly Property<string> _privateTotalSelectedProperty = new Property<string>();
	private readonly Property<string> _privateTaxProperty = new Property<string>();
	private ResourceRecipientData _recipient;
	private int _cityId;
	private bool _updating;

	public Property<string> TotalSelectedProperty { get { return _privateTotalSelectedProperty; } }
	public string TotalSelected { get { return TotalSelectedProperty.GetValue(); } set { TotalSelectedProperty.SetValue(value); } }

	public Property<string> TaxProperty { get { return _privateTaxProperty; } }
	public string Tax { get { return TaxProperty.GetValue(); } set { TaxProperty.SetValue(value); } }

	/// <summary>
	/// The most the city's market carries in one caravan.
	/// </summary>
	public long Capacity
	{
		get { return (long)DataHelper.GetBuildingBonus(BuildingType.Market, BuildingBonusType.MaxSizeOfResourcesHelp, _cityId); }
	}

	public double FeePercent
	{
		get { return Math.Max(0, MarketFeePercent - DataHelper.GetBuildingBonus(BuildingType.Market, BuildingBonusType.DecreaseOfMarketFee, _cityId)); }
	}

	public long SelectedCount
	{
		get
		{
			long total = 0;
			foreach (SendResourceItem item in _items)
			{
				total += item.Slider.SelectedCount;
			}
			return total;
		}
	}

	protected override void CreateControls()
	{
		base.CreateControls();
		IsFlexibleWidth = IsFlexibleHeight = true;
		_recipient = Data.Get<ResourceRecipientData>("recipient");
		Caption = _recipient != null && _recipient.User != null ? DataHelper.GetUserName(_recipient.User) : string.Empty;
		DynamicControl layout = AddBackground();
		AddBgTopBorder(layout);
		if (_recipient != null)
		{
			SendResourceBlock block = IoCSetup.Resolve<SendResourceBlock>(_recipient);
			block.Panel = this;
			layout.AddChild(block);
		}
		AddBgSpacing(layout);
		Scroll scroll = layout.AddChild(new Scroll());
		var city = CoreBase.Game.User.GetCity(Data.Get<int>("cityId")) ?? CoreBase.Game.User.CurrentCity;
		_cityId = city.Id;
		_items.Clear();
		_updating = true;
		foreach (CityResourceData resource in city.Resources.Values)
		{
			// Only the five resources of the city's stores travel with a caravan.
			if (string.IsNullOrEmpty(ResourcesHelper.GetTitleText(resource.Id)))
			{
				continue;
			}
			var item = new SendResourceItem(resource.Id, (long)resource.Value, UpdateSelected);
			scroll.AddChild(item);
			_items.Add(item);
			AddScrollSpacing(scroll);
		}
		_updating = false;
		AddBgBottomBorder(layout);
		UpdateSelected();
	}

	/// <summary>
	/// Each amount may grow by what the market still carries; the totals and the fee follow.
	/// </summary>
	private void UpdateSelected()
	{
		if (_updating)
		{
			return;
		}
		_updating = true;
		long capacity = Capacity;
		long selected = SelectedCount;
		foreach (SendResourceItem item in _items)
		{
			long free = Math.Max(0, capacity - (selected - item.Slider.SelectedCount));
			item.Slider.SetMaxCount(Math.Min(item.Count, free));
		}
		selected = SelectedCount;
		TotalSelected = string.Format("{0} {1}/{2}", Language.Market_Dialog.TotalSelected, Helper.FormatNumberWithSeparator(selected), Helper.FormatNumberWithSeparator(capacity));
		Tax = string.Format("{0} {1}", Language.Market_Dialog.Tax30, Helper.FormatNumberWithSeparator((long)Math.Ceiling(selected * FeePercent * 0.01)));
		_updating = false;
	}

	/// <summary>
	/// Fills the resources in turn with all the city holds, as far as the market carries.
	/// </summary>
	public void SelectMaximum()
	{
		_updating = true;
		long free = Capacity;
		foreach (SendResourceItem item in _items)
		{
			long count = Math.Min(item.Count, free);
			item.Slider.SetMaxCount(item.Count);
			item.Slider.SetSelectedCount(count);
			free -= count;
		}
		_updating = false;
		UpdateSelected();
	}

	/// <summary>
	/// Sends the chosen amounts; the panel closes when the server has started the caravan.
	/// </summary>
	public void Send()
	{
		if (_recipient == null || _recipient.User == null || Server.BasePlugin.IsWaitCommand)
		{
			return;
		}
		if (SelectedCount == 0)
		{
			return;
		}
		var resources = new Dictionary<ResourceType, long>();
		foreach (SendResourceItem item in _items)
		{
			resources[item.Resource] = item.Slider.SelectedCount;
		}
		Server.BasePlugin.Waiting += WaitSendHandler;
		CoreBase.Server.Market.SendResources(_cityId, _recipient.User.Id, resources);
	}

	private void WaitSendHandler(string cmd, CommandWaitingType type, int error)
	{
		if (type == CommandWaitingType.Sending)
		{
			return;
		}
		Server.BasePlugin.Waiting -= WaitSendHandler;
		if (type == CommandWaitingType.End)
		{
			PanelManager.CloseAll(true);
		}
	}

	protected virtual DynamicControl AddBackground()
	{
		return AddChild(new BackgroundControl());
	}

	protected virtual void AddBgTopBorder(DynamicControl layout)
	{
	}

	protected virtual void AddBgSpacing(DynamicControl layout)
	{
	}

	protected virtual void AddBgBottomBorder(DynamicControl layout)
	{
	}

	protected virtual void AddScrollSpacing(DynamicControl layout)
	{
	}
}
