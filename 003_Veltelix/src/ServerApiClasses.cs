/// <summary>
/// Two report-mail unit views that only pass their arguments on to ReportMailUserUnits and
/// ReportMailUserUnitsItem, adding no behaviour of their own.
/// </summary>
public class ReportMailUserReinforceUnits : ReportMailUserUnits
{
    public ReportMailUserReinforceUnits(bool attacker, int lineCount = 3, bool reinforcement = false, bool spy = false,
        string prefabName = "UserReinforceUnits") : base(attacker, lineCount, reinforcement, spy, prefabName)
    {
    }
}

public class ReportMailUserReinforceUnitsItem : ReportMailUserUnitsItem
{
    public ReportMailUserReinforceUnitsItem(Data.BattleUnitData unit, bool attacker, bool unitViewIsSimple,int unitTotal = -1, int unitLost = -1,
        bool isMyUnit = false, string prefabName = null) 
        : base(unit, attacker, unitViewIsSimple, unitTotal, unitLost, isMyUnit, prefabName)
    {
    }
}
