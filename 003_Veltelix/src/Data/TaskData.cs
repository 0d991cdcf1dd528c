/*
 * TaskData is a timer record for one task. Its class is supplied by the event rather than the
 * JSON, and its type, status and text id are read from cached fields. Presents reads "prs" on
 * first use, adds a counselor copy straight after each experience reward, and keeps the result.
 * TaskEventData reads the class from "cid" and builds one TaskData per element of "tsc".
 */
using System.Collections.Generic;
using DictionaryInfo;
using Server;
using SimpleJson;
using Braredex.Vikings.Server.API.Dictionary;
using System;
using Data;

public class TaskData : TimerData
{

    private readonly TaskClass _class;
    /// <summary>
    /// Built on the first read of Presents and kept; later updates to the task do not rebuild it.
    /// </summary>
    private List<PresentData> _presents;

    public TaskData(JSONNode data, TaskClass classId, DateTime receiveTime) : base(data, receiveTime)
    {
        _class = classId;
    }

    public string Id
    {
        get { return GetCachedString("tid"); }
    }

    public TaskClass Class
    {
        get { return _class; }
    }

    public TaskType Type
    {
        get { return (TaskType)GetCachedInt("tt"); }
    }
    public TaskStatus Status
    {
        get { return (TaskStatus)GetCachedInt("sid"); }
    }
    public int TextId
    {
        get { return GetCachedInt("tx"); }
    }

    public List<PresentData> Presents
    {
        get
        {
            if (_presents == null)
            {
                ArrayData<PresentData> arr = GetCached<ArrayData<PresentData>>("prs");
                _presents = arr.List;
                // Walks backward so that inserting after index i moves only entries already
                // visited. Example: [Gold, Experience, Item] becomes [Gold, Experience, counselor
                // Experience, Item].
                for (int i = _presents.Count - 1; i >= 0; i--)
                {
                    PresentData present = _presents[i];
                    if (present.Type == PresentType.Experience)
                    {
                        present = PresentData.CreateCounselorXp(present);
                        // For the last entry the copy is added at the end of the list.
                        if (i >= _presents.Count - 1)
                        {
                            _presents.Add(present);
                        }
                        else
                        {
                            _presents.Insert(i + 1, present);
                        }
                    }
                }
            }
            return _presents;
        }
    }

}

namespace Data
{
    public class TaskEventData
    {
        public readonly List<TaskData> Tasks = new List<TaskData>();

        public TaskEventData(SocketEventData data)
        {
            // Every task in one event gets this same class.
            TaskClass classId = (TaskClass)data.GetInt("cid");
            JSONArray arr = data.GetArray("tsc");
            if (arr == null)
            {
                return;
            }
            foreach (JSONNode o in arr)
            {
                Tasks.Add(new TaskData(o, classId, data.ReceiveTime));
            }
        }
    }

}
