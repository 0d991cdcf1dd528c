/*
 * Dialog block for destroying a building with a destruction item. FillContainer binds the texts,
 * the owned count, the price and the icon, and it reruns on item changes unless a request is
 * pending. ApplyClick sends a delete for the building stored under "buildingData", then waits for
 * the server command and goes back on success. BuyAndApplyClick first checks money: if money is
 * short it records a billing trigger and opens the not-enough-money dialog, otherwise it buys one
 * item and applies once the purchase ends. The _waitingForUse flag makes both clicks ignore input
 * while a command is outstanding.
 */
using System.Collections.Generic;
using DictionaryInfo;
using EZData;
using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;
using UnityEngine;

public class DeleteBuildingDestroyBlock : DynamicControl
{
    /// <summary>
    /// True from sending a buy or delete until its command leaves the queue. While set, clicks are
    /// ignored and item changes do not refresh the block.
    /// </summary>
    protected bool _waitingForUse;

    private readonly Property<string> _privateDestroyTextProperty = new Property<string>();
    private readonly Property<Texture2D> _privateDestroyImageProperty = new Property<Texture2D>();
    private readonly Property<string> _privateYouHaveTextProperty = new Property<string>();
    private readonly Property<string> _privateDescriptionProperty = new Property<string>();
    private readonly Property<Texture2D> _privateTorchIconProperty = new Property<Texture2D>();
    private readonly Property<int> _privateTorchPriceProperty = new Property<int>();
    private readonly Property<string> _privateBuyTextProperty = new Property<string>();
    private readonly Property<string> _privateApplyTextProperty = new Property<string>();
    private readonly Property<bool> _privateIsTorchesProperty = new Property<bool>();

    public DeleteBuildingDestroyBlock() : base("BuildingsPanel/DestroyPanel/DeleteBuildingDialogDestroyBlock") { }

    public Property<string> DestroyTextProperty { get { return _privateDestroyTextProperty; } }
    public string DestroyText { get { return DestroyTextProperty.GetValue(); } set { DestroyTextProperty.SetValue(value); } }

    public Property<Texture2D> DestroyImageProperty { get { return _privateDestroyImageProperty; } }
    public Texture2D DestroyImage { get { return DestroyImageProperty.GetValue(); } set { DestroyImageProperty.SetValue(value); } }
    
    public Property<string> YouHaveTextProperty { get { return _privateYouHaveTextProperty; } }
    public string YouHaveText { get { return YouHaveTextProperty.GetValue(); } set { YouHaveTextProperty.SetValue(value); } }

    public Property<string> DescriptionProperty { get { return _privateDescriptionProperty; } }
    public string Description { get { return DescriptionProperty.GetValue(); } set { DescriptionProperty.SetValue(value); } }

    public Property<Texture2D> TorchIconProperty { get { return _privateTorchIconProperty; } }
    public Texture2D TorchIcon { get { return TorchIconProperty.GetValue(); } set { TorchIconProperty.SetValue(value); } }

    public Property<int> TorchPriceProperty { get { return _privateTorchPriceProperty; } }
    public int TorchPrice { get { return TorchPriceProperty.GetValue(); } set { TorchPriceProperty.SetValue(value); } }

    public Property<string> BuyTextProperty { get { return _privateBuyTextProperty; } }
    public string BuyText { get { return BuyTextProperty.GetValue(); } set { BuyTextProperty.SetValue(value); } }

    public Property<string> ApplyTextProperty { get { return _privateApplyTextProperty; } }
    public string ApplyText { get { return ApplyTextProperty.GetValue(); } set { ApplyTextProperty.SetValue(value); } }

    public Property<bool> IsTorchesProperty { get { return _privateIsTorchesProperty; } }
    public bool IsTorches { get { return IsTorchesProperty.GetValue(); } set { IsTorchesProperty.SetValue(value); } }

    public void BuyAndApplyClick()
    {
        if(_waitingForUse)
        {
            return;
        }

        Item destructionItem = DataHelper.GetItemInfo(ItemType.Destruction, false);
        // Compares the user's money with the item's RealMoney, the same value shown as TorchPrice.
        if(CoreBase.Game.User.Money < destructionItem.RealMoney)
        {
            BillingStatistics.SetTriggerType(TriggerType.BuyItem, new string[] { destructionItem.Id.ToString() });
            PanelManager.OpenNotEnoughtMoneyDialog();
            return;
        }

        // Set before the request is sent, so a second click during the purchase returns at the
        // check above.
        _waitingForUse = true;

        CoreBase.Server.Item.BuyItem(destructionItem.Id, true, 1);
        // Subscribes after sending; the handler removes itself once the command stops being
        // InQueue.
        Server.BasePlugin.Waiting += WaitBuyCommandHandler;
    }

