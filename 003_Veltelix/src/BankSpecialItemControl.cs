/*
 * Binds one bank present to a list item: name, icon, a fixed detail caption, a count and an info
 * button. CreateControls fills the bound properties from the present's armor or item entry. The
 * info button opens a dialog chosen by the same type split: armor presents go to the armor
 * information dialog, and everything else goes to the item dialog.
 */
using EZData;
using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;
using Data;
using UnityEngine;

public class BankSpecialItemControl : DynamicControl
{
    /// <summary>
    /// Fixed at construction; its Type decides whether ArmorId or ItemId is used throughout.
    /// </summary>
    private readonly PresentData _presentData;

    private readonly Property<Texture2D> _privateIconTextureProperty = new Property<Texture2D>();
    private readonly Property<string> _privateItemNameProperty = new Property<string>();
    private readonly Property<string> _privateDetailInfoTextProperty = new Property<string>();
    private readonly Property<string> _privateCountTextProperty = new Property<string>();
    private readonly Property<bool> _privateClickEffectEnableProperty = new Property<bool>();

    public BankSpecialItemControl(PresentData present)
            : base("BankPanel/BankSpecialItemControl")
    {
        _presentData = present;
    }

    public Property<Texture2D> IconTextureProperty
    {
        get { return _privateIconTextureProperty; }
    }

    public Texture2D IconTexture
    {
        get { return IconTextureProperty.GetValue(); }
        set { IconTextureProperty.SetValue(value); }
    }

    public Property<string> ItemNameProperty
    {
        get { return _privateItemNameProperty; }
    }

    public string ItemName
    {
        get { return ItemNameProperty.GetValue(); }
        set { ItemNameProperty.SetValue(value); }
    }

    public Property<string> DetailInfoTextProperty
    {
        get { return _privateDetailInfoTextProperty; }
    }

    public string DetailInfoText
    {
        get { return DetailInfoTextProperty.GetValue(); }
        set { DetailInfoTextProperty.SetValue(value); }
    }

    public Property<string> CountTextProperty
    {
        get { return _privateCountTextProperty; }
    }

    public string CountText
    {
        get { return CountTextProperty.GetValue(); }
        set { CountTextProperty.SetValue(value); }
    }

    public Property<bool> ClickEffectEnableProperty
    {
        get { return _privateClickEffectEnableProperty; }
    }

    public bool ClickEffectEnable
    {
        get { return ClickEffectEnableProperty.GetValue(); }
        set { ClickEffectEnableProperty.SetValue(value); }
    }

    /// <summary>
    /// Plays the click sound, then sends only Armor presents to the armor dialog; every other type
    /// uses the item dialog.
    /// </summary>
    public void InfoBtnClick()
    {
        SoundManager.Instance.PlaySoundByName("click_base");
        switch (_presentData.Type)
        {
            case PresentType.Armor:
                ShowArmorInfo();
                break;
            default:
                ShowItemInfo();
                break;
        }
    }

    private void ShowItemInfo()
    {
        var data = new PanelData();
        data.Set("presentData", _presentData);
        // The item dialog gets the present plus a fromBank flag set to true, while the armor
        // dialog gets only the present under its own key.
        data.Set("fromBank", true);
        PanelManager.Instance.OpenPanel(IoCSetup.ResolveType<ActiveCitySkinBoostDialog>(), data);
    }

    private void ShowArmorInfo()
    {
        var data = new PanelData();
        data.Set("armorPresent", _presentData);
        PanelManager.Instance.OpenPanel(typeof(ThroneEmperorArmorInformationDialog), data);
    }

    /// <summary>
    /// Press start and end only toggle the bound info-button highlight.
    /// </summary>
    public void InfoBtnOnPressStart()
    {
        ClickEffectEnable = true;
    }

    public void InfoBtnOnPressEnd()
    {
        ClickEffectEnable = false;
    }

    protected override void CreateControls()
    {
        base.CreateControls();


        switch (_presentData.Type)
        {
            case PresentType.Armor:
                // The name is looked up by id before the dictionary check, so it is set even
                // without a dictionary entry; the icon is set only when TryGetValue finds one.
                ItemName = Language.Armors.Armors_Name[_presentData.ArmorId];
                DictionaryInfo.Armor armor;
                CoreBase.Game.Dictionary.Armors.TryGetValue(_presentData.ArmorId, out armor);
                if (armor != null)
                {
                    SetImage(IconTextureProperty, armor.IconURL);
                }
                break;
            default:
                ItemName = Language.Items.Name[_presentData.ItemId];
                DictionaryInfo.Item item;
                CoreBase.Game.Dictionary.Items.TryGetValue(_presentData.ItemId, out item);
                if (item != null)
                {
                    SetImage(IconTextureProperty, item.IconURL);
                }
                break;
        }

        DetailInfoText = Language.Bank_Dialog.MoreInfoOnItemBonuses;
        // The count is the present's Value formatted with comma separators and prefixed with x.
        CountText = "x" + Helper.FormatNumberWithSeparator(_presentData.Value, ",");
    }
}
