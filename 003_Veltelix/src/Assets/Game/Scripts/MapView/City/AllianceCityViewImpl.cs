/*
 * Fixes the alliance city map layout: ten level placements, each mapped in Grid to a point, all
 * inside one 4096 by 3280 view rectangle.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Game.Scripts.MapView.City
{
	public class AllianceCityViewImpl : AllianceCityView
	{
	    protected override void InitGrid()
	    {
	        LevelPlacements = new List<int> { 1, 2, 3, 4, 5, 6, 7, 8, 9, 10 };

	        // Grid keys match the LevelPlacements entries 1 to 10, and every x stays below 4096
	        // and every y below 3280, within MapViewRect.
	        Grid = new Dictionary<int, Point>();
	        Grid[1] = new Point(1308, 636, 0);
	        Grid[2] = new Point(464, 1580, 0);
	        Grid[3] = new Point(1630, 1586, 1);
	        Grid[4] = new Point(2248, 1288, 1);
	        Grid[5] = new Point(1818, 1805, 0);
	        Grid[6] = new Point(1145, 1724, 0);
	        Grid[7] = new Point(2666, 1249, 0);
	        Grid[8] = new Point(2403, 909, 0);
	        Grid[9] = new Point(2146, 2326, 0);
	        Grid[10] = new Point(757, 2173, 0);
	    }

	    protected override void InitMapViewRect()
	    {
            MapViewRect = new Rect(0, 0, 4096, 3280);
		}
	}
}
