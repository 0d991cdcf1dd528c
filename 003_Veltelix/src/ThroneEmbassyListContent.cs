/*
 * Shows the units reinforcing the world throne as a scrolling list of entries, with a summary of
 * scout and battle unit totals and a notice when the list is empty. CreateControls builds the
 * layout, subscribes to wonder updates and calls LoadDefences. LoadDefences asks the server for
 * the defender list. The reply handler, DefendersRecieve, removes its own subscription, stores the
 * reply in Data under "reinforce", then rebuilds the list and the summary in that order. A
 * Dispatch update for the world throne repeats the request, and Clean removes both server
 * subscriptions.
 */
using Data;
using EZData;
using Braredex.Vikings.Server.API.Dictionary;
using System;
using System.Collections.Generic;

public class ThroneEmbassyListContent : DynamicControl
{
  protected Scroll _scroll;
  private DynamicControl _noBlock;
  private DynamicControl _content;
  private ThroneCommonUnitsContent _commonUnits;
  private DynamicControl _block;
  /// <summary>
  /// Set only by UpdateCapacity, so it stays 0 when the city has no embassy or the embassy level
  /// gives no reinforcement bonus.
  /// </summary>
  private int _embassyCapacity;

  /// <summary>
  /// Raised with an entry's ReinforceData when that entry in the scroll is clicked.
  /// </summary>
  public event ParameterHandler<ReinforceData> Clicked;

  public ThroneEmbassyListContent()
    : base(null)
  {
  }

  protected override void CreateControls()
  {
    base.CreateControls();
    this.IsFlexibleHeight = this.IsFlexibleWidth = true;
    this.AddTopBorder();
    this.UpdateCapacity();
    this.AddSpacingBeforeCapacity();
    // The summary block made here can later be destroyed and recreated by ToggleCommonUnits, so
    // every use of _commonUnits checks it for null.
    this._commonUnits = IoCSetup.Resolve<ThroneCommonUnitsContent>();
    this._commonUnits.ItemClicked += new EmptyHandler(this.CommonUnitsItemClickHandler);
    this.AddChild<ThroneCommonUnitsContent>(this._commonUnits);
    ThroneEmbassyListContent embassyListContent = this;
    ThroneEmbassyListContent throneEmbassyListContent = this;
    // This spacing is kept in _block and passed to AddChild with the recreated summary block in
    // ToggleCommonUnits.
    SpacingControl control = new SpacingControl(0, 1);
    DynamicControl dynamicControl = control;
    throneEmbassyListContent._block = control;
    DynamicControl blockSpacing = dynamicControl;
    embassyListContent.AddChild<DynamicControl>(blockSpacing);
    this._scroll = this.AddChild<Scroll>();
    this.AddAfterScrollSpacing();
    // Stays hidden until UpdateData finds an empty defender list.
    this._noBlock = this.AddChild<NoBlock>(new NoBlock(Language.Embassy_Dialog.NoReinforcements), this);
    this._noBlock.IsFlexibleHeight = true;
    this._noBlock.Visible = false;
    // Clean removes this subscription.
    CoreBase.Server.Alliance.WonderUpdate += new Parameter3Handler<WonderUpdateReason, LocationType, Point>(this.ThroneUpdateHandler);
    this.LoadDefences();
  }

  protected void UpdateCapacity()
  {
    // Only the first embassy found is used; any early return leaves _embassyCapacity unchanged.
    List<BuildingData> buildingsByType = DataHelper.GetBuildingsByType(DictionaryInfo.BuildingType.Embassy, this.Data.CityId);
    if (buildingsByType.Count <= 0)
      return;
    DictionaryInfo.BuildingLevel currentLevelBuilding = buildingsByType[0].CurrentLevelBuilding;
    if (currentLevelBuilding == null)
      return;
    Dictionary<DictionaryInfo.BuildingBonusType, double> bonuses = currentLevelBuilding.Bonuses;
    if (!bonuses.ContainsKey(DictionaryInfo.BuildingBonusType.MaxNumberOfReinforcements))
      return;
    // The embassy bonus is raised by the alliance research percentage, then rounded. Example:
    // bonus 10 and research 25 give 10 * 1.25 = 12.5, and Math.Round rounds the midpoint to the
    // even value, 12.
    this._embassyCapacity = (int) Math.Round(bonuses[DictionaryInfo.BuildingBonusType.MaxNumberOfReinforcements] * (1.0 + (double) DataHelper.GetAllianceCityResearchValue(AllianceResearchType.HeroReinforcements) * 0.01));
  }

  protected virtual void AddTopBorder()
  {
  }

  protected virtual void AddStartBlocksToScroll()
  {
  }

  protected virtual void AddAfterScrollSpacing()
  {
    this.AddChild<VBorderSpacingControl>(new VBorderSpacingControl(11));
  }

  protected virtual void AddSpacingBeforeCapacity()
  {
    this.AddChild<SpacingControl>(new SpacingControl(0, 15));
  }

  private void ThroneUpdateHandler(WonderUpdateReason reason, LocationType locationType, Point point)
  {
    // Only a Dispatch on the world throne reloads the list; every other reason or location is
    // ignored.
    if (reason != WonderUpdateReason.Dispatch || locationType != LocationType.WorldThrone)
      return;
    this.LoadDefences();
  }

  private void LoadDefences()
  {
    // The handler unsubscribes itself on the first reply, so each request gets one handled
    // response.
    CoreBase.Server.Alliance.WonderDefendersListRecieve += new ParameterHandler<ReinforceEventData>(this.DefendersRecieve);
    CoreBase.Server.Alliance.RequestWonderDefenders(this.Data.WorldLocation.Point);
  }

