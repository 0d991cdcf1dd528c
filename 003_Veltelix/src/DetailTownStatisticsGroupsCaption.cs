/*
 * A caption for a set of statistic controls. It hides itself when none of the controls listed in
 * Controls is visible.
 */
using System.Collections.Generic;
using EZData;

public class DetailTownStatisticsGroupsCaption : DynamicControl
{
    // Members
    private readonly Property<string> _privateCaptionProperty = new Property<string>();

    /// <summary>
    /// Filled by the caller; this class only reads the list in UpdateVisible.
    /// </summary>
    public readonly List<DynamicControl> Controls = new List<DynamicControl>();

    public DetailTownStatisticsGroupsCaption(string caption, string prefabName = "DetailTownStatisticsGroupsCaption")
        : base(string.Format("BuildingsPanel/Castle/StatisticItems/{0}", prefabName))
    {
        Caption = caption;
    }

    #region Fields

    public Property<string> CaptionProperty
    {
        get { return _privateCaptionProperty; }
    }

    public string Caption
    {
        get { return CaptionProperty.GetValue(); }
        set { CaptionProperty.SetValue(value); }
    }

    #endregion

    /// <summary>
    /// Stops at the first visible control and shows the caption. An empty list or all-hidden
    /// controls hide it. Call it again whenever the visibility of the listed controls changes.
    /// </summary>
    public void UpdateVisible()
    {
        for (int i = 0; i < Controls.Count; i++)
        {
            if (Controls[i].Visible == false)
            continue;
            Visible = true;
            return;
        }
        Visible = false;
    }
}
