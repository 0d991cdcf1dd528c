/*
 * Base control for resetting a human's skills with an item, either by using one the user owns or
 * by paying money for it. Subclasses supply the item type and send the server command, while
 * CreateControls fills the bound image, count, name, price and HasItem from the dictionary entry
 * and the user's stock. Use and BuyAndUse set _waitingForUse so repeat clicks are ignored until
 * the server's Waiting callback reports a non-None state. Only the End state then goes back a
 * panel. BuyAndUse first checks the user's Money against the item's RealMoney and offers the bank
 * when it falls short.
 */
using UnityEngine;

public abstract class HumanSkillsResetContent : DynamicControl
{
    /// <summary>
    /// True from sending a reset command until the first non-None waiting state; blocks both Use
    /// and BuyAndUse meanwhile.
    /// </summary>
    protected bool _waitingForUse;

    public HumanSkillsResetContent(string prefabName) : base(prefabName)
    {
    }

    #region ViewModel

    private readonly EZData.Property<Texture2D> _privateImageProperty = new EZData.Property<Texture2D>();
    public EZData.Property<Texture2D> ImageProperty
    {
        get { return _privateImageProperty; }
    }

    public Texture2D Image
    {
        get { return ImageProperty.GetValue(); }
        set { ImageProperty.SetValue(value); }
    }

    private readonly EZData.Property<string> _privateCountProperty = new EZData.Property<string>();
    public EZData.Property<string> CountProperty
    {
        get { return _privateCountProperty; }
    }

    public string Count
    {
        get { return CountProperty.GetValue(); }
        set { CountProperty.SetValue(value); }
    }

    private readonly EZData.Property<string> _privateItemNameProperty = new EZData.Property<string>();
    public EZData.Property<string> ItemNameProperty
    {
        get { return _privateItemNameProperty; }
    }

    public string ItemName
    {
        get { return ItemNameProperty.GetValue(); }
        set { ItemNameProperty.SetValue(value); }
    }

    private readonly EZData.Property<string> _privatePriceProperty = new EZData.Property<string>();
    public EZData.Property<string> PriceProperty
    {
        get { return _privatePriceProperty; }
    }

    public string Price
    {
        get { return PriceProperty.GetValue(); }
        set { PriceProperty.SetValue(value); }
    }

    private readonly EZData.Property<bool> _privateHasItemProperty = new EZData.Property<bool>();
    public EZData.Property<bool> HasItemProperty
    {
        get { return _privateHasItemProperty; }
    }

    public bool HasItem
    {
        get { return HasItemProperty.GetValue(); }
        set { HasItemProperty.SetValue(value); }
    }

    #endregion

    public virtual void BuyAndUse()
    {
        if (_waitingForUse)
        {
            return;
        }

        SoundManager.Instance.PlaySoundByName("click_base");

        DictionaryInfo.Item hsrrItem = DataHelper.GetItemInfo(GetItemType());
        // With Money 40 and RealMoney 50 the dialog opens and no command is sent.
        if (CoreBase.Game.User.Money < hsrrItem.RealMoney)
        {
            // Yes runs OpenBankClick; No just goes back.
            PanelManager.OpenAlertDialog(
                Language.Message.Attention,
                Language.Message.ImpossibleToPerformActionNotEnoughGoldGoToBankToBuyGold,
                OpenBankClick,
                Language.Common.Yes,
                PanelManager.Back,
                Language.Common.Noo,
                false);

            return;
        }

        _waitingForUse = true;
        // True selects the paid reset; Use passes false for an owned item.
        SendResetSkillsServerCommand(true);
        Server.BasePlugin.Waiting += WaitUseCommandHandler;
    }

    public virtual void Use()
    {
        if (_waitingForUse)
        {
            return;
        }

        SendResetSkillsServerCommand(false);
        _waitingForUse = true;
        Server.BasePlugin.Waiting += WaitUseCommandHandler;
    }

    public void OpenBankClick()
    {
        // Goes back first so the dialog is closed before the bank opens.
        PanelManager.Back();
        PanelManager.OpenBank();
    }

    /// <summary>
    /// Item type whose dictionary entry and user stock drive the view and the price check.
    /// </summary>
    protected abstract Braredex.Vikings.Server.API.Dictionary.ItemType GetItemType();
    protected abstract void SendResetSkillsServerCommand(bool byMoney);

    #region Overrides of DynamicControl

    protected override void CreateControls()
    {
        base.CreateControls();
        
        DictionaryInfo.Item hsrrItem = DataHelper.GetItemInfo(GetItemType());
        var uItem = DataHelper.GetUserItem(GetItemType());
        // No user item counts as 0, so HasItem is false and the count shows x0.
        long resetItemsCount = uItem != null ? uItem.Count : 0;
        HasItem = resetItemsCount > 0;
        Count = ItemCountFormat(resetItemsCount);
        // Display name is looked up by the dictionary item's Id.
        ItemName = Language.Items.Name[hsrrItem.Id];
       Price = Helper.FormatNumberWithSeparator(hsrrItem.RealMoney);
        SetImage(ImageProperty, hsrrItem.IconURL);
    }

    public override void Clean()
    {
        base.Clean();

        // Unsubscribes whether or not a command is pending.
        Server.BasePlugin.Waiting -= WaitUseCommandHandler;
    }

    #endregion

    protected virtual string ItemCountFormat(long count)
    {
        // For a count of 3 this gives the PlayerHas text followed by " x3".
        return Language.BuildingInfo.PlayerHas + " x" + Helper.FormatNumberWithSeparator(count);
    }
    
    private void WaitUseCommandHandler(string message, CommandWaitingType command, int error)
    {
        if (command == CommandWaitingType.None)
        {
            return;
        }

        // Any non-None state, including a failed one, re-enables Use and BuyAndUse.
        _waitingForUse = false;
        
        Server.BasePlugin.Waiting -= WaitUseCommandHandler;

        // Non-End states leave the panel open.
        if (command != CommandWaitingType.End)
        {
            return;
        }

        PanelManager.Back();
    }
}
