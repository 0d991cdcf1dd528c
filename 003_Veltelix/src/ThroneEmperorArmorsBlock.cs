/*
 * Lays out armor tiles in centred horizontal rows, three per row by default, under the prefab's
 * "items/content" node. The constructor picks a winner or view-only prefab. CreateControls sets
 * the caption from Data "canTakeArmor" and builds tiles from Data "armors". Tile clicks are passed
 * on through OnItemClick.
 */
using Data;
using EZData;
using System.Collections.Generic;
using UnityEngine;

public class ThroneEmperorArmorsBlock : DynamicControl
{
  private readonly Property<string> _privateCaptionProperty = new Property<string>();
  private List<ThroneEmperorArmorElement> _armorTiles;
  private HorizontalLayout _currentLine;
  protected Transform _contentTransform;

  public Property<string> CaptionProperty => this._privateCaptionProperty;

  public string Caption
  {
    get => this.CaptionProperty.GetValue();
    set => this.CaptionProperty.SetValue(value);
  }

  protected override void CreateControls()
  {
    base.CreateControls();
    this.UpdateCaption();
    this.CreateItems(this.GetEmperorArmors());
  }

  public void UpdateCaption(bool withUpdate = false)
  {
    // A true "canTakeArmor" value shows the reward caption; otherwise the informational text is
    // shown.
    bool flag = this.Data.Get<bool>("canTakeArmor");
    this.Caption = flag ? Language.EmperorKingdom.RulerJotunheimSet_Reward : Language.EmperorKingdom.InformationTabGifts_Text4;
    if (!withUpdate)
      return;
    // Asks the parent panel to lay out again, but only when the caller requests it.
    this.ParentPanel.Update();
  }

  public ThroneEmperorArmorsBlock(bool isWinner)
    : base(isWinner ? "WorldThrone/Presents/ThroneEmperorArmorsBlock" : "WorldThrone/Presents/ThroneEmperorArmorsViewOnlyBlock")
  {
    this._layoutType = LayoutType.Vertical;
  }

  public override Transform ContentTransform
  {
    get
    {
      // The content node is looked up once and cached after that.
      if (this._contentTransform == null)
        this._contentTransform = this.Find("items/content");
      return this._contentTransform;
    }
  }

  public override Point PreferableSize
  {
    get
    {
      // The caption height is added to the base size, e.g. a base height of 400 and a caption of
      // 60 give 460. A missing caption adds nothing.
      Transform transform = this.Find("items/caption");
      int captionHeight = 0;
      if (transform != null)
        captionHeight = transform.GetComponent<UIWidget>().height;
      return new Point(base.PreferableSize.X, base.PreferableSize.Y + captionHeight, 0);
    }
  }

  protected List<EmperorPresentArmorData> GetEmperorArmors()
  {
    // Copies the presents into a new list, so the caller can change the result without touching
    // the stored data.
    EmperorPresentArmorsData presentArmorsData = this.Data.Get<EmperorPresentArmorsData>("armors");
    List<EmperorPresentArmorData> list = new List<EmperorPresentArmorData>();
    foreach (EmperorPresentArmorData presentArmorData in presentArmorsData.Presents.List)
      list.Add(presentArmorData);
    return list;
  }

  private void CreateItems(List<EmperorPresentArmorData> armors)
  {
    // Rows are filled in order, with spacing before every tile except the first in a row. Example
    // with capacity 3: seven armors give rows of 3, 3 and 1. Six armors leave an empty row opened
    // after the sixth tile, which is removed at the end.
    int lineCapacity = this.GetLineCapacity();
    int lineCount = 0;
    this._armorTiles = new List<ThroneEmperorArmorElement>();
    // No row is created for an empty list, but _armorTiles is still reset.
    if (armors.Count == 0)
      return;
    this._currentLine = this.CreateLine();
    foreach (EmperorPresentArmorData armor in armors)
    {
      if (lineCount > 0)
        this.CreateHorizontalSpacing(this._currentLine);
      this.CreateArmorTile(armor);
      ++lineCount;
      if (lineCount >= lineCapacity)
      {
        this._currentLine = this.CreateLine();
        lineCount = 0;
      }
    }
    // Only a trailing row with no tiles is cleaned away.
    if (lineCount != 0 || this._currentLine == null)
      return;
    this._currentLine.Clean();
    this._currentLine = null;
  }

  public event ParameterHandler<ThroneEmperorArmorElement> OnItemClick;

  protected void CreateArmorTile(EmperorPresentArmorData armor)
  {
    // Each tile's click is routed through TileClickHandler before it joins the current row.
    ThroneEmperorArmorElement control = IoCSetup.Resolve<ThroneEmperorArmorElement>(armor);
    control.OnClickEvent += new ParameterHandler<ThroneEmperorArmorElement>(this.TileClickHandler);
    this._armorTiles.Add(control);
    this._currentLine.AddChild<ThroneEmperorArmorElement>(control);
  }

  private void TileClickHandler(ThroneEmperorArmorElement armor)
  {
    if (this.OnItemClick == null)
      return;
    this.OnItemClick(armor);
  }

  protected virtual HorizontalLayout CreateLine()
  {
    HorizontalLayout control = new HorizontalLayout(HorizontalAnchor.Center, "LayoutControl");
    this.AddChild<HorizontalLayout>(control);
    return control;
  }

  /// <summary>
  /// Number of tiles per row; subclasses can override it.
  /// </summary>
  protected virtual int GetLineCapacity() => 3;

  protected virtual void CreateHorizontalSpacing(HorizontalLayout layout)
  {
    layout.AddChild<SpacingControl>(new SpacingControl(46, 225));
  }

  /// <summary>
  /// Cleans the last spacing in the row and does nothing if the row has none.
  /// </summary>
  protected virtual void RemoveLastSpacing(HorizontalLayout layout)
  {
    List<SpacingControl> childs = layout.GetChilds<SpacingControl>();
    if (childs.Count <= 0)
      return;
    childs[childs.Count - 1].Clean();
  }

  protected virtual SpacingControl CreateFirstSpacing() => new SpacingControl(80, 10);
}
