/*
 * Per-unit-type improvement state. Levels maps improvement id to level from the "lvl" array and is
 * rebuilt at construction and after every Update.
 */
using System.Collections.Generic;
using Data;
using Braredex.Vikings.Server.API.Dictionary;
using SimpleJson;

public class UnitsImproveData : BaseData {
    public readonly Dictionary<int, int> Levels = new Dictionary<int, int>();

    public UnitsImproveData(JSONNode data) : base(data) {
        UpdateLevels();
    }

    public int RatioId {
        get { return GetCachedInt("rid"); }
    }

    public UnitType UnitType {
        get { return (UnitType)GetCachedInt("tid"); }
    }

    public override void Update(BaseData data) {
        base.Update(data);
        UpdateLevels();
    }

    private void UpdateLevels() {
        // Clearing first removes improvements absent from the latest data, instead of keeping
        // their old levels.
        Levels.Clear();
        var jsonImproveArray = _data["lvl"].AsArray;
        foreach (var data in jsonImproveArray)
            Levels[data["iid"].AsInt] = data["lid"].AsInt;
    }
}
