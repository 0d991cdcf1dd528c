/*
 * Runs the hero skin-change screen: it lists skins for the user's fraction, tracks which one is
 * selected, shows that skin's model with the price and owned count of the change item, and asks
 * the server to apply the choice. CreateControls sets the pre-selected skin id through Refresh,
 * builds the skin items (which pre-select the match), then fills the texts. The left and right
 * scroll clicks turn the panel's clip offset into an item index and spring the panel to that
 * index. The HeroChanged subscription made in CreateControls is removed in Clean, so the two calls
 * must stay paired.
 */
using System;
using System.Collections.Generic;
using EZData;
using Braredex.Vikings.Server.API;
using UnityEngine;

public class ChangeSkinContent : DynamicControl
{
    /// <summary>
    /// Index of the leftmost visible skin item; each scroll click recomputes it from the panel's
    /// clip offset rather than trusting the stored value.
    /// </summary>
    protected int _skinItemsScroll;
    /// <summary>
    /// Skin id that CreateSkin compares against while building the list; it only affects selection
    /// at build time.
    /// </summary>
    private int _selectedSkinId;
    /// <summary>
    /// This one id serves as the dictionary item key, the language name key, the key into the
    /// user's items and, cast, the ItemType for the price lookup in UpdateSkin.
    /// </summary>
    protected const int CHANGE_SKIN_ITEM_ID = 13;

    /// <summary>
    /// Offsets added to every spring target computed in ScrollIcons.
    /// </summary>
    private const int SCROLL_VIEW_CENTER_X = 61;
    private const int SCROLL_VIEW_CENTER_Y = -49;


    /// <summary>
    /// Null until a skin is selected; BonusesClick and UpdateSkin do nothing while it is null.
    /// </summary>
    protected SkinItem _currentItem;
    /// <summary>
    /// Filled lazily by GetIconsScrollView and reused afterwards.
    /// </summary>
    private UIScrollView _iconsScrollView;

    #region Properties

    private readonly Property<string> _privateDescriptionProperty = new Property<string>();
    public Property<string> DescriptionProperty { get { return this._privateDescriptionProperty; } }
    public string Description
    {
        get
        {
            return this.DescriptionProperty.GetValue();
        }
        set
        {
            this.DescriptionProperty.SetValue(value);
        }
    }

    private readonly Property<string> _privateItemsCountTextProperty = new Property<string>();
    public Property<string> ItemsCountTextProperty { get { return this._privateItemsCountTextProperty; } }
    public string ItemsCountText
    {
        get
        {
            return this.ItemsCountTextProperty.GetValue();
        }
        set
        {
            this.ItemsCountTextProperty.SetValue(value);
        }
    }

    private readonly Property<string> _privateItemsCountStringProperty = new Property<string>();
    public Property<string> ItemsCountStringProperty { get { return this._privateItemsCountStringProperty; } }
    public string ItemsCountString
    {
        get
        {
            return this.ItemsCountStringProperty.GetValue();
        }
        set
        {
            this.ItemsCountStringProperty.SetValue(value);
        }
    }

    private readonly Property<long> _privateItemsCountProperty = new Property<long>();
    public Property<long> ItemsCountProperty { get { return this._privateItemsCountProperty; } }
    public long ItemsCount
    {
        get
        {
            return this.ItemsCountProperty.GetValue();
        }
        set
        {
            this.ItemsCountProperty.SetValue(value);
        }
    }

    private readonly Property<string> _privateBuyAndUseButtonTextProperty = new Property<string>();
    public Property<string> BuyAndUseButtonTextProperty { get { return this._privateBuyAndUseButtonTextProperty; } }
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

    private readonly Property<string> _privateUseButtonTextProperty = new Property<string>();
    public Property<string> UseButtonTextProperty { get { return this._privateUseButtonTextProperty; } }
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

    private readonly Property<int> _privatePriceProperty = new Property<int>();
    public Property<int> PriceProperty { get { return this._privatePriceProperty; } }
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

    private readonly Property<Texture2D> _privateItemIconProperty = new Property<Texture2D>();
    public Property<Texture2D> ItemIconProperty { get { return this._privateItemIconProperty; } }
    public Texture2D ItemIcon
    {
        get
        {
            return this.ItemIconProperty.GetValue();
        }
        set
        {
            this.ItemIconProperty.SetValue(value);
        }
    }

