/*
 * Lays out a list of present items as centered horizontal rows of at most CountInLine items each,
 * under the "childs" transform.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

using EZData;

using Data;

public class AllianceBattlePresentsSystemMailControl : SystemCommonBlock
{
	/// <summary>
	/// A null or empty prefab name falls back to "PresentsBlock".
	/// </summary>
	public AllianceBattlePresentsSystemMailControl(List<PresentData> presents, string prefabName = null) : base(String.IsNullOrEmpty(prefabName) ? "PresentsBlock" : prefabName)
	{
		_presents = presents;
	}

    protected readonly List<PresentData> _presents;

    public override Transform ContentTransform
    {
		get
		{
			return Find("childs");
		}
    }

    /// <summary>
    /// Row width that subclasses may override; with 5 and 12 presents the rows hold 5, 5 and 2.
    /// </summary>
    protected virtual int CountInLine
    {
        get { return 5; }
    }

	protected override void CreateControls()
	{
		base.CreateControls();
		int itemsCount = 0;
		// One row is created before the loop, so an empty list still yields a single empty row.
		HorizontalLayout line = CreateLine();
		for (int i = 0; i < _presents.Count; i++)
		{
			if (itemsCount >= CountInLine)
			{
				line = CreateLine();
				itemsCount = 0;
			}
			line.AddChild(IoCSetup.Resolve<ReportPresentItem>(_presents[i]));
			itemsCount++;
		}
	}

	protected HorizontalLayout CreateLine()
	{
		HorizontalLayout line = new HorizontalLayout(HorizontalAnchor.Center, "LayoutControl");
		AddChild(line);
		return line;
	}
}
