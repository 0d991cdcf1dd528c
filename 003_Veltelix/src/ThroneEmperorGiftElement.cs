/*
 * Displays one present item as a tile with title, description, remaining count and a send button.
 * If the item is a chest, a nested block lists its contents and makes the tile taller. SendClick
 * opens the send panel with UseItemHandler as a callback, and the callback counts one more use.
 * The icon is not set during creation; the owning list calls LoadImage when the tile comes into
 * view.
 */
using Data;
using EZData;
using UnityEngine;

public class ThroneEmperorGiftElement : DynamicControl
{
  private readonly Property<Texture2D> _privateImageProperty = new Property<Texture2D>();
  private readonly Property<string> _privateDescriptionProperty = new Property<string>();
  private readonly Property<string> _privateTitleProperty = new Property<string>();
  private readonly Property<string> _privateItemCountTitileProperty = new Property<string>();
  private readonly Property<bool> _privateSendButtonVisibleProperty = new Property<bool>();
  private readonly Property<bool> _privateShowControllsProperty = new Property<bool>();
  private readonly Property<int> _privateCountProperty = new Property<int>();
  private readonly Property<string> _privateSendButtonTextProperty = new Property<string>();
  private readonly Property<string> _privateHasNotItemsProperty = new Property<string>();
  /// <summary>
  /// Its Count and Used values give the remaining quantity, and UseItemHandler increments Used.
  /// </summary>
  protected EmperorPresentItemData _item;
  protected ThroneEmperorInnerGiftsBlock InnerGiftsGiftBlock;

  public Property<Texture2D> ImageProperty => this._privateImageProperty;

  public Texture2D Image
  {
    get => this.ImageProperty.GetValue();
    set => this.ImageProperty.SetValue(value);
  }

  public Property<string> DescriptionProperty => this._privateDescriptionProperty;

  public string Description
  {
    get => this.DescriptionProperty.GetValue();
    set => this.DescriptionProperty.SetValue(value);
  }

  public Property<string> TitleProperty => this._privateTitleProperty;

  public string Title
  {
    get => this.TitleProperty.GetValue();
    set => this.TitleProperty.SetValue(value);
  }

  public Property<string> ItemCountTitileProperty => this._privateItemCountTitileProperty;

  public string ItemCountTitile
  {
    get => this.ItemCountTitileProperty.GetValue();
    set => this.ItemCountTitileProperty.SetValue(value);
  }

  public Property<bool> SendButtonVisibleProperty => this._privateSendButtonVisibleProperty;

  public bool SendButtonVisible
  {
    get => this.SendButtonVisibleProperty.GetValue();
    set => this.SendButtonVisibleProperty.SetValue(value);
  }

  public Property<bool> ShowControllsProperty => this._privateShowControllsProperty;

  public bool ShowControlls
  {
    get => this.ShowControllsProperty.GetValue();
    set => this.ShowControllsProperty.SetValue(value);
  }

  public Property<int> CountProperty => this._privateCountProperty;

  public int Count
  {
    get => this.CountProperty.GetValue();
    set => this.CountProperty.SetValue(value);
  }

  public Property<string> SendButtonTextProperty => this._privateSendButtonTextProperty;

  public string SendButtonText
  {
    get => this.SendButtonTextProperty.GetValue();
    set => this.SendButtonTextProperty.SetValue(value);
  }

  public Property<string> HasNotItemsProperty => this._privateHasNotItemsProperty;

  public string HasNotItems
  {
    get => this.HasNotItemsProperty.GetValue();
    set => this.HasNotItemsProperty.SetValue(value);
  }

  public event ParameterHandler<DictionaryInfo.Item> OnClickEvent;

  public ThroneEmperorGiftElement(
    EmperorPresentItemData item,
    bool showControll = true,
    string prefabName = "WorldThrone/Presents/ThroneEmperorGiftElement")
    : base(prefabName)
  {
    this._item = item;
    this.ShowControlls = showControll;
  }