    private readonly Property<Sprite> _privateHeroModelProperty = new Property<Sprite>();
    public Property<Sprite> HeroModelProperty { get { return this._privateHeroModelProperty; } }
    public Sprite HeroModel
    {
        get
        {
            return this.HeroModelProperty.GetValue();
        }
        set
        {
            this.HeroModelProperty.SetValue(value);
        }
    }

    /// <summary>
    /// Holds non-common skins first and common skins after them, in the order CreateSkins adds
    /// them.
    /// </summary>
    private readonly Collection<SkinItem> _privateSkins = new Collection<SkinItem>(false);
    public Collection<SkinItem> Skins { get { return this._privateSkins; } }

    private readonly Property<bool> _privateSkinBonusesVisibleProperty = new Property<bool>();
    public Property<bool> SkinBonusesVisibleProperty { get { return this._privateSkinBonusesVisibleProperty; } }
    public bool SkinBonusesVisible
    {
        get
        {
            return this.SkinBonusesVisibleProperty.GetValue();
        }
        set
        {
            this.SkinBonusesVisibleProperty.SetValue(value);
        }
    }

    #endregion

    public ChangeSkinContent()
        : base("Hero/SkinContentBlock")
    {
    }

    #region Handlers for content

    /// <summary>
    /// Pays with money; the sound and the Back only happen once UpdateSkin has sent the request,
    /// and the screen closes without waiting for the server's reply.
    /// </summary>
    public void BuyAndUseClick()
    {
        if (!UpdateSkin(true)) return;

        SoundManager.Instance.PlaySoundByName("hire_a_hero");
        PanelManager.Back();
    }

    public void UseClick()
    {
        if (!UpdateSkin(false)) return;

        SoundManager.Instance.PlaySoundByName("hire_a_hero");
        PanelManager.Back();
    }

    /// <summary>
    /// Rounds the fractional index up before stepping back. With a clip offset of 300 and width 132
    /// the index is about 2.27, ceiling 3, result 2; at exactly 264 it is 2, result 1. It never
    /// goes below 0.
    /// </summary>
    public virtual void SkinScrollLeftClick()
    {
        float item = GetItemFromScroll();
        _skinItemsScroll = Mathf.CeilToInt(item);
        if (_skinItemsScroll > 0) _skinItemsScroll--;
        SetScrollPosition();
    }

    /// <summary>
    /// Rounds down before stepping forward, and only steps while a full page still fits. With 8
    /// skins and 5 per page, 2.27 floors to 2 and 2+5&lt;8 gives 3; at 3, 3+5 is not below 8, so it
    /// stays 3.
    /// </summary>
    public virtual void SkinScrollRightClick()
    {
        float item = GetItemFromScroll();
        _skinItemsScroll = Mathf.FloorToInt(item);

        if (_skinItemsScroll + SkinsPerPage < Skins.Count)
        {
            _skinItemsScroll++;
        }
        SetScrollPosition();
    }

    /// <summary>
    /// Opens the info dialog for the selected skin's id.
    /// </summary>
    public void BonusesClick()
    {
        if (_currentItem == null) return;

        SoundManager.Instance.PlaySoundByName("click_base");
        PanelManager.ThroneMailHeroSkinInfoDialog(_currentItem.Skin.Id);
    }

    /// <summary>
    /// Width of one skin item in scroll units; it converts clip offsets to indexes and indexes back
    /// to positions, so it must match the layout.
    /// </summary>
    protected virtual int SkinTitleWidth
    {
        get { return 132; }
    }

    protected virtual int SkinsPerPage
    {
        get { return 5; }
    }

    #endregion

    #region Virtual methods

    /// <summary>
    /// Puts the change item's name in color and bold tags inside a sentence that has its own color
    /// tag.
    /// </summary>
    protected virtual void SetDescriptionText()
    {
        string itemName = "[ffe49c][b]" + Language.Items.Name[CHANGE_SKIN_ITEM_ID] + "[/b][-]";
        Description = "[dca563]" + string.Format(Language.PalaceWarrior_ChangeHeroAppearance_Screen.WithHelpOfItemChangingAppearanceYouAtAnyTimeCanChangeLookOfYourHero, itemName) + "[-]";
    }

    /// <summary>
    /// Target x is minus index times width minus the center x. For index 2: -2*132-61 = -325, with
    /// y fixed at -49, sprung at strength 1000.
    /// </summary>
    protected virtual void ScrollIcons(UIScrollView scroll)
    {
        SpringPanel.Begin(
            scroll.panel.gameObject,
            new Vector3(-_skinItemsScroll*SkinTitleWidth - SCROLL_VIEW_CENTER_X, SCROLL_VIEW_CENTER_Y),
            1000f);
    }

