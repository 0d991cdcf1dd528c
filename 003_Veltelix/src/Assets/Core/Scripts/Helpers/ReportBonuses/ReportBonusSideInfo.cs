using Braredex.Vikings.Server.API.Dictionary;

namespace Assets.Core.Scripts.Helpers.ReportBonuses
{
  /// <summary>
  /// One side of a battle as the bonus filters see it.
  /// </summary>
  public class ReportBonusSideInfo
  {
    public ReportBonusFilterType Filter;
    public LocationType BattleLocationType;
    public bool WithHero;
    public bool WithCounselor;
  }
}