  /// <summary>
  /// A hidden tile reports its current widget size. A visible one is 768 wide and 227 tall plus the
  /// height of a visible inner block, e.g. 227 + 300 = 527.
  /// </summary>
  public override Point PreferableSize
  {
    get
    {
      if (!this.Visible)
        return new Point(this.UIWidget.width, this.UIWidget.height, 0);
      int y = this.InnerGiftsGiftBlock != null && this.InnerGiftsGiftBlock.Visible ? this.InnerGiftsGiftBlock.PreferableSize.Y : 0;
      return new Point(768, 227 + y, 0);
    }
  }

  /// <summary>
  /// Children of this tile are placed under its "Background" node.
  /// </summary>
  public override Transform ContentTransform => this.Find("Background");

  public void SendClick()
  {
    // The send panel receives the item and a callback that runs UseItemHandler.
    PanelData data = new PanelData();
    data.Set("item", this._item);
    data.Set("callback", new EmptyHandler(this.UseItemHandler));
    PanelManager.Instance.OpenPanel(IoCSetup.ResolveType<ThroneEmperorSendGiftPanel>(), data);
  }

  public void LoadImage()
  {
    if (this._item == null)
      return;
    this.SetImage(this.ImageProperty, this._item.Item.IconURL);
    // The inner block's images are loaded only while that block is visible.
    if (this._item == null || this.InnerGiftsGiftBlock == null || !this.InnerGiftsGiftBlock.Visible)
      return;
    this.InnerGiftsGiftBlock.LoadImage();
  }

  public override void Clean() => base.Clean();

  protected override void CreateControls()
  {
    base.CreateControls();
    this.UpdateData();
  }

  protected virtual void SetTopSize()
  {
    this.AddChild<VBorderSpacingControl>(new VBorderSpacingControl(220));
  }

  protected void UpdateData()
  {
    // Clears any previous icon; the real one comes later through LoadImage.
    this.SetImage(this.ImageProperty, null);
    if (this._item == null)
      return;
    // The title and description are looked up by the item's id.
    this.Title = (string) Language.Items.Name[this._item.ItemId];
    this.HasNotItems = Language.EmperorKingdom.YouDontHaveAnyCoffersGifts;
    this.ItemCountTitile = Language.Items_Store_Dialog.PlayerHas2;
    this.Description = (string) Language.Items.Description_tech[this._item.ItemId];
    this.SendButtonText = Language.Common.Send;
    // Child controls can only be added once the Unity instance exists, so the text is set but no
    // layout is built until then.
    if (!(bool)this.Instance)
      return;
    // A chest reuses its existing inner block rather than adding a second one, and the block is
    // refilled on every call. A non-chest item hides any block left from before.
    if (this._item != null && this._item.Item.ChestItems.Count > 0)
    {
      this.SetTopSize();
      if (this.InnerGiftsGiftBlock == null)
      {
        this.InnerGiftsGiftBlock = IoCSetup.Resolve<ThroneEmperorInnerGiftsBlock>(this._item.Item.ChestItems);
        this.AddChild<ThroneEmperorInnerGiftsBlock>(this.InnerGiftsGiftBlock);
      }
      else
        this.InnerGiftsGiftBlock.Visible = true;
      this.InnerGiftsGiftBlock.CleanChilds();
      this.InnerGiftsGiftBlock.FillItems();
    }
    else if (this.InnerGiftsGiftBlock != null)
      this.InnerGiftsGiftBlock.Visible = false;
    this.UpdateCount();
  }

  protected void UpdateCount()
  {
    // Without Data the count and send button are left as they are.
    if (this.Data == null)
      return;
    // Remaining quantity, e.g. Count 5 and Used 2 give 3.
    this.Count = this._item.Count - this._item.Used;
    // Send is offered only when something remains and the viewer is the winner.
    this.SendButtonVisible = this.Count > 0 && this.Data.Get<bool>("isWinner");
  }

  protected void UseItemHandler()
  {
    // Runs after a send. One remaining item becomes 0, which hides the send button.
    ++this._item.Used;
    this.UpdateCount();
  }
}