    /// <summary>
    /// Returns 0 when no scroll view is found, so the clicks then act as if the first item were
    /// leftmost.
    /// </summary>
    protected float GetItemFromScroll()
    {
        UIScrollView scroll = GetIconsScrollView();
        if (scroll == null) return 0;

        float item = scroll.panel.clipOffset.x/SkinTitleWidth;
        return item;
    }

    /// <summary>
    /// Empty hook called right after CreateSkins, so overrides can append to Skins.
    /// </summary>
    protected virtual void AddEmptySkins()
    {
    }

    #endregion

    #region Protected methods

    /// <summary>
    /// Refresh must run before CreateSkins so that _selectedSkinId is set when each item checks
    /// whether to pre-select itself.
    /// </summary>
    protected override void CreateControls()
    {
        base.CreateControls();

        Refresh(this.Data.CityId);
        CreateSkins();
        AddEmptySkins();
        ChangeSkinItemUpdate();

        CoreBase.Game.HeroManager.HeroChanged += HeroManagerOnHeroChanged;
    }

    /// <summary>
    /// Drops the HeroChanged handler added in CreateControls.
    /// </summary>
    public override void Clean()
    {
        base.Clean();

        CoreBase.Game.HeroManager.HeroChanged -= HeroManagerOnHeroChanged;
    }

    #endregion

    #region Heroes change

    /// <summary>
    /// Two passes over the same values: the first adds non-common skins, skipping heroic ones the
    /// user has not unlocked; the second adds common skins, so those always follow.
    /// </summary>
    private void CreateSkins()
    {
        Dictionary<int, DictionaryInfo.HeroSkin>.ValueCollection skins = CoreBase.Game.Dictionary.HeroSkins[CoreBase.Game.User.Fraction].Values;
        foreach (var skin in skins)
        {
            if (skin.SkinType == HeroSkinType.Common) continue;
            if (skin.SkinType == HeroSkinType.Heroic && !CoreBase.Game.User.UnlockedSkins.Contains(skin.Id)) continue;
            CreateSkin(skin);
        }
        foreach (var skin in skins)
        {
            if (skin.SkinType != HeroSkinType.Common) continue;
            CreateSkin(skin);
        }
    }

    /// <summary>
    /// Selection happens before the item joins Skins, so _currentItem is set by the time the list
    /// holds it.
    /// </summary>
    private void CreateSkin(DictionaryInfo.HeroSkin skin)
    {
        var item = new SkinItem(skin, ItemClickedHandler);
        if (_selectedSkinId == skin.Id)
        {
            SelectItem(item);
        }
        Skins.Add(item);
    }

    /// <summary>
    /// Only updates the remembered skin id; the built list and current selection stay as they are.
    /// </summary>
    private void HeroManagerOnHeroChanged(int cityId)
    {
        Refresh(cityId);
    }

    /// <summary>
    /// Keeps the user's current pick if there is one; otherwise uses the skin of the current city's
    /// hero.
    /// </summary>
    private void Refresh(int cityId)
    {
        _selectedSkinId = _currentItem == null
            ? CoreBase.Game.User.CurrentCity.Hero.SkinId
            : _currentItem.Skin.Id;
    }

    /// <summary>
    /// The three texts are set before the lookup, so they show even if it fails; on failure Price,
    /// the icon and the counts are left unset.
    /// </summary>
    private void ChangeSkinItemUpdate()
    {
        SetDescriptionText();

        ItemsCountText = Language.PalaceWarrior_ChangeHeroAppearance_Screen.PlayerHas;
        BuyAndUseButtonText = Language.Common.BuyAndApply;
        UseButtonText = Language.Common.Apply;

        // Any exception from the dictionary lookup or SetImage lands in the catch below.
        try
        {
            DictionaryInfo.Item item = CoreBase.Game.Dictionary.Items[CHANGE_SKIN_ITEM_ID];
            Price = item.RealMoney;
            SetImage(ItemIconProperty, item.IconURL);
        }
        catch
        {
            Debug.LogError(String.Format("Change skin error: item with id '{0}' not exists!!", CHANGE_SKIN_ITEM_ID));
            return;
        }

        Data.ItemData item1;
        // Zero when the user holds none of the item.
        ItemsCount = CoreBase.Game.User.Items.TryGetValue(CHANGE_SKIN_ITEM_ID, out item1) ? item1.Count : 0;
        ItemsCountString = Helper.FormatNumberWithSeparator(ItemsCount, ",");
    }

