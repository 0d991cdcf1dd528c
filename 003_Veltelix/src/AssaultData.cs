using System;
using System.Collections.Generic;
using Braredex.Vikings.Server.API.Dictionary;

/// <summary> Информация о ассолте </summary>
public class AssaultData : Data.TimerData
{
    /// <summary>
    /// Filled once at construction and not refreshed by later updates.
    /// </summary>
    private List<string> _removeUsersID;

    public AssaultData(SimpleJson.JSONNode data, DateTime receiveTime) : base(data, receiveTime)
    {
        _removeUsersID = new List<string>();
        // Expects "rmc" to be present as an array at construction.
        foreach (SimpleJson.JSONNode rmc in _data["rmc"].AsArray)
        {
            _removeUsersID.Add((string)rmc["mid"]);
        }
    }

    /// <summary> ID ассолта </summary>
    public string Id
    {   // У штурма ИД может быть непон... приходится смотреть состояние или вот этот вариант. 
        // Reads "asid" when present, otherwise falls back to "aid".
        get { return GetCachedString(_data.ContainsKey("asid") ? "asid" : "aid"); }
    }

    /// <summary> Ключ ассолта </summary>
    public string Key
    {
        get { return GetCachedString("mkk"); }
    }

    /// <summary> Пользователя создавшего ассолт </summary>
    public Data.UserData UserCreator
    {
        get { return GetCached<Data.UserData>("crt"); }
    }

    /// <summary> Пользователя - цель ассолта </summary>
    public Data.UserData UserDestination
    {
        get { return GetCached<Data.UserData>("dst"); }
    }

    /// <summary> Всего воинов в ассолте </summary>
    public int MaxUnits
    {
        get { return GetCachedInt("mu"); }
    }

    /// <summary> Воинов в ассолте, которые остались в живых </summary>
    public int CurrentUnits
    {
        get { return GetCachedInt("cu"); }
    }

    /// <summary> Всего маршей в ассолте </summary>
    public int MaxMarches
    {
        get { return GetCachedInt("mm"); }
    }

    /// <summary> Маршей в ассолте, которые остались в живых </summary>
    public int CurrentMarches
    {
        get { return GetCachedInt("cm"); }
    }

    /// <summary> ID таймера ассолта </summary>
    public int TimeId
    {
        get { return GetCachedInt("tid"); }
    }

    /// <summary> Статус ассолта </summary>
    public AssaultStatus Status
    {
        get { return (AssaultStatus)GetCachedInt("sid"); }
    }

    /// <summary> текствое врЕмю для перехода в другое статус(например закончного создания к движению) </summary>
    public string ChangeStatusTimeAbs
    {
        get { return GetCachedString("ft"); }
    }

    /// <summary> текствое врЕмя создания </summary>
    public string CreateTimeAbs
    {
        get { return GetCachedString("ct"); }
    }

    /// <summary> Unix-времяд для перехода в другое статус(например закончного создания к движению) </summary>
    public int ChangeStatusTimeUnx
    {
        get { return GetCachedInt("fts"); }
    }

    /// <summary> Unix-время создания </summary>
    public int CreateTimeUnx
    {
        get { return GetCachedInt("cts"); }
    }

    /// <summary> ID игроков, которые удалили все войска из марша </summary>
    public List<string> RemoveUsersId { get { return _removeUsersID; } }

    #region Методы из  Data.TimerData

    public override double Time
    {
        // Time left equals the status change moment minus "cus": 1000 - 400 gives 600.
        get { return ChangeStatusTimeUnx - GetCachedInt("cus"); }
    }

    // EasyTimer
    protected override bool ContainsTime(Data.BaseData data)
    {
        // The timer is recomputed when any of its three inputs arrives.
        return  data.Contains("cus") || data.Contains("fts") || data.Contains("cts");
    }
    public override double TotalTime
    {
        // Full duration from creation to status change: 1000 - 100 gives 900.
        get { return ChangeStatusTimeUnx - CreateTimeUnx; }
    }

    #endregion 
}
