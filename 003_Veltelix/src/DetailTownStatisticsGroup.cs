/*
 * A container for statistic rows. Its children go under the "content" child of the prefab, which
 * is found when the control is created and dropped when it is cleaned.
 */
using UnityEngine;

public class DetailTownStatisticsGroup : DynamicControl
{
    // Members
    private Transform _contentTransform;

    public DetailTownStatisticsGroup(string prfabName = "DetailTownStatisticsGroup")
        : base(string.Format("BuildingsPanel/Castle/StatisticItems/{0}", prfabName))
    { }

    public int ColorCounter { get; set; }
    public int Counter { get; set; }

    /// <summary>
    /// Is null before CreateControls and after Clean, so children can only be placed while the
    /// group is live.
    /// </summary>
    public override Transform ContentTransform
    {
        get { return _contentTransform; }
    }

    protected override void CreateControls()
    {
        base.CreateControls();
        // The lookup needs the prefab instance that base.CreateControls produces, so it must come
        // after that call.
        _contentTransform = Find("content");
    }

    public override void Clean()
    {
        base.Clean();
        _contentTransform = null;
    }
}
