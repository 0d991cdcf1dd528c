/*
 * Supplies the translated text for the tasks dialog: tab names, status messages and labels. Most
 * properties look up one fixed key in Language.listId on each access and cast it to a string. The
 * exception is Task_Types, which builds a JSONArray once through Language.AddRange on first read
 * and caches it in a field for later reads on the same instance.
 */
using System;
using SimpleJson;

public class XTasks_Dialog
{
	/// <summary>
	/// Stays null until Task_Types is first read, and then holds the array shared by every later
	/// read on this instance.
	/// </summary>
	private JSONArray _Task_Types;

	public string AllTasksOfThisTypeAreDoneNewTasksWillBeAvailableIn
	{
		get
		{
			return (string)Language.listId["id2581"];
		}
	}

	/// <summary>
	/// The _New variant reads a separate key, id12645, so its text can differ from the id2581
	/// message above.
	/// </summary>
	public string AllTasksOfThisTypeAreDoneNewTasksWillBeAvailableIn_New
	{
		get
		{
			return (string)Language.listId["id12645"];
		}
	}

	public string DifficultyTask
	{
		get
		{
			return (string)Language.listId["id2583"];
		}
	}

	public string NoAvailableTasks
	{
		get
		{
			return (string)Language.listId["id2087"];
		}
	}

	public string Performed
	{
		get
		{
			return (string)Language.listId["id1152"];
		}
	}

	public string Reward
	{
		get
		{
			return (string)Language.listId["id1159"];
		}
	}

	public string Tab_Alliance
	{
		get
		{
			return (string)Language.listId["id1149"];
		}
	}

	public string Tab_Regular
	{
		get
		{
			return (string)Language.listId["id1150"];
		}
	}

	public string Tab_VIP
	{
		get
		{
			return (string)Language.listId["id1148"];
		}
	}

	public JSONArray Task_Types
	{
		get
		{
			// Later reads return the cached array without calling Language.AddRange again, so
			// changes to the table after the first read are not reflected.
			if (_Task_Types != null)
			{
				return _Task_Types;
			}
			_Task_Types = new JSONArray();
			// There are seven type keys, and id2274 is outside the id1153 to id1158 run, so the
			// last type's text comes from elsewhere in the table.
			Language.AddRange(_Task_Types, "id1153,id1154,id1155,id1156,id1157,id1158,id2274");
			return _Task_Types;
		}
	}

	public string TaskIsDone
	{
		get
		{
			return (string)Language.listId["id2584"];
		}
	}

	public string Time
	{
		get
		{
			return (string)Language.listId["id2580"];
		}
	}

	public string TimeLeftTillUpdateTaskList
	{
		get
		{
			return (string)Language.listId["id1151"];
		}
	}

	public string ToPerformThisTaskYouHaveToBuyVIP
	{
		get
		{
			return (string)Language.listId["id1162"];
		}
	}

	public string ToPerformThisTaskYouNeedAllianceJoinOneOrCreate
	{
		get
		{
			return (string)Language.listId["id1161"];
		}
	}

	public string Type
	{
		get
		{
			return (string)Language.listId["id2579"];
		}
	}

	public string Win_Name
	{
		get
		{
			return (string)Language.listId["id1147"];
		}
	}

	public string YouCanRefreshListOfAvailableTasksUsingItemN
	{
		get
		{
			return (string)Language.listId["id7504"];
		}
	}
}
