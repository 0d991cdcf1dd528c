/*
 * Decides whether the bonus info for one side of a battle report matches a filter. A filter is
 * made of flag bits, optional hero and counselor requirements, and an optional set of location
 * types. Instances are made only through Create, which caches them in a static tree of nested
 * dictionaries, so the same arguments return the same object. The static properties are shortcuts
 * for common combinations.
 */
using System.Collections.Generic;
using static Language;
using Braredex.Vikings.Server.API.Dictionary;

namespace Assets.Core.Scripts.Helpers.ReportBonuses
{
  public class ReportBonusFilter
  {
    private readonly ReportBonusFilterType _filter;
    private readonly bool _onlyWithHero;
    private readonly bool _onlyWithCounselor;
    private readonly HashSet<LocationType> _locationTypesHashSet;

    /// <summary>
    /// Root of the cache, keyed by filter type, then the hero flag, then the counselor flag, then
    /// each location type in turn. The filter itself sits under LocationType.None at the end of
    /// that path. Values are typed object because each level holds a different dictionary type.
    /// </summary>
    private static readonly Dictionary<ReportBonusFilterType, object> Created = new Dictionary<ReportBonusFilterType, object>(ReportBonusFilterTypeComparer.Instance);

    private ReportBonusFilter(ReportBonusFilterType filter, bool onlyWithHero, bool onlyWithCounselor, params LocationType[] locationTypes)
    {
      _filter = filter;
      _onlyWithHero = onlyWithHero;
      _onlyWithCounselor = onlyWithCounselor;
      _locationTypesHashSet = new HashSet<LocationType>(locationTypes);
    }

    public static ReportBonusFilter Create(ReportBonusFilterType filter, 
      bool onlyWithHero = false, bool onlyWithCounselor = false, 
      params LocationType[] locationTypes)
    {
      // Location types are walked in the order given, so the same set passed in another order
      // reaches a different slot and gets its own instance.
      var res = Helper.GetOrCreateDic<bool, LocationType>(
        Helper.GetOrCreateDic<bool, bool>(Helper.GetOrCreateDic<ReportBonusFilterType, bool>(Created, filter), onlyWithHero),
        onlyWithCounselor);
      foreach (var locationType in locationTypes)
      {
        res = Helper.GetOrCreateDic<LocationType, LocationType>(res, locationType);
      }
      if (!res.ContainsKey(LocationType.None)) { res[LocationType.None] = new ReportBonusFilter(filter, onlyWithHero, onlyWithCounselor, locationTypes); }
      return (ReportBonusFilter) res[LocationType.None];
    }

    public static ReportBonusFilter Any => Create(ReportBonusFilterType.AnyBattleAnySide);
    public static ReportBonusFilter AnyWithHero => Create(ReportBonusFilterType.AnyBattleAnySide, onlyWithHero: true);
    public static ReportBonusFilter AnyWithCounselor => Create(ReportBonusFilterType.AnyBattleAnySide, onlyWithCounselor: true);
    public static ReportBonusFilter Attacker => Create(ReportBonusFilterType.AnyBattleAttacker);
    public static ReportBonusFilter Defender => Create(ReportBonusFilterType.AnyBattleDefender);
    public static ReportBonusFilter AttakerInWonder => Create(ReportBonusFilterType.AnyBattleAttacker,
        locationTypes: DataHelper.WonderEffectLocationTypes);
    public static ReportBonusFilter DefenderInWonder => Create(ReportBonusFilterType.AnyBattleDefender,
        locationTypes: DataHelper.WonderEffectLocationTypes);
    public static ReportBonusFilter AssaultAttaker => Create(ReportBonusFilterType.AssaultAttacker);
    public static ReportBonusFilter Spy => Create(ReportBonusFilterType.SpyAnySide);
    public static ReportBonusFilter SpyWithHero => Create(ReportBonusFilterType.SpyAnySide, onlyWithHero: true);
    public static ReportBonusFilter SpyWithCounselor => Create(ReportBonusFilterType.SpyAnySide, onlyWithCounselor: true);
    public static ReportBonusFilter HeroMonster => Create(ReportBonusFilterType.HeroMonster, locationTypes: LocationType.Monster);
    public static ReportBonusFilter CounselorMonster => Create(ReportBonusFilterType.CounselorMonster, locationTypes: LocationType.Monster);

    public bool IsSuitable(ReportBonusSideInfo info)
    {
      // A match needs every flag bit of info.Filter to be present in _filter, so a filter with
      // bits 0b011 accepts info with 0b001 but not 0b100. The battle location must be in the set
      // unless the set is empty, and a hero or counselor is required only when the filter demands
      // one.
      return ((_filter & info.Filter) == info.Filter) && (_locationTypesHashSet.Count == 0 ||
               _locationTypesHashSet.Contains(info.BattleLocationType)) 
             && (!_onlyWithHero || info.WithHero) 
             && (!_onlyWithCounselor || info.WithCounselor);
    }
  }
}