    public void ApplyClick()
    {
        if(_waitingForUse)
        {
            return;
        }

        // Reads the building to delete from the Data store under the "buildingData" key, which
        // must be set before this click.
        Data.BuildingData buildingData = Data.Get<Data.BuildingData>("buildingData");
        CoreBase.Server.Building.Delete(Data.CityId, buildingData.Key, true, false);

        SoundManager.Instance.PlaySoundByName("construction_destruction");

        _waitingForUse = true;

        Server.BasePlugin.Waiting += WaitUseCommandHandler;
    }

    protected override void CreateControls()
    {
        base.CreateControls();

        FillContainer();
        CoreBase.Game.ItemManager.ItemsChanged += ItemsChangedHandler;
    }

    public override void Clean()
    {
        base.Clean();

        CoreBase.Game.ItemManager.ItemsChanged -= ItemsChangedHandler;
    }

    private void ItemsChangedHandler(UpdateTypes v1, List<int> v2)
    {
        if (_waitingForUse)
            return;

        FillContainer();
    }

    protected virtual void FillContainer()
    {
        Item destroyItemInfo = DataHelper.GetItemInfo(ItemType.Destruction, false);
        Data.ItemData userDestroyItem = DataHelper.GetUserItem(ItemType.Destruction);
        // A missing user item counts as zero torches.
        long torchCount = userDestroyItem != null ? userDestroyItem.Count : 0;

        DestroyText = Language.BuildingInfo.Destroy;
        // True for one or more owned items; the bindings use it to choose between apply and
        // buy-and-apply.
        IsTorches = torchCount > 0;
        UpdateDescriptions(destroyItemInfo);
        TorchPrice = destroyItemInfo.RealMoney;
        BuyText = Language.Common.BuyAndApply;
        ApplyText = Language.Common.Apply;

        DictionaryInfo.Item torch = CoreBase.Game.Dictionary.Items[40];
        SetImage(TorchIconProperty, torch.IconURL);
    }

    protected virtual void UpdateDescriptions(Item tourch)
    {
        Data.ItemData userDestroyItem = DataHelper.GetUserItem(ItemType.Destruction);
        long torchCount = userDestroyItem != null ? userDestroyItem.Count : 0;

        var youHaveString = Language.BuildingInfo.PlayerHas;
        // The label and the count are wrapped in bracketed hex colour tags, each closed by "[-]".
        // For example, 3 torches shows the localized label followed by " x3".
        YouHaveText = "[DCA563]" + youHaveString + "[-]" + "[FFE49C] x" + Helper.FormatNumberWithSeparator(torchCount) + "[-]";

        var useDelStr = Language.BuildingInfo.UseTorchToDestroyBuildingImmediately;
        // The item's localized name, looked up by its Id and set in bold with its own colour, is
        // inserted into the localized description format.
        Description = "[DCA563]" + string.Format(useDelStr, "[ffe49c][b]" + (string)Language.Items.Name[tourch.Id] + "[/b][-]") + "[-]";
    }

    private void WaitBuyCommandHandler(string message, CommandWaitingType command, int error)
    {
        // Queue notifications are ignored and the handler stays subscribed.
        if(command == CommandWaitingType.InQueue)
        {
            return;
        }

        Server.BasePlugin.Waiting -= WaitBuyCommandHandler;
        // Cleared before ApplyClick below, because that method returns at once while the flag is
        // still set.
        _waitingForUse = false;

        // Any outcome other than End stops the flow after unsubscribing, so a failed purchase
        // never applies.
        if(command != CommandWaitingType.End)
        {
            return;
        }

        // A completed purchase goes straight into the delete request, which sets the flag again
        // and subscribes the use handler.
        ApplyClick();
    }

    private void WaitUseCommandHandler(string message, CommandWaitingType command, int error)
    {
        if(command == CommandWaitingType.InQueue)
        {
            return;
        }

        _waitingForUse = false;
        Server.BasePlugin.Waiting -= WaitUseCommandHandler;

        // Only End closes the dialog; any other non-queue outcome just re-enables the buttons.
        if(command != CommandWaitingType.End)
        {
            return;
        }

        // Goes back from the panel once the delete command has ended.
        PanelManager.Back();
    }
}
