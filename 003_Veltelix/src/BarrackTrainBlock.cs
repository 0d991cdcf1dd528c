/*
 * Lets the player pick how many of one unit type to train and pay with resources or money.
 * CreateControls builds the price holder, hint and slider, restores a selection saved in Data
 * under "selectedUnits", and subscribes to competition, boost and keyboard events; Clean removes
 * these. The slider's maximum is barrack capacity scaled by bonuses, and each slider change reruns
 * UpdatePrices to recompute costs, time and money price. ImproveClick either opens the resource
 * purchase panel or buys with resources and waits for the server; DonateImproveClick buys with
 * money.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using EZData;
using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;
using UnityEngine;

public class BarrackTrainBlock : ImproveBlock
{
 private readonly EZData.Property<string> _privateCaptionProperty = new EZData.Property<string>();

 public Property<string> CaptionProperty
 {
  get
  {
   return _privateCaptionProperty;
  }
 }

 public string Caption
 {
  get
  {
   return CaptionProperty.GetValue();
  }
  set
  {
   CaptionProperty.SetValue(value);
  }
 }

 private readonly EZData.Property<string> _privateUnitsValueProperty = new EZData.Property<string>();

 public Property<string> UnitsValueProperty
 {
  get
  {
   return _privateUnitsValueProperty;
  }
 }

 public string UnitsValue
 {
  get
  {
   return UnitsValueProperty.GetValue();
  }
  set
  {
   UnitsValueProperty.SetValue(value);
  }
 }

 /// <summary>
 /// Hint target for the competition money discount. UpdateCompetitionBonus enables it and
 /// GoldClickHandler fills it.
 /// </summary>
 private readonly EZData.Property<HintTargetContext> _privateCompetitionTrainGoldPriceProperty = new EZData.Property<HintTargetContext>(new HintTargetContext(false));

 public Property<HintTargetContext> CompetitionTrainGoldPriceProperty
 {
  get
  {
   return _privateCompetitionTrainGoldPriceProperty;
  }
 }

 public HintTargetContext CompetitionTrainGoldPrice
 {
  get
  {
   return CompetitionTrainGoldPriceProperty.GetValue();
  }
 }

 public readonly VariableContext<SliderContext> SliderEzVariableContext = new VariableContext<SliderContext>(null);

 public SliderContext Slider
 {
  get
  {
   return SliderEzVariableContext.Value;
  }
  set
  {
   SliderEzVariableContext.Value = value;
  }
 }

 private IEnumerator _keyboardVisibleCoroutine;

 /// <summary>
 /// Cached child named "keyboardOffset" under the input. When it is missing, the input's own
 /// transform is used.
 /// </summary>
 private Transform keyboardOffset;

 /// <summary>
 /// True while CreateControls runs. The update handlers skip their work during that time, because
 /// the slider and price holder may not exist yet.
 /// </summary>
 private bool _ignoreUpdates;

 private UnitTrainBlockPriceHolder _priceHolder;

 private HintControl _hint;

 /// <summary>
 /// Training time for the selected count before the competition reduction. UpdatePrices sets it.
 /// </summary>
 private double _upgradeTime;

 /// <summary>
 /// Training time after the competition reduction. This is the value shown as ImproveTime.
 /// </summary>
 private double _competitionUpgradeTime;

 /// <summary>
 /// Money price for the selected count before the competition discount.
 /// </summary>
 private long _donatePrice;

 public BarrackTrainBlock() : base("BuildingsPanel/Barrack/Unit/BarrackUnitTrainBlock")
 {
 }

 public override void ImproveClick()
 {
  if (Data == null)
  {
   return;
  }
  // A selection of 0 only shows an alert.
  if (Slider.SelectedCount == 0L)
  {
   PanelManager.OpenAlertDialog(Language.Barracks_Dialog.Tab_Training, Language.Message.YouHaveToChooseAtLeast1Warrior, PanelManager.Back, Language.Common.Close, null, null, false);
   return;
  }
  var city = CoreBase.Game.User.GetCity(Data.CityId);
  // If the queue holds an entry for this city, the "is training" dialog for that entry opens and
  // nothing is bought.
  if (city.UnitsQueue.Count >= 1)
  {
   using (var enumerator = Data.City.UnitsQueue.GetEnumerator())
   {
    while (enumerator.MoveNext())
    {
     var current = enumerator.Current;
     if (current.Value.CityId != Data.CityId)
     {
      continue;
     }
     PanelManager.OpenBarrackIsTrainingDialog(Data.CityId, current.Key, current.Value.Id, current.Value.Count, false);
     return;
    }
   }
  }
  var unitId = Data.Get<UnitId>("unitId");
  if (unitId == UnitId.None)
  {
   return;
  }
  var unit = CoreBase.Game.Dictionary.Units[unitId];
  var trainCostBonus = DataHelper.GetTrainCostBonus(unit);
  var upgradeProblems = DataHelper.GetUpgradeProblems(Data.CityId, unit, Slider.SelectedCount, trainCostBonus);
  // A null result or any missing price sends the player to the resource purchase panel. The
  // selection is saved in Data first so that CreateControls can restore it.
  if (upgradeProblems == null || upgradeProblems.Prices.Count != 0)
  {
   Data.Set("selectedUnits", Slider.SelectedCount);
   PanelManager.OpenResourceBuyPanel(Data.CityId, unit.Obtains, Slider.SelectedCount, trainCostBonus);
   return;
  }
  // Buys with resources, then waits for the server command through CommandWaitingHandler.
  CoreBase.Server.Unit.Buy(CoreBase.Game.User.CurrentCityId, unit.Id, Slider.SelectedCount, ObtainType.Resources);
  Server.BasePlugin.Waiting += CommandWaitingHandler;
 }

 /// <summary>
 /// Invoked by the price holder's OpenResource event. It opens the resource purchase panel only
 /// when resources are missing, using the same check as ImproveClick.
 /// </summary>
 private void OpenResourceHandler()
 {
  if (Data == null)
  {
   return;
  }
  var unitId = Data.Get<UnitId>("unitId");
  if (unitId == UnitId.None)
  {
   return;
  }
  var unit = CoreBase.Game.Dictionary.Units[unitId];
  var trainCostBonus = DataHelper.GetTrainCostBonus(unit);
  var upgradeProblems = DataHelper.GetUpgradeProblems(Data.CityId, unit, Slider.SelectedCount, trainCostBonus);
  if (upgradeProblems != null && upgradeProblems.Prices.Count == 0)
  {
   return;
  }
  Data.Set("selectedUnits", Slider.SelectedCount);
  PanelManager.OpenResourceBuyPanel(Data.CityId, unit.Obtains, Slider.SelectedCount, trainCostBonus);
 }

 /// <summary>
 /// Unsubscribes on its first call, whatever the type. Only an End type goes back one panel and
 /// switches BuildingPanel to tab 2.
 /// </summary>
 protected virtual void CommandWaitingHandler(string cmd, CommandWaitingType type, int error)
 {
  if (PanelManager.Instance.PreviousData != null)
  {
   PanelManager.Instance.PreviousData.Set("unitsTrainingSuccess", true);
  }
  Server.BasePlugin.Waiting -= CommandWaitingHandler;
  if (type != CommandWaitingType.End)
  {
   return;
  }
  PanelManager.Back();
  var panel = PanelManager.Instance.GetPanel<BuildingPanel>();
  if (panel != null)
  {
   panel.SetTab(2);
  }
 }

 public override void DonateImproveClick()
 {
  if (Data == null)
  {
   return;
  }
  if (Slider.SelectedCount == 0L)
  {
   PanelManager.OpenAlertDialog(Language.Barracks_Dialog.Tab_Training, Language.Message.YouHaveToChooseAtLeast1Warrior, PanelManager.Back, Language.Common.Close, null, null, false);
   return;
  }
  var unitId = Data.Get<UnitId>("unitId");
  if (unitId == UnitId.None)
  {
   return;
  }
  var unit = CoreBase.Game.Dictionary.Units[unitId];
  var upgradeMoney = DataHelper.GetUpgradeMoney(unit.Obtains);
  if (upgradeMoney < 0L)
  {
   PanelManager.OpenAlertDialog(Language.Units_Dialog.ImpossibleAction, Language.Units_Dialog.CantTrainByDonateNotEnoughMoney, PanelManager.Back, Language.Common.Close, null, null, false);
   return;
  }
  // The money cost is rounded up after the competition discount. For example, a price of 40 with
  // 10 units and a 25 bonus gives ceil(400 × 0.75) = 300.
  var num = Math.Ceiling(upgradeMoney * Slider.SelectedCount * (1.0 - CoreBase.Game.CompetitionsManager.GetCurrentAndEqualBonusesValue(BonusType.Competition_ArenaWarriorTrainVip) * 0.01));
  if (CoreBase.Game.User.Money < num)
  {
   // Records the trigger type with the unit id before the not-enough-money dialog opens.
   BillingStatistics.SetTriggerType(TriggerType.BarrackDonateUnit, ((int)unit.Id).ToString());
   PanelManager.OpenNotEnoughtMoneyDialog();
   return;
  }
  CoreBase.Server.Unit.Buy(CoreBase.Game.User.CurrentCityId, unit.Id, Slider.SelectedCount, ObtainType.Donate);
  SoundManager.Instance.PlaySoundByName("training_end", string.Empty, null);
  // After a money purchase, the slider is reset to 0 and the prices are recomputed.
  UpdateSlider();
  UpdatePrices();
 }

 public override Transform ContentTransform
 {
  get
  {
   return Find("Table");
  }
 }

 /// <summary>
 /// Undoes what CreateControls set up: it clears the hint, stops the scroll coroutine, disposes the
 /// slider and unsubscribes all three event handlers.
 /// </summary>
 public override void Clean()
 {
  base.Clean();
  _hint.Clean();
  if (_keyboardVisibleCoroutine != null)
  {
   PanelManager.Instance.StopCoroutine(_keyboardVisibleCoroutine);
  }
  _keyboardVisibleCoroutine = null;
  Slider.Dispose();
  CoreBase.Game.CompetitionsManager.Changed -= CompetitionsChangedHandler;
  CoreBase.Game.UserManager.BoostChanged -= UserManagerOnBoostChanged;
  KeyboardWrapper.Instance.VisibleChanged -= KeyboardVisibleChangedHandler;
 }

 /// <summary>
 /// Fills the hint with the time-reduction bonus text. The percentage is inserted in the second
 /// color, and each colored part is closed by "[-]".
 /// </summary>
 public void TimeClickHandler()
 {
  var currentAndEqualBonusesValue = CoreBase.Game.CompetitionsManager.GetCurrentAndEqualBonusesValue(BonusType.Competition_ArenaWarriorTrainVipDecreaseTime);
  var panel = new PanelData();
  panel.Set("text", string.Format(GetHintFirstColor() + Language.Hints.BonusesFromSpecialCompetitions[3] + "[-]", GetHintSecondColor() + Helper.FormatPercent(currentAndEqualBonusesValue.ToString()) + "[-]"));
  _hint.SetData(panel);
 }

 public void GoldClickHandler()
 {
  var currentAndEqualBonusesValue = CoreBase.Game.CompetitionsManager.GetCurrentAndEqualBonusesValue(BonusType.Competition_ArenaWarriorTrainVip);
  var panel = new PanelData();
  panel.Set("text", string.Format(GetHintFirstColor() + Language.Hints.BonusesFromSpecialCompetitions[8] + "[-]", GetHintSecondColor() + Helper.FormatPercent(currentAndEqualBonusesValue.ToString()) + "[-]"));
  _hint.SetData(panel);
 }

 protected virtual string GetHintFirstColor()
 {
  return "[FFE49C]";
 }

 protected virtual string GetHintSecondColor()
 {
  return "[FEDF03]";
 }

 /// <summary>
 /// _ignoreUpdates stays set until the slider exists. Prices are then computed once before the hint
 /// targets are registered and enabled.
 /// </summary>
 protected override void CreateControls()
 {
  _ignoreUpdates = true;
  base.CreateControls();
  _hint = new HintControl(Parent.Instance.gameObject, 50);
  _priceHolder = new UnitTrainBlockPriceHolder();
  _priceHolder.OpenResource += OpenResourceHandler;
  AddChild(_priceHolder);
  Caption = Language.Units_Dialog.TrainCost;
  ImproveText = Language.Units_Dialog.TrainCost;
  LeftText = Language.Units_Dialog.TrainForResources;
  RightText = Language.Units_Dialog.SaveOnResourcesAndTime;
  ImproveButtonText = Language.Common.Train;
  DonateImproveButtonText = Language.Common.Train;
  UpdateSlider(Data.Contain("selectedUnits") ? Data.Get<long>("selectedUnits") : 0L);
  _ignoreUpdates = false;
  UpdatePrices();
  CompetitionBonusTime.Register(_hint, this, TimeClickHandler, null, 5f, 86, -1);
  CompetitionTrainGoldPrice.Register(_hint, this, GoldClickHandler, null, 5f, 87, -1);
  UpdateCompetitionBonus();
  CoreBase.Game.CompetitionsManager.Changed += CompetitionsChangedHandler;
  KeyboardWrapper.Instance.VisibleChanged += KeyboardVisibleChangedHandler;
  CoreBase.Game.UserManager.BoostChanged += UserManagerOnBoostChanged;
 }

 /// <summary>
 /// The maximum is round(capacity × (1 + (research + hero + effect + boost) / 100)). For example, a
 /// capacity of 100 with bonuses totaling 25 gives 125. The selection is capped at that maximum,
 /// the third argument is 1 only when the maximum is above 0, and UpdatePrices is the change
 /// callback.
 /// </summary>
 private void UpdateSlider(long selectedUnits = 0L)
 {
  Slider = Slider ?? new SliderContext();
  var userResearchValuesSum = DataHelper.GetUserResearchValuesSum(ResearchType.Train_UnitTrainTimeLesserpercent, ResearchType.AllUnitTrainTimeLesserpercent);
  userResearchValuesSum += DataHelper.GetAllianceCityResearchValue(AllianceResearchType.AllUnitsImprovementSpeed);
  var boostBonus = DataHelper.GetBoostBonus(BoostType.BarrackMaxUnits);
  var num = DataHelper.GetHeroBonusValue(HeroSkillsType.TrainUnitTimeLesserperсent) + DataHelper.GetAllEffectsBonusValue(EffectBonusType.UnitTrainCountIncreaseps);
  var num2 = Mathf.RoundToInt(CalculateMaxTrainingUnitsNumber() * (1f + (userResearchValuesSum + num + boostBonus) / 100f));
  Slider.Init(Math.Min(selectedUnits, num2), num2, (num2 <= 0) ? 0 : 1, this, UpdatePrices, "{0}");
 }

 private void KeyboardVisibleChangedHandler(bool v)
 {
  if (!(Instance && Instance.activeInHierarchy))
  {
   return;
  }
  var inputEx = Instance.GetComponentInChildren<UIInputEx>();
  if (!inputEx)
  {
   CoreBase.LogWarning("Failed to fint UIInputEx");
   return;
  }
  if (UIInputBase.selection != inputEx)
  {
   return;
  }
  // Unlike the removal block, the scroll target can be a "keyboardOffset" child, and the offset is
  // passed unnegated (0 here).
  keyboardOffset = keyboardOffset ?? inputEx.transform.Find("keyboardOffset");
  var transform = keyboardOffset ?? inputEx.transform;
  var listBox = this.FindParent<ListBox>();
  if (listBox == null)
  {
   CoreBase.LogWarning("Failed to find parent ListBox");
   return;
  }
  listBox.AllowAnyScrollPosition = v;
  if (_keyboardVisibleCoroutine != null)
  {
   PanelManager.Instance.StopCoroutine(_keyboardVisibleCoroutine);
  }
  _keyboardVisibleCoroutine = null;
  if (!v)
  {
   return;
  }
  PanelManager.Instance.StartCoroutine(_keyboardVisibleCoroutine = Helper.KeyboardShowCoroutine(listBox, transform.transform, GetKeyboardOffset()));
 }

 protected virtual int GetKeyboardOffset()
 {
  return 0;
 }

 protected override void UpdateControls()
 {
  base.UpdateControls();
  if (_ignoreUpdates)
  {
   return;
  }
  if (Data == null)
  {
   return;
  }
  UnitsUpdated();
 }

 /// <summary>
 /// Each competition hint is enabled only after the forced tutorial is finished and while its bonus
 /// is above 0.
 /// </summary>
 private void UpdateCompetitionBonus()
 {
  var currentAndEqualBonusesValue = CoreBase.Game.CompetitionsManager.GetCurrentAndEqualBonusesValue(BonusType.Competition_ArenaWarriorTrainVipDecreaseTime);
  CompetitionBonusTime.Enabled = TutorialManager.Instance.ForceTutorialFinished && currentAndEqualBonusesValue > 0;
  var currentAndEqualBonusesValue2 = CoreBase.Game.CompetitionsManager.GetCurrentAndEqualBonusesValue(BonusType.Competition_ArenaWarriorTrainVip);
  CompetitionTrainGoldPrice.Enabled = TutorialManager.Instance.ForceTutorialFinished && currentAndEqualBonusesValue2 > 0;
 }

 protected override void BuildingsUpdated()
 {
  base.BuildingsUpdated();
  if (_ignoreUpdates)
  {
   return;
  }
  // Building changes can alter barrack capacity, so the slider is rebuilt and keeps the current
  // selection.
  UpdateSlider(Slider.SelectedCount);
 }

 /// <summary>
 /// The block is hidden when the unit is unknown, when its requirements are unmet, or when this
 /// unit is already in this city's training queue.
 /// </summary>
 protected override void UnitsUpdated()
 {
  base.UnitsUpdated();
  if (_ignoreUpdates || Data == null)
  {
   return;
  }
  var unitId = Data.Get<UnitId>("unitId");
  if (unitId == UnitId.None)
  {
   return;
  }
  if (!CoreBase.Game.Dictionary.Units.TryGetValue(unitId, out var unit))
  {
   Visible = false;
   return;
  }
  var upgradeProblems = DataHelper.GetUpgradeProblems(Data.CityId, unit.Obtains);
  if (upgradeProblems == null || upgradeProblems.Requirements.Count != 0)
  {
   Visible = false;
   return;
  }
  if (DataHelper.GetUnitQueueData(Data.CityId, unit.Id) != null)
  {
   Visible = false;
   return;
  }
  Visible = true;
 }

 private void UpdatePrices()
 {
  if (Data == null)
  {
   return;
  }
  var unitId = Data.Get<UnitId>("unitId");
  if (unitId == UnitId.None)
  {
   return;
  }
  var unit = CoreBase.Game.Dictionary.Units[unitId];
  if (unit == null)
  {
   return;
  }
  double upgradePrice = DataHelper.GetUpgradePrice(unit, ResourceType.Wood);
  double upgradePrice2 = DataHelper.GetUpgradePrice(unit, ResourceType.Stone);
  double upgradePrice3 = DataHelper.GetUpgradePrice(unit, ResourceType.Iron);
  double upgradePrice4 = DataHelper.GetUpgradePrice(unit, ResourceType.Food);
  double upgradePrice5 = DataHelper.GetUpgradePrice(unit, ResourceType.Gold);
  // Shows only the resources the unit costs at all. The cost is then scaled by the selected count
  // and the train cost bonus and truncated. For example, 100 wood × 5 units × 0.9 gives 450.
  _priceHolder.SetPriceItems(upgradePrice > 0.0, upgradePrice2 > 0.0, upgradePrice3 > 0.0, upgradePrice4 > 0.0, upgradePrice5 > 0.0);
  var trainCostFactor = Slider.SelectedCount * DataHelper.GetTrainCostBonus(unit);
  upgradePrice *= trainCostFactor;
  upgradePrice2 *= trainCostFactor;
  upgradePrice3 *= trainCostFactor;
  upgradePrice4 *= trainCostFactor;
  upgradePrice5 *= trainCostFactor;
  _priceHolder.SetPrices((long)upgradePrice, (long)upgradePrice2, (long)upgradePrice3, (long)upgradePrice4, (long)upgradePrice5);
  var unitTierTrainSpeedBonus = GetUnitTierTrainSpeedBonus(unit.Tier);
  // All percentage speed bonuses are added into one value.
  var num = unitTierTrainSpeedBonus + DataHelper.GetBuildingBonusSum(DictionaryInfo.BuildingType.Manor, DictionaryInfo.BuildingBonusType.UnitsTrainingSpeedUp, Data.CityId) + DataHelper.GetUserResearchValuesSum(ResearchType.Train1, ResearchType.AllUnitsImprovement, ResearchType.TrainSpeedInLower, ResearchType.Achievement_1_2_t2_level_train_speed) + DataHelper.GetAllianceCityResearchValuesSum(AllianceResearchType.Train, AllianceResearchType.TrainSpeed) + DataHelper.GetHeroBonusValue(HeroSkillsType.TrainUnitsTimeLesserperсent) + DataHelper.GetHeroArmorBonus(CharacterType.DecreaseTraining) + DataHelper.GetAllEffectsBonusValue(EffectBonusType.UnitTrainTimeLesserps) + DataHelper.GetBoostBonus(BoostType.UnitTraining);
  const float num2 = -1f;
  var num3 = DataHelper.GetTrainTime(unit) * Slider.SelectedCount;
  var num4 = DataHelper.GetBoostBonus(BoostType.UnitTrainTime) + DataHelper.GetCitySkinBoost(BoostType.UnitTrainTime_UI);
  var boostBonus = DataHelper.GetBoostBonus(BoostType.WarriorTrainingOnPercent);
  // Time is base / (1 + speed/100) × (1 - boost/100), and the third factor is 1 when boostBonus is
  // 0. For example, 60 s × 10 units = 600; with a 50 speed bonus this becomes 400, and with a 25
  // boost it becomes 300.
  _upgradeTime = num3 / (1.0 + num * 0.01f) * (1f - Math.Min(100f, num4) * 0.01f) * (1f - Math.Min(100f, num2 * boostBonus) * 0.01f);
  _competitionUpgradeTime = _upgradeTime * (1f - Math.Min(100f, CoreBase.Game.CompetitionsManager.GetCurrentAndEqualBonusesValue(BonusType.Competition_ArenaWarriorTrainVipDecreaseTime)) * 0.01f);
  _donatePrice = DataHelper.GetUpgradeMoney(unit) * Slider.SelectedCount;
  ImproveTime = Helper.SecondsToString(_competitionUpgradeTime);
  var num5 = Math.Ceiling(_donatePrice * (1.0 - CoreBase.Game.CompetitionsManager.GetCurrentAndEqualBonusesValue(BonusType.Competition_ArenaWarriorTrainVip) * 0.01));
  // The money price is rounded up after the competition discount. For example, 1000 with a 15
  // bonus shows 850.
  DonatePrice = Helper.FormatNumberWithSeparator(Math.Ceiling(num5));
 }

 /// <summary>
 /// Adds the units-in-training bonus of each barrack that has no pending destroy entry. Entries of
 /// any other type are skipped.
 /// </summary>
 private static int CalculateMaxTrainingUnitsNumber()
 {
  var num = 0;
  var buildingsByType = DataHelper.GetBuildingsByType(DictionaryInfo.BuildingType.Barracks, 0);
  for (var i = 0; i < buildingsByType.Count; i++)
  {
   var buildingData = buildingsByType[i];
   if (buildingData.Building.Type != DictionaryInfo.BuildingType.Barracks)
   {
    continue;
   }
   var destroyBuilding = DataHelper.GetDestroyBuilding(buildingData.Key, -1);
   if (destroyBuilding != null)
   {
    continue;
   }
   int num2 = num;
   num = num2 + (int)DataHelper.GetBuildingBonus(buildingData, DictionaryInfo.BuildingBonusType.NumberOfUnitsInTraining);
  }
  return num;
 }

 private int PotentialMaxUnitHireNumber()
 {
  var unitId = Data.Get<UnitId>("unitId");
  if (unitId == UnitId.None)
  {
   return 0;
  }
  if (!CoreBase.Game.Dictionary.Units.TryGetValue(unitId, out var unit))
  {
   return 0;
  }
  var num = (int)DataHelper.GetBuildingBonusSum(DictionaryInfo.BuildingType.Barracks, DictionaryInfo.BuildingBonusType.NumberOfUnitsInTraining, Data.CityId);
  var num2 = 0;
  var min = 0;
  var max = num;
  while (min <= max)
  {
   num2 = min + (max - min) / 2;
   var upgradeProblems = DataHelper.GetUpgradeProblems(CoreBase.Game.User.CurrentCityId, unit, num2, 1f);
   if (upgradeProblems.Requirements.Count > 0 || upgradeProblems.Prices.Count > 0)
   {
    max = num2 - 1;
   }
   else
   {
    min = num2 + 1;
   }
  }
  return num2;
 }

 private void CompetitionsChangedHandler()
 {
  UpdateCompetitionBonus();
 }

 private void SwitchScrollAction(bool value)
 {
  if (!(Parent is Scroll))
  {
   return;
  }
  var scroll = (Scroll) Parent;
  scroll.AllowScroll = value;
 }

 /// <summary>
 /// Only T6 units get the T6 research train speed bonus. Every other tier gets 0.
 /// </summary>
 private static float GetUnitTierTrainSpeedBonus(UnitTier tr)
 {
  if (tr != UnitTier.T6)
  {
   return 0f;
  }

  return DataHelper.GetUserResearchValue(ResearchType.TrainSpeedT6Percent);
 }

 private void UserManagerOnBoostChanged(UpdateTypes updateType, List<BoostType> boostTypes)
 {
  // Rebuilds the slider and the prices once for each BarrackMaxUnits entry in the list. Other
  // boost types are ignored.
  foreach (var boostType in boostTypes)
  {
   if (boostType == BoostType.BarrackMaxUnits)
   {
    UpdateSlider(Slider.SelectedCount);
    UpdatePrices();
   }
  }
 }
}
