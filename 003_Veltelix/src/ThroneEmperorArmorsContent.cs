/// <summary>
/// Wraps the armor block for the throne rewards view. When Data "isWinner" is false it first shows
/// spacing and a message block. It passes the winner flag to the block to choose its prefab, and it
/// relays tile clicks through OnArmorItemClick.
/// </summary>
public class ThroneEmperorArmorsContent : DynamicControl
{
  private ThroneEmperorArmorsBlock _armorsBlock;

  public event ParameterHandler<ThroneEmperorArmorElement> OnArmorItemClick;

  public ThroneEmperorArmorsContent()
    : base("EmptyControl")
  {
    this._layoutType = LayoutType.Vertical;
  }

  protected override void CreateControls()
  {
    this.IsFlexibleHeight = this.IsFlexibleWidth = true;
    base.CreateControls();
    // The same flag decides both whether the warning appears and which armor prefab the block
    // uses.
    bool flag = this.Data.Get<bool>("isWinner");
    if (!flag)
    {
      this.AddBeforeWarningSpacing();
      this.AddChild<ThroneEmperorMessageBlock>(IoCSetup.Resolve<ThroneEmperorMessageBlock>(Language.EmperorKingdom.InformationTabGifts_Text2));
    }
    this._armorsBlock = this.AddChild<ThroneEmperorArmorsBlock>(IoCSetup.Resolve<ThroneEmperorArmorsBlock>(flag));
    this._armorsBlock.OnItemClick += new ParameterHandler<ThroneEmperorArmorElement>(this.OnArmorItemClickHandler);
  }

  /// <summary>
  /// Needs CreateControls to have created _armorsBlock. It refreshes the caption and the parent
  /// layout.
  /// </summary>
  public void UpdateCaption() => this._armorsBlock.UpdateCaption(true);

  public override void Clean()
  {
    base.Clean();
    // When CreateControls never ran there is no block to unhook.
    if (this._armorsBlock == null)
      return;
    this._armorsBlock.OnItemClick -= new ParameterHandler<ThroneEmperorArmorElement>(this.OnArmorItemClickHandler);
  }

  protected void OnArmorItemClickHandler(ThroneEmperorArmorElement armor)
  {
    if (this.OnArmorItemClick == null)
      return;
    this.OnArmorItemClick(armor);
  }

  protected virtual void AddBeforeWarningSpacing()
  {
    this.AddChild<VBorderSpacingControl>(new VBorderSpacingControl(5));
  }
}
