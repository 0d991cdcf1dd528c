/*
 * Shows a party's battle losses in a report as a "lost/total" text and a fill fraction. After the
 * base builds its controls, it sums the lost and total counts of the base's unit counters and
 * writes them into bindable properties that the view reads. Subclasses can change only the text
 * format.
 */
using System;
using System.Linq;
using Data;
using EZData;
using Braredex.Vikings.Server.API;

/// <summary>
/// Details of party units for report.
/// </summary>
public class ReportMailPartyUnitsDetails : ReportMailUserUnitsDetails
{
  #region Properties

  private readonly Property<float> _privateScrollValueProperty = new Property<float>();
  private readonly Property<bool> _privateProgressIsVisibleProperty = new Property<bool>();

  #endregion

  #region Constructor

  public ReportMailPartyUnitsDetails(BattlePartyData party, bool attacker, bool victory, string prefabName = "UserUnitsDetailsWide")
    : base(party, attacker, victory, prefabName)
  {
  }

  #endregion

  #region Helpers

  protected override void CreateControls()
  {
    base.CreateControls();

    bool isSupport;
    var units = GetUnitCounters(out isSupport);
    // For example, counters with lost 3 and 7 and totals 10 and 10 give the text "10/20" and a
    // ScrollValue of 0.5.
    UpdateTexts(units.Count, units.Sum(u => u.Lost), units.Sum(u => u.Total));
  }

  protected void UpdateTexts(int unitsCount, long lost, long total)
  {
    ProgressIsVisible = unitsCount > 0;

    // With no counters, only ProgressIsVisible changes, and Message and ScrollValue keep whatever
    // values they had.
    if (ProgressIsVisible)
    {
      Message = string.Format(GetLostTextFormat(), Helper.FormatNumberWithSeparator(lost, ",", false),
        Helper.FormatNumberWithSeparator(total, ",", false));
      ScrollValue = lost / (float)total;
      ProgressIsVisible = true;
    }
  }


  /// <summary>
  /// Gets string format of Lost units.
  /// </summary>
  protected virtual string GetLostTextFormat()
  {
    // {0} receives the formatted lost count inside a red color tag, and {1} receives the total
    // inside a green tag.
    return "[FF0000]{0}/[-][81c422]{1}[-]";
  }

  #endregion

  #region Controls

  public EZData.Property<float> ScrollValueProperty
  {
    get { return _privateScrollValueProperty; }
  }

  public float ScrollValue
  {
    get { return ScrollValueProperty.GetValue(); }
    set { ScrollValueProperty.SetValue(value); }
  }
  
  public EZData.Property<bool> ProgressIsVisibleProperty
  {
    get { return _privateProgressIsVisibleProperty; }
  }

  public bool ProgressIsVisible
  {
    get { return ProgressIsVisibleProperty.GetValue(); }
    set { ProgressIsVisibleProperty.SetValue(value); }
  }

  #endregion
}
