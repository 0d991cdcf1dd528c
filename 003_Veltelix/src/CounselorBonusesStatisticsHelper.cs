/*
 * Wraps the base helper's formatted value in an NGUI color tag, so a base result X becomes
 * [fffaad]X[-]; subclasses can override ValueColor.
 */
using Assets.Core.Scripts.NGUIScripts.Dynamic.Controls.BuildingPanel.Castle.Statistics;

public class CounselorBonusesStatisticsHelper : CityStatisticHelper
{
  public CounselorBonusesStatisticsHelper() { }

  protected virtual string ValueColor { get { return "fffaad"; } }

  public override string FormatValue(double value, ValueInfo valueInfo)
  {
    return string.Format("[{1}]{0}[-]", base.FormatValue(value, valueInfo), ValueColor);
  }

}
