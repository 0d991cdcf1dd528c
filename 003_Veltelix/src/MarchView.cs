using System;
using Data;
using UnityEngine;

/// <summary>
/// One march drawn on the world map, under KingdomView_v2.MarchesContainer. While Tracking is on,
/// the map is kept on the cell the march is passing over, until the march arrives.
/// </summary>
public class MarchView : MonoBehaviour
{
	public MarchViewData marchData;

	public bool Tracking { get; set; }

	private void Update()
	{
		if (!Tracking || marchData == null)
		{
			return;
		}

		var total = (marchData.EndTime - marchData.StartTime).TotalSeconds;
		var passed = (DateTime.Now - marchData.StartTime).TotalSeconds;
		var t = total > 0 ? Mathf.Clamp01((float) (passed / total)) : 1f;
		var start = marchData.StartPoint;
		var end = marchData.EndPoint;
		KingdomView_v2.ShowLocation(new Point(Mathf.RoundToInt(Mathf.Lerp(start.X, end.X, t)), Mathf.RoundToInt(Mathf.Lerp(start.Y, end.Y, t)), end.Z));
		if (t >= 1f)
		{
			Tracking = false;
		}
	}
}
