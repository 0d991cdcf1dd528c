/*
 * Dialog content offering the laboratory item that unlocks an extra slot in an assault, either by
 * using one the player owns or by buying it with real money. UpdateControls finds the item in the
 * game dictionary and fills the price, owned count, image and texts; Use and BuyAndUse rely on
 * that lookup having found an item. Both actions pass a flag saying whether money is spent. If the
 * panel data supplies an "action" callback, the flag goes to that callback; otherwise the action
 * sends the slot extension to the server itself.
 */
using EZData;
using UnityEngine;

public class UnlockAssaultSlotContent : DynamicControl
{
    /// <summary>
    /// Set by UpdateControls and left null when the dictionary has no matching item; BuyAndUse
    /// reads its price.
    /// </summary>
    protected DictionaryInfo.Item item;
    private CityData city;
    private long _count;

    public UnlockAssaultSlotContent() : base("Assault/UnlockAssaultSlotControl")
    {
    }

    private readonly Property<string> _privateCountProperty = new Property<string>();

    public Property<string> CountProperty
    {
        get { return _privateCountProperty; }
    }

    public string Count
    {
        get { return CountProperty.GetValue(); }
        set { CountProperty.SetValue(value); }
    }

    private readonly Property<string> _privateItemCountTitileProperty = new Property<string>();

    public Property<string> ItemCountTitileProperty
    {
        get { return _privateItemCountTitileProperty; }
    }

    public string ItemCountTitile
    {
        get { return ItemCountTitileProperty.GetValue(); }
        set { ItemCountTitileProperty.SetValue(value); }
    }

    private readonly Property<int> _privatePriceProperty = new Property<int>();

    public Property<int> PriceProperty
    {
        get { return _privatePriceProperty; }
    }

    public int Price
    {
        get { return PriceProperty.GetValue(); }
        set { PriceProperty.SetValue(value); }
    }

    private readonly Property<Texture2D> _privateImageProperty = new Property<Texture2D>();

    public Property<Texture2D> ImageProperty
    {
        get { return _privateImageProperty; }
    }

    public Texture2D Image
    {
        get { return ImageProperty.GetValue(); }
        set { ImageProperty.SetValue(value); }
    }

    private readonly Property<string> _privateItemDescriptionProperty = new Property<string>();

    public Property<string> ItemDescriptionProperty
    {
        get { return _privateItemDescriptionProperty; }
    }

    public string ItemDescription
    {
        get { return ItemDescriptionProperty.GetValue(); }
        set { ItemDescriptionProperty.SetValue(value); }
    }

    private readonly Property<bool> _privateBuyButtonVisibleProperty = new Property<bool>();

    public Property<bool> BuyButtonVisibleProperty
    {
        get { return _privateBuyButtonVisibleProperty; }
    }

    public bool BuyButtonVisible
    {
        get { return BuyButtonVisibleProperty.GetValue(); }
        set { BuyButtonVisibleProperty.SetValue(value); }
    }

    private readonly Property<string> _privateCaptionProperty = new Property<string>();

    public Property<string> CaptionProperty
    {
        get { return _privateCaptionProperty; }
    }

    public string Caption
    {
        get { return CaptionProperty.GetValue(); }
        set { CaptionProperty.SetValue(value); }
    }

    public virtual void Use()
    {
        ParameterHandler<bool> action = Data.Get<ParameterHandler<bool>>("action");
        // When the opener supplies a callback, it receives false and UseAction is skipped, so this
        // method neither calls the server nor closes the panel.
        if (action != null)
        {
            action(false);
        }
        else
        {
            UseAction(false);
        }
    }

    public virtual void BuyAndUse()
    {
        // The gold check comes first. With too little money, a billing trigger is recorded with
        // the item id and an alert offers the bank (Yes runs OpenBankClick, No steps back), and
        // nothing is bought.
        if (CoreBase.Game.User.Money < item.RealMoney)
        {
            BillingStatistics.SetTriggerType(Braredex.Vikings.Server.API.TriggerType.AssaultSlotUnlock, item.Id.ToString());
            PanelManager.OpenAlertDialog(Language.Message.Attention,
                Language.Message.ImpossibleToPerformActionNotEnoughGoldGoToBankToBuyGold, OpenBankClick,
                Language.Common.Yes, PanelManager.Back, Language.Common.Noo, false);

            return;
        }
        SoundManager.Instance.PlaySoundByName("purchase", string.Empty, null);
        ParameterHandler<bool> action = Data.Get<ParameterHandler<bool>>("action");
        if (action != null)
        {
            action(true);
        }
        else
        {
            UseAction(true);
        }
    }

    protected void UseAction(bool money)
    {
        // The assault id comes from the "assaultData" panel value and the money flag is passed
        // through unchanged; the dialog then closes with a sound.
        CoreBase.Server.Assault.AssaultExtend(Data.Get<AssaultData>("assaultData").Id, money);
        SoundManager.Instance.PlaySoundByName("window_close", false, string.Empty, null);
        PanelManager.Back();
    }

    protected virtual string FormatItemDescription()
    {
        // Wraps the localized sentence in a colour tag and inserts the item's localized name, bold
        // and in its own colour, as the format argument.
        return "[dca563]" + string.Format(Language.OnslaughtMoreDetailed_Dialog.WithHelpOfItemNYouCanOpenAdditionalSlotForOneMoreParticipantOfOnslaught,
            "[ffe49c][b]" + (string) Language.Items.Name[item.Id] + "[/b][-]") + "[-]";
    }

    protected override void UpdateControls()
    {
        base.UpdateControls();
        // There is no break, so if several laboratory items have the slot-unlocking type, the last
        // one enumerated wins.
        foreach (var vItem in CoreBase.Game.Dictionary.Items)
        {
            if (vItem.Value.ItemGroup != Braredex.Vikings.Server.API.Dictionary.ItemGroup.Laboratory)
                continue;
            if (vItem.Value.Type != Braredex.Vikings.Server.API.Dictionary.ItemType.AssaultSlotUnlockingItem)
                continue;
            item = vItem.Value;
        }

        if (item != null)
        {
            Data.ItemData userItem = DataHelper.GetUserItem(item.Id);
            Price = item.RealMoney;
            // When GetUserItem returns null, the owned count is 0.
            _count = userItem != null ? userItem.Count : 0;
            SetImage(ImageProperty, item.IconURL);
        }
        else
        {
            // Without an item, the remaining labels are not filled.
            return;
        }
        ItemCountTitile = Language.PalaceWarrior_ChangeHeroAppearance_Screen.PlayerHas;
        Count = Helper.FormatNumberWithSeparator(_count);
        // Buying is offered only when none is owned: a count of 0 shows the button, and 1 or more
        // hides it.
        BuyButtonVisible = _count < 1;
        Caption = Language.OnslaughtMoreDetailed_Dialog.YouCanDeblockThisSlotAndLetOneMoreJarlTakePartInOnslaught;

        ItemDescription = FormatItemDescription();
    }

    public void OpenBankClick()
    {
        // Back closes the alert before the bank opens.
        PanelManager.Back();

        PanelManager.OpenBank();
    }
}