    /// <summary>
    /// Clears the old item's flag first so only one item shows as selected.
    /// </summary>
    private void ItemClickedHandler(SkinItem item)
    {
        if (_currentItem != null)
            _currentItem.IsSelected = false;

        SelectItem(item);
    }

    /// <summary>
    /// Only heroic skins show the bonuses button.
    /// </summary>
    protected virtual void SelectItem(SkinItem item)
    {
        _currentItem = item;
        _currentItem.IsSelected = true;

        SetHeroImage(_currentItem.Skin.Model);
        SkinBonusesVisible = _currentItem.Skin.SkinType == HeroSkinType.Heroic;
    }

    protected virtual void SetHeroImage(string model)
    {
        CoreBase.LogVerbose("Load hero model: '{0}'", _currentItem.Skin.Model);
        SetImage(HeroModelProperty, model, true);
    }

    /// <summary>
    /// Checks run in this order: a skin is selected, the hero is garrisoned, the skin differs from
    /// the current one, and for paid use the user has enough money. Each check after the first
    /// shows a dialog and returns false; the free path skips the money check.
    /// </summary>
    private bool UpdateSkin(bool isForMoney)
    {
        if (_currentItem == null) return false;

        if (this.Data.City.Hero.State != HeroStateType.Garrisoned)
        {
            PanelManager.OpenAlertDialog(Language.Message.Attention, Language.Message.Warnings[20], delegate
            {
                SoundManager.Instance.PlaySoundByName("window_close", false);
                PanelManager.Back();
            }, Language.Common.Close);
            return false;
        }

        if (this.Data.City.Hero.SkinId == _currentItem.Skin.Id)
        {
            PanelManager.OpenAlertDialog(Language.Message.Attention, Language.Message.YouHaventMadeAnyChangesToHeroIcon, delegate
            {
                SoundManager.Instance.PlaySoundByName("window_close", false);
                PanelManager.Back();
            }, Language.Common.Close);
            return false;
        }

        // Price is read again here instead of from the Price property.
        DictionaryInfo.Item itemInfo = DataHelper.GetItemInfo((Braredex.Vikings.Server.API.Dictionary.ItemType) CHANGE_SKIN_ITEM_ID);
        if (isForMoney && CoreBase.Game.User.Money < itemInfo.RealMoney)
        {
            PanelManager.OpenAlertDialog(
                Language.Message.Attention, 
                Language.Message.ImpossibleToPerformActionNotEnoughGoldGoToBankToBuyGold, 
                OpenBankClick, Language.Common.Yes,
                delegate
                {
                    SoundManager.Instance.PlaySoundByName("window_close", false);
                    PanelManager.Back();
                }, Language.Common.Noo);
            return false;
        }

        // Fire-and-forget request; true means it was sent, not that it succeeded.
        CoreBase.Server.Hero.UpdateSkin(this.Data.CityId, _currentItem.Skin.Id, _currentItem.Skin.Sex, isForMoney);
        return true;
    }

    /// <summary>
    /// Closes the current dialog before opening the bank.
    /// </summary>
    public void OpenBankClick()
    {
        PanelManager.Back();
        PanelManager.OpenBank();
    }

    private void SetScrollPosition()
    {
        UIScrollView scroll = GetIconsScrollView();
        if (scroll == null) return;
        ScrollIcons(scroll);
    }

    /// <summary>
    /// Takes the first UISprite child whose panel is named skinsScrollView and uses the
    /// UIScrollView under that panel. If none is found, the cache stays null and the search runs
    /// again on the next call.
    /// </summary>
    private UIScrollView GetIconsScrollView()
    {
        if (Instance == null) return null;

        if (_iconsScrollView != null) return _iconsScrollView;

        foreach (var icon in Instance.GetComponentsInChildren<UISprite>())
        {
            if (icon == null) continue;
            if (icon.panel == null) continue;

            if (icon.panel.name != "skinsScrollView") continue;

            UIScrollView scrollView = icon.panel.GetComponentInChildren<UIScrollView>();
            if (scrollView == null) continue;

            _iconsScrollView = scrollView;
            break;
        }

        return _iconsScrollView;
    }
    #endregion
}
