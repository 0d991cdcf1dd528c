/*
 * Holds the kingdoms map layout: a five-by-four grid, each kingdom's position on the map and the
 * map bundle paths, reached through a singleton resolved from IoCSetup. All layout members are
 * virtual, so a subclass registered there can replace them.
 */
using UnityEngine;

public class KingdomsViewData
{
    private static KingdomsViewData _instance;

    /// <summary>
    /// Resolved on first access and cached in the static field afterwards.
    /// </summary>
    public static KingdomsViewData Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = IoCSetup.Resolve<KingdomsViewData>();
            }
            return _instance;
        }
    }

    public virtual int Columns
    {
        get { return 5; }
    }

    public virtual int Rows
    {
        get { return 4; }
    }

    /// <summary>
    /// Indexed [row][column], with four rows of five matching Rows and Columns; z is 0 because of
    /// the two-argument constructor.
    /// </summary>
    private static Vector3[][] _new_offsets = new []
    {
        //row 1
        new []
        {
            new Vector3(168, 232),
            new Vector3(811, 178),
            new Vector3(1130, 525),
            new Vector3(1383, 146),
            new Vector3(1666, 464),
        },
        //row 2
        new []
        {
            new Vector3(171, 808),
            new Vector3(529, 550),
            new Vector3(865, 825),
            new Vector3(1426, 886),
            new Vector3(1859, 765),
        },
        //row 3
        new[]
        {
            new Vector3(543, 1154),
            new Vector3(922, 1490),
            new Vector3(1104, 1197),
            new Vector3(1676, 1140),
            new Vector3(1959, 1372),
        },
        //row 4
        new []
        {
            new Vector3(96, 1784),
            new Vector3(511, 1694),
            new Vector3(1104, 1820),
            new Vector3(1440, 1608),
            new Vector3(1761, 1876),
        }
    };

    /// <summary>
    /// Returns the shared static array itself, so any change a caller makes affects every reader.
    /// </summary>
    public virtual Vector3[][] KingdomOffsets
    {
        get { return _new_offsets; }
    }

    /// <summary>
    /// Five bundle paths for the map.
    /// </summary>
    private static string[] _mapPaths = new []
    {
        "resources/kingdoms_map/5.unity3d",
        "resources/kingdoms_map/6.unity3d",
        "resources/kingdoms_map/7.unity3d",
        "resources/kingdoms_map/8.unity3d",
        "resources/kingdoms_map/9.unity3d"
    };

    public virtual string[] MapPaths
    {
        get { return _mapPaths; }
    }
}
