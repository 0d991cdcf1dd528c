/*
 * Keeps the user's task dictionary in step with server task events and tracks at most one running
 * task per class (simple, alliance, VIP) in the three activeTask slots. ChangedHandler applies
 * add, update and remove batches to both the dictionary and the slots, then re-raises Changed with
 * the affected ids. A task takes a slot when its status is Finished and gives it up when it turns
 * Completed or is removed. A separate server timer held in _taskTime backs the fallback countdown,
 * and the count properties scan the dictionary on each read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Data;
using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;

public class TaskManager : BaseManager
{
	/// <summary>
	/// Scratch list reused by Time, cleared on every read, so its contents are only meaningful
	/// during that getter.
	/// </summary>
	private readonly List<TaskData> _activeTasks = new List<TaskData>();

	/// <summary>
	/// Adopted from the first TasksTime event and merged into on later ones, so the same object
	/// stays handed to AddTimer; reset to null when the game stops.
	/// </summary>
	private TimerData _taskTime;

	public event Parameter2Handler<UpdateTypes, List<string>> Changed;

	public event ParameterHandler<double> TasksTimeChanged;

	public event EmptyHandler TasksRemoveAll;

	public event EmptyHandler Refresh;

	public TaskData activeTaskSimple { get; private set; }

	public TaskData activeTaskAlliance { get; private set; }

	public TaskData activeTaskVip { get; private set; }

	public double tasksTime
	{
		get
		{
			return (_taskTime != null) ? _taskTime.RemainingTime : 0.0;
		}
	}

	/// <summary>
	/// Returns the shortest remaining time among the filled slots, falling back to the server timer
	/// when the dictionary is empty or no slot is filled. Example: simple at 120 and VIP at 45 with
	/// alliance empty sorts to [45, 120] and returns 45.
	/// </summary>
	public double Time
	{
		get
		{
			if (CoreBase.Game.User == null)
			{
				return 0.0;
			}
			if (CoreBase.Game.User.Tasks.Count == 0)
			{
				return (_taskTime != null) ? _taskTime.RemainingTime : 0.0;
			}
			_activeTasks.Clear();
			if (activeTaskSimple != null)
			{
				_activeTasks.Add(activeTaskSimple);
			}
			if (activeTaskAlliance != null)
			{
				_activeTasks.Add(activeTaskAlliance);
			}
			if (activeTaskVip != null)
			{
				_activeTasks.Add(activeTaskVip);
			}
			if (_activeTasks.Count > 0)
			{
				_activeTasks.Sort((TaskData x, TaskData y) => x.RemainingTime.CompareTo(y.RemainingTime));
				return _activeTasks[0].RemainingTime;
			}
			return (_taskTime != null) ? _taskTime.RemainingTime : 0.0;
		}
	}

	public int CompletedTasksCount
	{
		get
		{
			return (CoreBase.Game.User != null) ? CoreBase.Game.User.Tasks.Count((KeyValuePair<string, TaskData> task) => task.Value.Status == TaskStatus.Completed) : 0;
		}
	}

	/// <summary>
	/// Counts tasks the player can still take: alliance tasks are skipped without an alliance, VIP
	/// tasks while VIP is inactive, and Completed or Finished tasks are skipped because they are
	/// already done or running.
	/// </summary>
	public int AvailableTasksCount
	{
		get
		{
			if (CoreBase.Game.User == null)
			{
				return 0;
			}
			int num = 0;
			foreach (KeyValuePair<string, TaskData> task in CoreBase.Game.User.Tasks)
			{
				if (task.Value.Class == TaskClass.Alliance && User.Alliance == null)
				{
					continue;
				}
				if (task.Value.Class == TaskClass.Vip && User.VipStatus == VipStatusType.InActive)
				{
					continue;
				}
				switch (task.Value.Status)
				{
				case TaskStatus.Completed:
				case TaskStatus.Finished:
					continue;
				}
				num++;
			}
			return num;
		}
	}

	public int CompletedVipTasksCount
	{
		get
		{
			return (CoreBase.Game.User != null) ? CoreBase.Game.User.Tasks.Count((KeyValuePair<string, TaskData> task) => task.Value.Class == TaskClass.Vip && task.Value.Status == TaskStatus.Completed) : 0;
		}
	}

	/// <summary>
	/// Finished is the status that marks a task as occupying a slot, so it is what counts as active
	/// here.
	/// </summary>
	public int ActiveVipTasksCount
	{
		get
		{
			return (CoreBase.Game.User != null) ? CoreBase.Game.User.Tasks.Count((KeyValuePair<string, TaskData> task) => task.Value.Class == TaskClass.Vip && task.Value.Status == TaskStatus.Finished) : 0;
		}
	}

	public int CompletedAllianceTasksCount
	{
		get
		{
			return (CoreBase.Game.User != null) ? CoreBase.Game.User.Tasks.Count((KeyValuePair<string, TaskData> task) => task.Value.Class == TaskClass.Alliance && task.Value.Status == TaskStatus.Completed) : 0;
		}
	}

	public int ActiveAllianceTasksCount
	{
		get
		{
			return (CoreBase.Game.User != null) ? CoreBase.Game.User.Tasks.Count((KeyValuePair<string, TaskData> task) => task.Value.Class == TaskClass.Alliance && task.Value.Status == TaskStatus.Finished) : 0;
		}
	}

	public TaskManager()
	{
		CoreBase.Server.Task.Changed += ChangedHandler;
		CoreBase.Server.Task.TasksTime += TasksTimeHandler;
		CoreBase.Server.Task.TasksRemoveAll += TasksRemoveAllHandler;
		CoreBase.Server.Alliance.AllianceAdded += AllianceAddUpdateHandler;
		CoreBase.Server.Alliance.AllianceRemoved += AllianceRemovedHandler;
		CoreBase.Server.Alliance.AllianceUpdate += AllianceAddUpdateHandler;
		CoreBase.Game.GameStopped += GameStoppedHandler;
	}

	/// <summary>
	/// Releases the slot timers and raises TasksRemoveAll but leaves the user's task dictionary
	/// untouched, unlike TasksRemoveAllHandler.
	/// </summary>
	public void Clear()
	{
		if (activeTaskSimple != null)
		{
			RemoveTimer(activeTaskSimple);
			activeTaskSimple = null;
		}
		if (activeTaskAlliance != null)
		{
			RemoveTimer(activeTaskAlliance);
			activeTaskAlliance = null;
		}
		if (activeTaskVip != null)
		{
			RemoveTimer(activeTaskVip);
			activeTaskVip = null;
		}
		if (TasksRemoveAll != null)
		{
			TasksRemoveAll();
		}
	}

	public int GetCompletedTasksCountByClass(TaskClass taskClass)
	{
		return (CoreBase.Game.User != null) ? CoreBase.Game.User.Tasks.Count((KeyValuePair<string, TaskData> task) => task.Value.Class == taskClass && task.Value.Status == TaskStatus.Completed) : 0;
	}

	/// <summary>
	/// Same rules as AvailableTasksCount for one class, but without the alliance and VIP membership
	/// checks.
	/// </summary>
	public int GetAvailableTasksCountByClass(TaskClass taskClass)
	{
		int num = 0;
		foreach (KeyValuePair<string, TaskData> task in CoreBase.Game.User.Tasks)
		{
			if (task.Value.Class != taskClass)
			{
				continue;
			}
			switch (task.Value.Status)
			{
			case TaskStatus.Completed:
			case TaskStatus.Finished:
				continue;
			}
			num++;
		}
		return num;
	}

	/// <summary>
	/// Every task id in the batch is collected, including unknown updates that were only logged,
	/// and Changed fires once per batch rather than per task.
	/// </summary>
	private void ChangedHandler(UpdateTypes type, TaskEventData data)
	{
		List<string> list = new List<string>();
		foreach (TaskData task in data.Tasks)
		{
			switch (type)
			{
			case UpdateTypes.Add:
				switch (task.Class)
				{
				case TaskClass.Simple:
					// A slot is claimed only when empty, so a second Finished task of the same
					// class in the same or a later batch is stored but not tracked.
					if (activeTaskSimple == null && task.Status == TaskStatus.Finished)
					{
						activeTaskSimple = task;
						AddTimer(activeTaskSimple);
					}
					break;
				case TaskClass.Alliance:
					if (activeTaskAlliance == null && task.Status == TaskStatus.Finished)
					{
						activeTaskAlliance = task;
						AddTimer(activeTaskAlliance);
					}
					break;
				case TaskClass.Vip:
					if (activeTaskVip == null && task.Status == TaskStatus.Finished)
					{
						activeTaskVip = task;
						AddTimer(activeTaskVip);
					}
					break;
				}
				// Add overwrites any existing entry with the same id, and the slot, if claimed,
				// points at this same incoming object.
				CoreBase.Game.User.Tasks[task.Id] = task;
				break;
			case UpdateTypes.Update:
				if (CoreBase.Game.User.Tasks.ContainsKey(task.Id))
				{
					// The stored instance is updated first so a newly claimed slot below
					// references the dictionary object rather than the transient event copy.
					CoreBase.Game.User.Tasks[task.Id].Update(task);
					switch (CoreBase.Game.User.Tasks[task.Id].Class)
					{
					case TaskClass.Simple:
						if (activeTaskSimple == null && task.Status == TaskStatus.Finished)
						{
							activeTaskSimple = CoreBase.Game.User.Tasks[task.Id];
							AddTimer(activeTaskSimple);
						}
						else if (activeTaskSimple != null && activeTaskSimple.Id == task.Id)
						{
							// Completed releases the slot; any other status keeps the task in its
							// slot, so a Finished task stays tracked until it completes or is
							// removed.
							if (task.Status == TaskStatus.Completed)
							{
								RemoveTimer(activeTaskSimple);
								activeTaskSimple = null;
							}
							else
							{
								activeTaskSimple.Update(task);
							}
						}
						break;
					case TaskClass.Alliance:
						if (activeTaskAlliance == null && task.Status == TaskStatus.Finished)
						{
							activeTaskAlliance = CoreBase.Game.User.Tasks[task.Id];
							AddTimer(activeTaskAlliance);
						}
						else if (activeTaskAlliance != null && activeTaskAlliance.Id == task.Id)
						{
							if (task.Status == TaskStatus.Completed)
							{
								RemoveTimer(activeTaskAlliance);
								activeTaskAlliance = null;
							}
							else
							{
								activeTaskAlliance.Update(task);
							}
						}
						break;
					case TaskClass.Vip:
						if (activeTaskVip == null && task.Status == TaskStatus.Finished)
						{
							activeTaskVip = CoreBase.Game.User.Tasks[task.Id];
							AddTimer(activeTaskVip);
						}
						else if (activeTaskVip != null && activeTaskVip.Id == task.Id)
						{
							if (task.Status == TaskStatus.Completed)
							{
								RemoveTimer(activeTaskVip);
								activeTaskVip = null;
							}
							else
							{
								activeTaskVip.Update(task);
							}
						}
						break;
					}
				}
				else
				{
					CoreBase.LogWarning("UNKNOWN UPDATE FOR TASK " + task.Id);
				}
				break;
			case UpdateTypes.Remove:
				// The else-if chain stops at the first slot whose id matches; the dictionary entry
				// is removed whether or not a slot held it.
				if (activeTaskSimple != null && activeTaskSimple.Id == task.Id)
				{
					RemoveTimer(activeTaskSimple);
					activeTaskSimple = null;
				}
				else if (activeTaskAlliance != null && activeTaskAlliance.Id == task.Id)
				{
					RemoveTimer(activeTaskAlliance);
					activeTaskAlliance = null;
				}
				else if (activeTaskVip != null && activeTaskVip.Id == task.Id)
				{
					RemoveTimer(activeTaskVip);
					activeTaskVip = null;
				}
				CoreBase.Game.User.Tasks.Remove(task.Id);
				break;
			}
			list.Add(task.Id);
		}
		if (this.Changed != null)
		{
			this.Changed(type, list);
		}
	}

	/// <summary>
	/// Merging into the existing timer instead of replacing it keeps the object already passed to
	/// AddTimer current; listeners get the remaining time read after the merge.
	/// </summary>
	private void TasksTimeHandler(TimerData timerData)
	{
		if (_taskTime != null)
		{
			_taskTime.Update(timerData);
		}
		else
		{
			_taskTime = timerData;
			AddTimer(_taskTime);
		}
		if (TasksTimeChanged != null)
		{
			TasksTimeChanged(tasksTime);
		}
	}

	private void TasksRemoveAllHandler()
	{
		// The dictionary is cleared before the slots are released and listeners notified, so
		// handlers of TasksRemoveAll see an empty task set.
		CoreBase.Game.User.Tasks.Clear();
		if (activeTaskSimple != null)
		{
			RemoveTimer(activeTaskSimple);
			activeTaskSimple = null;
		}
		if (activeTaskAlliance != null)
		{
			RemoveTimer(activeTaskAlliance);
			activeTaskAlliance = null;
		}
		if (activeTaskVip != null)
		{
			RemoveTimer(activeTaskVip);
			activeTaskVip = null;
		}
		if (TasksRemoveAll != null)
		{
			TasksRemoveAll();
		}
	}

	/// <summary>
	/// Alliance add and update share one handler, and removal triggers the same Refresh, because
	/// alliance membership changes which tasks AvailableTasksCount admits.
	/// </summary>
	private void AllianceAddUpdateHandler(AllianceData v = null)
	{
		if (Refresh != null)
		{
			Refresh();
		}
	}

	private void AllianceRemovedHandler()
	{
		if (Refresh != null)
		{
			Refresh();
		}
	}

	/// <summary>
	/// Only the server timer is dropped; the class slots keep their tasks until a clear or remove
	/// event arrives.
	/// </summary>
	private void GameStoppedHandler()
	{
		_taskTime = null;
	}
}
