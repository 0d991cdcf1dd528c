/*
 * Overrides the hero statistics so that no open-skill count is created for any group.
 */
using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;

namespace Veltelix {
  class DetailMilitaryHeroStatistics : global::DetailMilitaryHeroStatistics {
    protected override void CreateAmountOpenSkills(StatisticGroupType groupType)
    {
      
    }
  }
}
