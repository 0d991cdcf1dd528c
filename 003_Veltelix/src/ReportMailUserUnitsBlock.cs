/*
 * Lists one side's units from the battle mail in centered rows of three, sorted by losses in
 * ascending order. Spies are filtered by battle type, and units with no losses and no total are
 * skipped. The last row is padded with placeholder items.
 */
using System;
using System.Collections.Generic;
using Data;
using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;
using UnityEngine;

public class ReportMailUserUnitsBlock : ReportMailUserBonusesBlock
{
  private bool _attacker;

  #region Constructor

  /// <summary>
  /// With every flag false, the base uses the "UserBonuses" prefab with empty heads and hidden
  /// icons.
  /// </summary>
  public ReportMailUserUnitsBlock(bool attacker) : base(false, false, false, false, false)
  {
    _attacker = attacker;
  }

  #endregion

  #region Helpers

  protected override void CreateControls()
  {
    base.CreateControls();

    ActionText = Language.ReportsMoreDetailed_Dialogs.Losses;

    AddUnits();
  }

  private void AddUnits()
  {
    const int unitsPerLine = 3;

    var units = _attacker ? Mail.Battle.Attacker.Units.List : Mail.Battle.Defender.Units.List;
    // List.Sort sorts in place, so this changes the order of the mail's own unit list.
    units.Sort((it1, it2) => it1.Lost.CompareTo(it2.Lost));

    var unitNum = 0;
    var layout = CreateLine();
    var unitsCount = 0;
    foreach (var unit in units)
    {
      // Spy-defence reports keep only spies, while the four attack types drop spies; every other
      // type keeps all units.
      if (Battle != null)
      {
        if (Battle.Type == BattleMailType.SpyDefence || Battle.Type == BattleMailType.StrongHoldSpyingDefence)
        {
          if (unit.Unit.Type != UnitType.Spy)
          {
            continue;
          }
        }
        if (Battle.Type == BattleMailType.Attack || Battle.Type == BattleMailType.CrusadeAttack)
        {
          if (unit.Unit.Type == UnitType.Spy)
          {
            continue;
          }
        }

        if (Battle.Type == BattleMailType.CrusadeMonsterAttack &&
            unit.Unit.Type == UnitType.Spy)
        {
          continue;  
        }
        
        if (Battle.Type == BattleMailType.BarbarianAttack &&
            unit.Unit.Type == UnitType.Spy)
        {
          continue;  
        }
      }

      if (unitNum >= unitsPerLine)
      {
        layout = CreateLine();
        unitNum = 0;
      }
      if (unit != null && unit.Lost == 0 && unit.Total == 0)
      {
        continue;
      }
      // The last argument is false for real units and true for the placeholders added in
      // AddEmptyUnits.
      layout.AddChild(IoCSetup.Resolve<ReportMailUserUnitsItem>(new object[] { unit, _attacker, true, -1, -1, false }));
      unitNum++;
      unitsCount++;
    }

    AddEmptyUnits(unitsCount, unitNum, layout);
  }

  private void AddEmptyUnits(int unitsCount, int added, HorizontalLayout layout)
  {
    const int unitsPerLine = 3;
    
    var count = unitsCount;
    // Rounds the count up to a multiple of three; for example, 4 units become 6, so 2 placeholders
    // are added, and 0 units add none.
    while (count % unitsPerLine != 0)
    {
      count++;
    }

    for (var i = 0; i < count - unitsCount; i++)
    {
      // Continues filling the partly used last row; with 4 units, added is 1, so both placeholders
      // go into the second row.
      if (added >= unitsPerLine)
      {
        layout = CreateLine();
        added = 0;
      }

      layout.AddChild(IoCSetup.Resolve<ReportMailUserUnitsItem>(new object[] { null, _attacker, true, -1, -1, true }));
      added++;
    }
  }

  private HorizontalLayout CreateLine()
  {
    var panel = new HorizontalLayout(HorizontalAnchor.Center, "LayoutControl");
    
    // Each row is attached to this block as soon as it is created.
    AddChild(panel);

    return panel;
  }

  #endregion
}