  private void DefendersRecieve(ReinforceEventData reinforce)
  {
    CoreBase.Server.Alliance.WonderDefendersListRecieve -= new ParameterHandler<ReinforceEventData>(this.DefendersRecieve);
    // The reply can arrive after Data has been cleared, and then there is nothing to fill.
    if (this.Data == null)
      return;
    this.Data.Set("reinforce", reinforce);
    // UpdateData runs first because ToggleCommonUnits may remove or recreate _commonUnits. The
    // counts are then written into whatever summary block exists after that.
    this.UpdateData();
    this.PrepareCommonUnitsData();
    if (this._commonUnits == null)
      return;
    this._commonUnits.Update();
  }

  private void PrepareCommonUnitsData()
  {
    long battleUnits = 0;
    long spyUnits = 0;
    ReinforceEventData reinforceEventData = this.Data.Get<ReinforceEventData>("reinforce");
    foreach (BattleUnitData battleUnitData in reinforceEventData.TotalUnitsInWonder)
    {
      // Units are classified through the game dictionary by Id. Scouts add their Survived count to
      // spyUnits, and every other type adds to battleUnits.
      if (CoreBase.Game.Dictionary.Units[battleUnitData.Id].Type == UnitType.Scout)
        spyUnits += battleUnitData.Survived;
      else
        battleUnits += battleUnitData.Survived;
    }
    if (this._commonUnits == null)
      return;
    this._commonUnits.SpyUnitsCount = Helper.FormatNumberWithSeparator((double) spyUnits);
    this._commonUnits.BattleUnitsCount = Helper.FormatNumberWithSeparator((double) battleUnits);
    // Shows the number of reinforcement entries over the configured cap, e.g. 3 entries and a cap
    // of 10 give "3/10".
    this._commonUnits.ReinforcesCount = string.Format("{0}/{1}", Helper.FormatNumberWithSeparator((double) reinforceEventData.List.Count), (int) CoreBase.Game.Dictionary.GetConstant(CommonConstants.ReinforceCapAtWonderKingdom));
  }

  public override void Clean()
  {
    base.Clean();
    // Also drops a subscription still waiting for a reply, so no reply reaches a cleaned control.
    CoreBase.Server.Alliance.WonderDefendersListRecieve -= new ParameterHandler<ReinforceEventData>(this.DefendersRecieve);
    if (this._noBlock != null)
      this._noBlock.Clean();
    this._noBlock = null;
    CoreBase.Server.Alliance.WonderUpdate -= new Parameter3Handler<WonderUpdateReason, LocationType, Point>(this.ThroneUpdateHandler);
    if (this._commonUnits == null)
      return;
    this._commonUnits.ItemClicked -= new EmptyHandler(this.CommonUnitsItemClickHandler);
  }

  private void UpdateData()
  {
    // Layout updates stay locked while the scroll is emptied and refilled, and they are unlocked
    // at the end.
    this.LockUpdate(true);
    this._scroll.CleanChilds();
    // Hook for subclasses to put blocks ahead of the entries; it does nothing here.
    this.AddStartBlocksToScroll();
    List<ReinforceData> list = this.Data.Get<ReinforceEventData>("reinforce").List;
    // Entries without a user sort first; the rest go by total power, highest first. Equal powers
    // compare as equal, though List.Sort does not keep their order.
    list.Sort((Comparison<ReinforceData>) ((a, b) =>
    {
      if (a.User == null && b.User == null)
        return 0;
      if (a.User == null)
        return -1;
      if (b.User == null)
        return 1;
      return b.User.PowerTotal.CompareTo(a.User.PowerTotal);
    }));
    for (int index = 0; index < list.Count; ++index)
      this.AddDefence(list[index]);
    // An empty list hides the scroll and the summary block and shows the notice instead.
    this._scroll.Visible = list.Count != 0;
    this._noBlock.Visible = list.Count == 0;
    this.ToggleCommonUnits(list.Count == 0);
    this.LockUpdate(false);
  }

  /// <summary>
  /// Passing true destroys the summary block and unhooks it. Passing false creates one only when
  /// none exists.
  /// </summary>
  private void ToggleCommonUnits(bool hide)
  {
    if (hide)
    {
      if (this._commonUnits == null)
        return;
      this._commonUnits.ItemClicked -= new EmptyHandler(this.CommonUnitsItemClickHandler);
      this._commonUnits.Clean();
      this._commonUnits = null;
    }
    else
    {
      if (this._commonUnits != null)
        return;
      ThroneCommonUnitsContent control = IoCSetup.Resolve<ThroneCommonUnitsContent>();
      this.AddChild<ThroneCommonUnitsContent>(control, this._block);
      this._commonUnits = control;
      this._commonUnits.ItemClicked += new EmptyHandler(this.CommonUnitsItemClickHandler);
    }
  }

  private void AddDefence(ReinforceData defence)
  {
    // A new list item is resolved for each entry and its clicks are relayed through
    // ClickedHandler.
    EmbassyClassListItem control = IoCSetup.Resolve<EmbassyClassListItem>(defence, true);
    control.Clicked += new ParameterHandler<ReinforceData>(this.ClickedHandler);
    this._scroll.AddChild<EmbassyClassListItem>(control);
  }

  private void ClickedHandler(ReinforceData reinforce)
  {
    if (this.Clicked == null)
      return;
    this.Clicked(reinforce);
  }

  private void CommonUnitsItemClickHandler()
  {
    // Does nothing until a defender reply has been stored.
    if (this.Data == null || this.Data.Get<ReinforceEventData>("reinforce") == null)
      return;
    ReinforceEventData reinforceEventData = this.Data.Get<ReinforceEventData>("reinforce");
    PanelManager.OpenEmbassyReinforceDetails(reinforceEventData, false, true, false);
  }
}
