/*
 * Finds where an alliance city can be built near a start point, and tests whether a point lies on
 * or near such a city. A city covers a 2x2 block of cells in the coordinate space produced by
 * FromMapCoordinate, and results are turned back with ToMapCoordinate. FindBuildPoint tries the
 * four blocks that contain the start cell at one of their corners and checks each cell for map
 * bounds, forest and free space, plus the block's origin cell for other alliance cities within the
 * common radius. The first block passing every check gives the result; otherwise the result is
 * null and the out flags describe the block that failed the fewest checks.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Data;
using UnityEngine;
using Braredex.Vikings.Server.API.Dictionary;
using Data;

namespace Assets.Core.Scripts.Helpers.AllianceCity
{
    public class LocationHelper
    {
        /// <summary>
        /// Reads the kingdom's cell type grid at X and Y, and the method treats type 2 as forest.
        /// </summary>
        private static bool IsForest(Point point)
        {
            KingdomHelper.KingdomInfo kingdom = KingdomHelper.GetKingdom(point.Z);
            return kingdom.cellType[point.X, point.Y] == 2;
        }

        /// <summary>
        /// Starts from DataHelper.IsEmptyLocation; on cell type 0 an empty location additionally
        /// needs location data whose type is neither UserCity nor 0 to stay free.
        /// </summary>
        private static bool IsFreeLocation(Point point, WorldLocationData location)
        {
            bool isFree = DataHelper.IsEmptyLocation(location);

            if (isFree)
            {
                KingdomHelper.KingdomInfo kingdom = KingdomHelper.GetKingdom(point.Z);
                if (kingdom != null && kingdom.cellType[point.X, point.Y] == 0)
                {
                    if (location == null
                        || location.Data == null
                        || location.Data.Type == LocationType.UserCity
                        || location.Data.Type == 0)
                    {
                        isFree = false;
                    }
                }
            }

            return isFree;
        }

        /// <summary>
        /// Scans a square from radius cells below to radius plus one above the point on each axis;
        /// radius 3 at x 10 covers x 7 to 14, wide enough for the other corner of the 2x2 block.
        /// </summary>
        private static bool CheckOtherAllianceCities(Point buildPoint)
        {
            bool conditionMet = true;

            var radius = (int) CoreBase.Game.Dictionary.Commons[CommonConstants.AllianceCapitalMapRadius].Value;

            var mapPoint = buildPoint.FromMapCoordinate();

            Point tmpPoint;
            Point tmpPointMap;
            WorldLocationData locationData;
            var found = false;
            for (int x = mapPoint.X - radius; x <= mapPoint.X + radius + 1; x++)
            {
                for (int y = mapPoint.Y - radius; y <= mapPoint.Y + radius + 1; y++)
                {
                    tmpPoint = new Point(x, y, mapPoint.Z);
                    tmpPointMap = tmpPoint.ToMapCoordinate();
                    tmpPointMap.Z = buildPoint.Z;
                    // Cells outside 0 to 511 on X and 0 to 1023 on Y are skipped instead of
                    // failing the check.
                    if (tmpPointMap.X < 0 || tmpPointMap.X > 511 || tmpPointMap.Y < 0 || tmpPointMap.Y > 1023)
                    {
                        continue;
                    }

                    locationData = DataHelper.GetLocationData(tmpPointMap);

                    if (locationData == null || locationData.Data == null)
                    {
                        continue;
                    }

                    if (!(locationData.Data.Type == LocationType.AllianceCapital
                          || locationData.Data.Type == LocationType.AllianceCity))
                    {
                        continue;
                    }

                    found |= conditionMet;
                    // The break leaves only the inner loop; later columns are still scanned but
                    // cannot change the result.
                    break;
                }
            }

            // False as soon as any scanned cell holds an alliance capital or alliance city.
            return !found;
        }

        private struct PointDiff
        {
            public int X;
            public int Y;

            public PointDiff(int x, int y)
            {
                X = x;
                Y = y;
            }
        }

        /// <summary>
        /// Offsets of the four cells of a city from its origin cell.
        /// </summary>
        private static readonly PointDiff[] DummyDiffs = new[]
        {
            new PointDiff(0, 0), new PointDiff(1, 0),
            new PointDiff(1, 1), new PointDiff(0, 1)
        };

        /// <summary>
        /// Candidate origins relative to the start cell; with each one the start cell sits at a
        /// different corner of the block.
        /// </summary>
        private static readonly PointDiff[] StartDiffs = new[]
        {
            new PointDiff(0, 0), new PointDiff(-1, 0),
            new PointDiff(-1, -1), new PointDiff(0, -1)
        };

        public enum BuildCondition
        {
            FreeSpace,
            NotInForest,
            OtherCities
        }

        /// <summary>
        /// The out flags stay true when a block passes; they are set from the fallback only when
        /// every block fails.
        /// </summary>
        public static Point FindBuildPoint(Point startPoint, out bool hasFreeSpace, out bool notInForest, out bool noOtherAllianceCities)
        {
            hasFreeSpace = true;
            notInForest = true;
            noOtherAllianceCities = true;

            var validPoints = new List<Dictionary<BuildCondition, bool>>();
            Point point = null;
            Point startMapPoint = startPoint.FromMapCoordinate();
            for (var i = 0; i < StartDiffs.Length; i++)
            {
                Debug.LogFormat("check cycle");

                // The dictionary is filled only for failing blocks, after the loop; the fallback
                // below reads it only when all four blocks failed, so each entry it reads is set.
                var conditions = new Dictionary<BuildCondition, bool>(EnumComparer.LocationHelper_BuildCondition);
                validPoints.Add(conditions);
                bool freeSpacesOk = true;
                bool forestOk = true;
                bool citiesOk = true;

                for (int j = 0; j < DummyDiffs.Length; j++)
                {
                    Point currentPoint = new Point(
                        startMapPoint.X + StartDiffs[i].X + DummyDiffs[j].X, 
                        startMapPoint.Y + StartDiffs[i].Y + DummyDiffs[j].Y, 
                        0
                    ).ToMapCoordinate();

                    // The point is built with Z 0 for the conversion, so the kingdom index from
                    // the start point is put back here.
                    currentPoint.Z = startPoint.Z;

                    if (currentPoint.X >= 0 && currentPoint.X <= 511 && currentPoint.Y >= 0 && currentPoint.Y <= 1023)
                    {
                        WorldLocationData locationData = DataHelper.GetLocationData(currentPoint);
                        forestOk &= !LocationHelper.IsForest(currentPoint);
                        freeSpacesOk &= LocationHelper.IsFreeLocation(currentPoint, locationData);

                        // Only the origin cell runs the nearby-city check, since its scan already
                        // spans the whole block.
                        if (j != 0)
                        {
                            continue;
                        }

                        citiesOk = LocationHelper.CheckOtherAllianceCities(currentPoint);
                    }
                    else
                    {
                        // Если выходит за границы, то меняем условие на неверное
                        freeSpacesOk = false;
                    }
                }

                if (freeSpacesOk && forestOk && citiesOk)
                {
                    // The result is the block's origin cell, not the start cell.
                    point = new Point(startMapPoint.X + StartDiffs[i].X, startMapPoint.Y + StartDiffs[i].Y, 0).ToMapCoordinate();
                    point.Z = startPoint.Z;
                    Debug.LogFormat("build point {0}:{1}", point.X, point.Y);
                    break;
                }

                conditions[BuildCondition.FreeSpace] = freeSpacesOk;
                conditions[BuildCondition.NotInForest] = forestOk;
                conditions[BuildCondition.OtherCities] = citiesOk;
            }

            if (point == null)
            {
                int min = Int32.MaxValue;
                Dictionary<BuildCondition, bool> optimal = null;

                for (var i = 0; i < validPoints.Count; i++)
                {
                    int count = 0;
                    count += validPoints[i][BuildCondition.FreeSpace] ? 0 : 1;
                    count += validPoints[i][BuildCondition.NotInForest] ? 0 : 1;
                    count += validPoints[i][BuildCondition.OtherCities] ? 0 : 1;

                    // Because of the >= test, ties keep the earliest block; failure counts 2, 1,
                    // 1, 3 pick the second block.
                    if (count >= min)
                    {
                        continue;
                    }

                    optimal = validPoints[i];
                    min = count;
                }

                if (optimal != null)
                {
                    hasFreeSpace = optimal[BuildCondition.FreeSpace];
                    notInForest = optimal[BuildCondition.NotInForest];
                    noOtherAllianceCities = optimal[BuildCondition.OtherCities];
                }
            }

            return point;
        }

        /// <summary>
        /// True when point matches one of the city's four cells as compared by Point's == operator;
        /// a null point always gives false.
        /// </summary>
        public static bool IsAllianceCityPoint(Point allianceCityPoint, Point point)
        {
            if (point == null)
            {
                return false;
            }

            allianceCityPoint = allianceCityPoint.FromMapCoordinate();

            for (int i = 0; i < DummyDiffs.Length; i++)
            {
                var cityLocation = new Point(allianceCityPoint.X + DummyDiffs[i].X, allianceCityPoint.Y + DummyDiffs[i].Y, allianceCityPoint.Z);
                if (cityLocation.ToMapCoordinate() == point)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Points in another kingdom are never in range. The allowed offset is radius on the
        /// negative side and radius plus one on the positive side, so radius 2 accepts X offsets
        /// from -2 to 3.
        /// </summary>
        public static bool IsInRadiusFromAllianceCity(Point allianceCityPoint, Point point, int radius)
        {
            if (allianceCityPoint.Z != point.Z)
            {
                return false;
            }

            Point mapPointTemp = allianceCityPoint.FromMapCoordinate();
            Point mapPointUser = point.FromMapCoordinate();

            int xUp = mapPointUser.X - mapPointTemp.X;
            int yUp = mapPointUser.Y - mapPointTemp.Y;

            return (xUp < 0 ? -xUp <= radius : xUp <= radius + 1)
                   && (yUp < 0 ? -yUp <= radius : yUp <= radius + 1);
        }


    }
}
