/*
 * Lets the player cancel an attack march with the march-return item, either from their own stock
 * (Use) or by paying gold for it (BuyAndUse). CreateControls fills the bindable properties from
 * the item's dictionary entry and the user's own count of that item. UpdateData shows the block
 * only while the march direction is Attack, and it runs again on every march change. Both actions
 * send a cancel request and set _waitingForUse. That flag blocks further clicks until the server's
 * Waiting event reports a command other than None; the handler then clears the flag and
 * unsubscribes itself.
 */
using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;
using UnityEngine;

public class MarchCancelCancelBlock : MarchControl
{
    /// <summary>
    /// True from the moment a cancel request is sent until WaitUseCommandHandler sees a real
    /// command result. While it is set, Use and BuyAndUse return at once, so a double click sends
    /// only one request.
    /// </summary>
    protected bool _waitingForUse = false;

    public MarchCancelCancelBlock(Data.MarchBaseData march) : base(march, "MarchCancel/CancelBlock")
	{

    }

	#region Bindable properties

	private readonly EZData.Property<string> _privateItemDescriptionProperty = new EZData.Property<string>();

	public EZData.Property<string> ItemDescriptionProperty { get { return this._privateItemDescriptionProperty; } }

	/// <summary>
	/// Gets or sets ItemDescriptionProperty value.
	/// </summary>
	public string ItemDescription
	{
		get
		{
			return this.ItemDescriptionProperty.GetValue();
		}
		set
		{
			this.ItemDescriptionProperty.SetValue(value);
		}
	}

	private readonly EZData.Property<Texture2D> _privateImageProperty = new EZData.Property<Texture2D>();

	public EZData.Property<Texture2D> ImageProperty { get { return this._privateImageProperty; } }

	/// <summary>
	/// Gets or sets ImageProperty value.
	/// </summary>
	public Texture2D Image
	{
		get
		{
			return this.ImageProperty.GetValue();
		}
		set
		{
			this.ImageProperty.SetValue(value);
		}
	}

	private readonly EZData.Property<string> _privateCountProperty = new EZData.Property<string>();

	public EZData.Property<string> CountProperty { get { return this._privateCountProperty; } }

	/// <summary>
	/// Gets or sets CountProperty value.
	/// </summary>
	public string Count
	{
		get
		{
			return this.CountProperty.GetValue();
		}
		set
		{
			this.CountProperty.SetValue(value);
		}
	}

	private readonly EZData.Property<string> _privateBuyAndUseButtonTextProperty = new EZData.Property<string>();

	public EZData.Property<string> BuyAndUseButtonTextProperty { get { return this._privateBuyAndUseButtonTextProperty; } }

	/// <summary>
	/// Gets or sets BuyAndUseButtonTextProperty value.
	/// </summary>
	public string BuyAndUseButtonText
	{
		get
		{
			return this.BuyAndUseButtonTextProperty.GetValue();
		}
		set
		{
			this.BuyAndUseButtonTextProperty.SetValue(value);
		}
	}

	private readonly EZData.Property<string> _privateUseButtonTextProperty = new EZData.Property<string>();

	public EZData.Property<string> UseButtonTextProperty { get { return this._privateUseButtonTextProperty; } }

	/// <summary>
	/// Gets or sets UseButtonTextProperty value.
	/// </summary>
	public string UseButtonText
	{
		get
		{
			return this.UseButtonTextProperty.GetValue();
		}
		set
		{
			this.UseButtonTextProperty.SetValue(value);
		}
	}

	private readonly EZData.Property<int> _privatePriceProperty = new EZData.Property<int>();

	public EZData.Property<int> PriceProperty { get { return this._privatePriceProperty; } }

	/// <summary>
	/// Gets or sets PriceProperty value.
	/// </summary>
	public int Price
	{
		get
		{
			return this.PriceProperty.GetValue();
		}
		set
		{
			this.PriceProperty.SetValue(value);
		}
	}

	private readonly EZData.Property<bool> _privateHasItemProperty = new EZData.Property<bool>();

	public EZData.Property<bool> HasItemProperty { get { return this._privateHasItemProperty; } }

	/// <summary>
	/// Gets or sets HasItemProperty value.
	/// </summary>
	public bool HasItem
	{
		get
		{
			return this.HasItemProperty.GetValue();
		}
		set
		{
			this.HasItemProperty.SetValue(value);
		}
	}

