/*
 * Lists town bonus statistics in a scroll, either one row per building bonus or one row per
 * studied research. ShowStatistics clears the scroll and fills it for the chosen type.
 * CreateControls subscribes to the building and research managers, and from then on each change
 * rebuilds the rows. Building rows take their caption from the constructor's bonus-type table and
 * their number format from GetPercentString. Clean removes both subscriptions, so it pairs with
 * CreateControls.
 */
using System.Collections.Generic;
using EZData;
using Braredex.Vikings.Server.API.Dictionary;
using UnityEngine;
using Data;

public partial class DetailBuildingsBonusesStatistics : DynamicControl
{
  /// <summary>
  /// Created in CreateControls; every fill method adds rows to it, so showing statistics or
  /// handling a change needs CreateControls to have run first.
  /// </summary>
  protected Scroll _scroll;

  /// <summary>
  /// Captions per bonus type; a bonus type missing from this table gets no row at all.
  /// </summary>
  Dictionary<DictionaryInfo.BuildingBonusType, string> _localizationByType;

  public DetailBuildingsBonusesStatistics()
    : base("EmptyControl")
  {
    _localizationByType = new Dictionary<DictionaryInfo.BuildingBonusType, string>
      {
        {DictionaryInfo.BuildingBonusType.Xp, Language.RewardForBuildingsImprovement.HeroXp},
        {DictionaryInfo.BuildingBonusType.Power, Language.RewardForBuildingsImprovement.Power},
        {DictionaryInfo.BuildingBonusType.ResearchSpeed, Language.Stronghold_Statistics_BonusesOfBuildings_Screen.SpeedOfResearchesImprovement},
        
        {DictionaryInfo.BuildingBonusType.UnitsInMarch, Language.RewardForBuildingsImprovement.UnitsInMarch},
        
        {DictionaryInfo.BuildingBonusType.MarchesNumber, Language.RewardForBuildingsImprovement.MarchesNumber},
        {DictionaryInfo.BuildingBonusType.MaxNumberOfReinforcements, Language.RewardForBuildingsImprovement.MaxNumberOfReinforce},
        
        {DictionaryInfo.BuildingBonusType.IncreasedRadarRange, Language.RewardForBuildingsImprovement.IncreasedRadarRange},
        
        {DictionaryInfo.BuildingBonusType.ResourceCapacityWood,Language.RewardForBuildingsImprovement.ResourceCapacityWood},
        {DictionaryInfo.BuildingBonusType.ResourceCapacityStone,Language.RewardForBuildingsImprovement.ResourceCapacityStone},
        {DictionaryInfo.BuildingBonusType.ResourceCapacityMetal,Language.RewardForBuildingsImprovement.ResourceCapacityMetall},
        {DictionaryInfo.BuildingBonusType.ResourceCapacityFood, Language.RewardForBuildingsImprovement.ResourceCapacityFood},
        
        {DictionaryInfo.BuildingBonusType.DefenceCityBonus, Language.RewardForBuildingsImprovement.DefenceCityBonus},
        
        {DictionaryInfo.BuildingBonusType.CraftSpeed, Language.RewardForBuildingsImprovement.CraftSpeed},
        
        {DictionaryInfo.BuildingBonusType.MaxSizeOfResourcesHelp, Language.RewardForBuildingsImprovement.MaxSizeOfResourcesHe},
        
        {DictionaryInfo.BuildingBonusType.DecreaseOfMarketFee, Language.RewardForBuildingsImprovement.DecreaseOfMarketFee},
        {DictionaryInfo.BuildingBonusType.MarchSpeedup, Language.RewardForBuildingsImprovement.SpeedOfCaravans},
        
        {DictionaryInfo.BuildingBonusType.NumberOfUnitsInTraining, Language.RewardForBuildingsImprovement.NumberOfUnitsInTrain},
        
        {DictionaryInfo.BuildingBonusType.UnitsTrainingSpeedUp, Language.Stronghold_Statistics_BonusesOfBuildings_Screen.SpeedOfTrainingWarriors},
        
        {DictionaryInfo.BuildingBonusType.HeroXpGainBonus, Language.RewardForBuildingsImprovement.HeroXpGainBonus},
        
        {DictionaryInfo.BuildingBonusType.HospitalCapacity, Language.RewardForBuildingsImprovement.CapacityOfLazaret}
      };

    IsFlexibleHeight = IsFlexibleWidth = true;
  }

  public override void Clean()
  {
    // Unsubscribing before base.Clean means later manager changes no longer rebuild rows in this
    // control's scroll.
    CoreBase.Game.BuildingManager.Changed -= BuildingChange;
    CoreBase.Game.ResearchManager.Changed -= ResearchChange;
    base.Clean();
  }

  protected override void CreateControls()
  {
    _scroll = new Scroll();
    AddChild(_scroll);
    CoreBase.Game.BuildingManager.Changed += BuildingChange;
    CoreBase.Game.ResearchManager.Changed += ResearchChange;
  }

