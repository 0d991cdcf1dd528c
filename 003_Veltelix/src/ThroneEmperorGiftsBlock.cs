/*
 * Builds a scrolling list of gift tiles from Data "items", with a message for viewers who are not
 * the winner. The scroll disables items that are out of view and reports visibility changes. The
 * handler loads a tile's image and refreshes it only when it comes into view, so icons are fetched
 * lazily.
 */
using Data;
using EZData;
using System.Collections.Generic;

public class ThroneEmperorGiftsBlock : DynamicControl
{
  private List<ThroneEmperorGiftElement> _giftTiles;
  private Scroll _scroll;
  private bool _isWinner;

  public event ParameterHandler<DictionaryInfo.Item> OnItemClickEvent;

  public ThroneEmperorGiftsBlock()
    : base("EmptyControl")
  {
    this._layoutType = LayoutType.Vertical;
  }

  protected override void CreateControls()
  {
    this.IsFlexibleHeight = this.IsFlexibleWidth = true;
    base.CreateControls();
    this._isWinner = this.Data.Get<bool>("isWinner");
    this.CreateGifts(this.GetEmperorGifts());
    // Bottom spacing is added even when there are no gifts.
    this.AddChild<VBorderSpacingControl>(new VBorderSpacingControl(20));
  }

  protected List<EmperorPresentItemData> GetEmperorGifts()
  {
    EmperorPresentItemsData presentItems = this.Data.Get<EmperorPresentItemsData>("items");
    return presentItems.Presents.List;
  }

  private void CreateGifts(List<EmperorPresentItemData> gifts)
  {
    this._isWinner = this.Data.Get<bool>("isWinner");
    this._giftTiles = new List<ThroneEmperorGiftElement>();
    // An empty gift list creates no scroll at all.
    if (gifts.Count == 0)
      return;
    this._scroll = new Scroll();
    this._scroll.ItemVisibleChanged += new Parameter2Handler<DynamicControl, bool>(this.ItemVisibleChangedHandler);
    // Off-screen items are disabled, and this is why images load in ItemVisibleChangedHandler
    // instead of during creation.
    this._scroll.DisableInvisibleItems = true;
    this.AddChild<Scroll>(this._scroll);
    this._scroll.AllowScroll = true;
    this.AddWarningSpacing();
    if (!this._isWinner)
    {
      this._scroll.AddChild<ThroneEmperorMessageBlock>(IoCSetup.Resolve<ThroneEmperorMessageBlock>(Language.EmperorKingdom.InformationTabGifts_Text1));
      this.AddWarningSpacing();
    }
    foreach (EmperorPresentItemData gift in gifts)
      this._scroll.AddChild<ThroneEmperorGiftElement>(this.CreateGiftTile(gift));
  }

  private ThroneEmperorGiftElement CreateGiftTile(EmperorPresentItemData item)
  {
    // The winner flag is passed as the tile's showControll value.
    ThroneEmperorGiftElement control = IoCSetup.Resolve<ThroneEmperorGiftElement>(item, this._isWinner);
    this._giftTiles.Add(control);
    control.OnClickEvent += new ParameterHandler<DictionaryInfo.Item>(this.TileClickHandler);
    return control;
  }

  private void TileClickHandler(DictionaryInfo.Item item)
  {
    if (this.OnItemClickEvent == null)
      return;
    this.OnItemClickEvent(item);
  }

  private void ItemVisibleChangedHandler(DynamicControl control, bool isVisible)
  {
    if (!(control is ThroneEmperorGiftElement element))
      return;
    // Only tiles that are becoming visible and are not hidden themselves load an image.
    if (!isVisible || !element.Visible)
      return;
    element.LoadImage();
    element.Update();
  }

  protected virtual void AddWarningSpacing()
  {
    this._scroll.AddChild<VBorderSpacingControl>(new VBorderSpacingControl(5));
  }
}
