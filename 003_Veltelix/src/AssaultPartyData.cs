using System;
using Data;
using Braredex.Vikings.Server.API;

/// <summary> Информация об отряде </summary>
public class AssaultPartyData : TimerData
{
    /// <summary>
    /// The assault id comes from the caller, not from the party's own data.
    /// </summary>
    public AssaultPartyData(SimpleJson.JSONNode data, DateTime receiveTime, string aid) : base(data, receiveTime)
    {
        _aid = aid;
    }

    /// <summary> Порядковый номер отряда </summary>
    public int Index { get; private set; }
    /// <summary> ID отряда </summary>
    public String Id { get { return GetCachedString("mid"); } }

    private int _totalTime;
    private int _finishTime;
    private int _createTime;
    private int _currentTime;
    private String _aid;
    /// <summary> Assault id </summary>
    public String AssauiltId
    {
        get { return _aid; }
    }

    /// <summary> Информация о игроке </summary>
    public UserData User { get { return GetCached<UserData>("usr"); } }
    /// <summary> Список войск в отряде </summary>
    public ArrayData<BattleUnitData> Units { get { return GetCached<ArrayData<BattleUnitData>>("unt"); } }
    /// <summary> Подскрузить список воинов вконвертить в обычные список </summary>
    public System.Collections.Generic.List<BattleUnitData> UnitList { get { return Units.List; } }

    /// <summary> Информация об герое игрока </summary>
    public HeroData Hero { get { return GetCached<HeroData>("her"); } }

    /// <summary> Информация об советнике игрока </summary>
    public CounselorData Counselor { get { return GetCached<CounselorData>("csl"); } }

    /// <summary> время окончание марша: в юникс-секунды </summary>
    public int FinishTimeUnx { get { return GetCachedInt("fts"); } }
    /// <summary> время создания: в юникс-секунды </summary>
    public int CreateTimeUnx { get { return GetCachedInt("cts"); } }
    /// <summary> Количество секунд с момента совершения ускорения на данный тайминг событий </summary>
    public int SpeedupTimeUnx { get { return GetCachedInt("cus"); } }
    /// <summary>
    /// When the party's march is timed from, in unix seconds: its creation, or the speedup that
    /// timed it anew (Time counts down from "cus").
    /// </summary>
    public int MarchStartUnxTime { get { return Math.Max(CreateTimeUnx, SpeedupTimeUnx); } }

    /// <summary> ID видимости марша (попутный вектор или встречный вектор) </summary>
    public MarchDirection MarchDirection { get { return (MarchDirection)GetCachedInt("did"); } }

    #region Методы из  Data.TimerData

    /// <summary>
    /// Remaining march time: 500 - 200 gives 300.
    /// </summary>
    public override double Time { get { return FinishTimeUnx - SpeedupTimeUnx; } }

    /// <summary>
    /// Full march duration from creation to finish.
    /// </summary>
    public override double TotalTime { get { return FinishTimeUnx - CreateTimeUnx; } }

    // EasyTimer
    protected override bool ContainsTime(Data.BaseData data)
    {
        // Any change to finish, create or speedup time triggers a timer recomputation.
        return data.Contains("fts") || data.Contains("cts") || data.Contains("cus");
    }

    #endregion 

    /// <summary> Количество выживших воинов в отряде </summary>
    public long UnitCount
    {
        get
        {
            long count = 0;
            // Sums survivors across all unit entries; an empty list gives 0.
            UnitList.ForEach(u => count += u.Survived);
            return count;
        }
    }
}