  private void ResearchChange(UpdateTypes v1, List<ResearchType> v2)
  {
    // Clearing first makes the refill replace the rows rather than append to them; this handler
    // shows research rows whichever type ShowStatistics last chose.
    _scroll.CleanChilds();
    FillResearchBonusesStatistics();
  }

  private void BuildingChange(UpdateTypes v1, int v2, List<string> v3)
  {
    _scroll.CleanChilds();
    FillBuildingBonusesStatistics();
  }

  public void ShowStatistics(TownBonusStatisticsItem.BonusType bonusType, UserStatistic userStatistic)
  {
    _scroll.CleanChilds();


    // Any other bonus type leaves the scroll empty after the clear above.
    switch (bonusType)
    {
      case TownBonusStatisticsItem.BonusType.Buildings:
        FillBuildingBonusesStatistics();
        break;
      case TownBonusStatisticsItem.BonusType.Research:
        FillResearchBonusesStatistics();
        break;
    }
  }

  private void FillBuildingBonusesStatistics()
  {
    // Every BuildingType value is visited in declaration order, so rows come grouped by building
    // in that order; None and buildings with no bonus list are skipped.
    foreach (DictionaryInfo.BuildingType buildingType in System.Enum.GetValues(typeof (DictionaryInfo.BuildingType)))
    {
      if (buildingType == DictionaryInfo.BuildingType.None)
        continue;
      var bonuses = DataHelper.GetBuildingBonuses(buildingType);
      if (bonuses == null) continue;
      foreach (var bonus in bonuses)
      {
        float bonusValue = DataHelper.GetBuildingBonusSum(buildingType, bonus, CoreBase.Game.User.CurrentCityId);
        // The sum is computed first, but a bonus type without a caption still produces no row.
        if (_localizationByType.ContainsKey(bonus))
        {
          string caption = _localizationByType[bonus];
          string postfix = GetPercentString(buildingType, bonus);
          // Math.Round rounds halves to even, so 12.5 gives 12. The formatted number fills the {0}
          // of the postfix: an Academy bonus of 12.6 becomes 13 and goes into "+{0}%".
          _scroll.AddChild(CreateItem(0, caption, string.Format(postfix,Helper.FormatNumberWithSeparator((long)System.Math.Round(bonusValue), ",")), string.Empty));
          _scroll.AddChild(new VBorderSpacingControl(5));
        }
      }
    }
    _scroll.Update();
  }

  private void FillResearchBonusesStatistics()
  {
    // One row for each research the player has studied, with its level and its current value.
    foreach (var pair in CoreBase.Game.User.Research)
    {
      // Research at level zero or below gets no row.
      if (pair.Value <= 0)
        continue;
      // The name is looked up by the research enum's integer value, and the level column shows the
      // stored level.
      _scroll.AddChild(CreateItem(0, Language.Researches.Name[(int)pair.Key].Value,
        Helper.FormatNumberWithSeparator((double)DataHelper.GetUserResearchValue(pair.Key)), pair.Value.ToString(), pair.Key));
      _scroll.AddChild(new VBorderSpacingControl(5));
    }
    _scroll.Update();
  }

  /// <summary>
  /// Returns a format string whose {0} takes the rounded bonus. Academy, Storage, Wall, Manor and
  /// PalaceWarrior use "+{0}%", and so do the Market fee and march speed bonuses. Any other case is
  /// a bare "{0}", apart from the Watchtower branch.
  /// </summary>
  private string GetPercentString(DictionaryInfo.BuildingType buildingType, DictionaryInfo.BuildingBonusType bonusType)
  {
    string postfix = "{0}";
    switch (buildingType)
    {
      case DictionaryInfo.BuildingType.Academy:
      case DictionaryInfo.BuildingType.Storage:
      case DictionaryInfo.BuildingType.Wall:
      case DictionaryInfo.BuildingType.Manor:
      case DictionaryInfo.BuildingType.PalaceWarrior:
        postfix = "+{0}%";
        break;
      case DictionaryInfo.BuildingType.Watchtower:
        if (bonusType == DictionaryInfo.BuildingBonusType.GiveMoreInfoAboutAttack)
          postfix = "+{0}%";
        else
          postfix = "{0}" + string.Format(Language.WatchTower_Dialog.League, string.Empty).Trim();
        break;
      case DictionaryInfo.BuildingType.Market:
        if (bonusType == DictionaryInfo.BuildingBonusType.DecreaseOfMarketFee ||
            bonusType == DictionaryInfo.BuildingBonusType.MarchSpeedup)
          postfix = "+{0}%";
        break;
    }
    return postfix;
  }

  private DetailTownStatisticsItem CreateItem(int type, string caption, string value, string level = "",
    ResearchType researchType = ResearchType.None)
  {
    // The last argument is true only when the research type name starts with "Tier"; building rows
    // pass the default None, so for them it is always false.
    return new DetailTownStatisticsItem(type, caption, value, level, researchType.ToString().IndexOf("Tier") == 0);
  }
}
