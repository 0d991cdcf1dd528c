using System;

namespace Assets.Core.Scripts.Helpers.ReportBonuses
{
  /// <summary>
  /// The battle and side a bonus applies to. A side's info holds one flag; a filter holds every
  /// flag it accepts.
  /// </summary>
  [Flags]
  public enum ReportBonusFilterType
  {
    None = 0,
    BattleAttacker = 1,
    BattleDefender = 2,
    AssaultAttacker = 4,
    SpyAttacker = 8,
    SpyDefender = 16,
    HeroMonster = 32,
    CounselorMonster = 64,
    AnyBattleAttacker = BattleAttacker | AssaultAttacker,
    AnyBattleDefender = BattleDefender,
    AnyBattleAnySide = AnyBattleAttacker | AnyBattleDefender,
    SpyAnySide = SpyAttacker | SpyDefender
  }
}
