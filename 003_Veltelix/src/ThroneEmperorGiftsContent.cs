/*
 * Asks the server for the emperor's present items for the throne location. On every reply it
 * stores the items and the winner flag in Data, replaces the gifts block with a new one and
 * updates the parent panel. Clean removes the reply subscription.
 */
using Data;
using Braredex.Vikings.Server.API.Dictionary;

public class ThroneEmperorGiftsContent : VerticalDynamicContent
{
  private ThroneEmperorGiftsBlock _content;
  private bool _isWinner;

  public ThroneEmperorGiftsContent()
    : base("EmptyControl", 768)
  {
    this._layoutType = LayoutType.Vertical;
  }

  protected override void CreateControls()
  {
    this.IsFlexibleHeight = this.IsFlexibleWidth = true;
    base.CreateControls();
    this._isWinner = this.Data.Get<bool>("isWinner");
    // Winners request with id 0. Other viewers pass the current throne battle competition id.
    int battleCompetitionId = !this._isWinner ? CoreBase.Game.CompetitionsManager.ThroneBattleCompetitionId : 0;
    CoreBase.Server.ThronePlugin.RequestEmperorPresentItems(DataHelper.ThroneKingdomPoint, LocationType.WorldThrone, battleCompetitionId);
    CoreBase.Server.ThronePlugin.EmperorPresentItems += new ParameterHandler<EmperorPresentItemsData>(this.EmperorPresentItemsHandler);
  }

  private void EmperorPresentItemsHandler(EmperorPresentItemsData items)
  {
    this.Data.Set("items", items);
    this.Data.Set("isWinner", this._isWinner);
    // The previous block is cleaned before its replacement is added, so repeated replies leave a
    // single block.
    if (this._content != null)
      this._content.Clean();
    this._content = this.AddChild<ThroneEmperorGiftsBlock>(IoCSetup.Resolve<ThroneEmperorGiftsBlock>());
    this.ParentPanel.Update();
  }

  public override void Clean()
  {
    base.Clean();
    CoreBase.Server.ThronePlugin.EmperorPresentItems -= new ParameterHandler<EmperorPresentItemsData>(this.EmperorPresentItemsHandler);
  }
}