	#endregion

    /// <summary>
    /// Compares the user's money with the item's RealMoney using a strict less-than. For example,
    /// with a price of 50, money 49 opens the alert, while money 50 sends the request. In the
    /// alert, Yes leads to the bank through OpenBankClick and No goes back.
    /// </summary>
    public void BuyAndUse()
    {
        if (_waitingForUse)
            return;

        var itemInfo = DataHelper.GetItemInfo(Veltelix.Framework.Constants.MarchReturnItemId);
        if (CoreBase.Game.User.Money < itemInfo.RealMoney)
        {
			BillingStatistics.SetTriggerType(TriggerType.CommandCenter, itemInfo.Id.ToString());
            //перейти в банк
            PanelManager.OpenAlertDialog(Language.Message.Attention, Language.Message.ImpossibleToPerformActionNotEnoughGoldGoToBankToBuyGold, OpenBankClick, Language.Common.Yes, PanelManager.Back, Language.Common.Noo, false);
        }
        else
        {
            _waitingForUse = true;
            // The third argument is true here and false in Use; nothing else differs in how the
            // two requests are sent.
            CoreBase.Server.March.Cancel(Data.CityId, MarchBase.TimerKey, true);
            Server.BasePlugin.Waiting += WaitUseCommandHandler;
        }
    }

    public void Use()
    {
        if (_waitingForUse)
            return;

        // This method does not check HasItem or the item count, so the bound view decides when Use
        // can be pressed.
        CoreBase.Server.March.Cancel(Data.CityId, MarchBase.TimerKey, false);
        _waitingForUse = true;
        Server.BasePlugin.Waiting += WaitUseCommandHandler;
    }

    protected override void CreateControls()
    {
        base.CreateControls();

        var itemInfo = DataHelper.GetItemInfo(Veltelix.Framework.Constants.MarchReturnItemId);
        SetImage(this.ImageProperty, itemInfo.IconURL);

        this.ItemDescription = FormatDescription(itemInfo);

        var itemUserInfo = DataHelper.GetUserItem(Veltelix.Framework.Constants.MarchReturnItemId);
        // A user with no entry for the item counts as 0, which makes HasItem false.
        long count = itemUserInfo != null ? itemUserInfo.Count : 0L;
        this.HasItem = count > 0;
        this.Price = itemInfo.RealMoney;
        this.Count = Helper.FormatNumberWithSeparator(count);

        this.BuyAndUseButtonText = Language.Common.BuyAndApply;
        this.UseButtonText = Language.Common.Apply;

        // Runs last so that visibility is set once the view already holds its values.
        UpdateData();
    }

    /// <summary>
    /// Wraps the localized sentence in the [DCA563]…[-] colour tags. The item's name, in bold and a
    /// second colour, fills the sentence's format placeholder.
    /// </summary>
    protected virtual string FormatDescription(DictionaryInfo.Item item)
    {
        return string.Format("[DCA563]" + Language.CommandCenter_Dialog.WithHelpOfItemNYouAtAnyMomentCanCancelMarch + "[-]", "[FFE49C][b]" + (string)Language.Items.Name[item.Id] + "[/b][-]");
    }

    /// <summary>
    /// Only visibility is rechecked here; the price, count and HasItem keep the values set in
    /// CreateControls.
    /// </summary>
    protected override void MarchChanged(UpdateTypes type, int cityId, string key)
    {
        UpdateData();
    }

    public void OpenBankClick()
    {
        // Closes the open alert first, so the bank opens in its place.
        PanelManager.Back();
        PanelManager.OpenBank();
    }

    private void UpdateData()
    {
        // With no data, the current visibility is left as it is.
        if(Data == null)
            return;

        Visible = MarchBase.Direction == MarchDirection.Attack;
    }

    private void WaitUseCommandHandler(string message, CommandWaitingType command, int error)
    {
        // None events are ignored, so the flag stays set until a real result arrives. The error
        // value is not inspected, so a failure unlocks the buttons just as a success does.
        if(command == CommandWaitingType.None)
            return;

        _waitingForUse = false;
        Server.BasePlugin.Waiting -= WaitUseCommandHandler;
    }
}
