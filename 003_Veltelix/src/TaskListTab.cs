/*
 * A scroll holds a TaskMessageBlock and then one TaskListItem for each open task of this tab's
 * class. The tab subscribes to the task manager's Changed and Refresh in CreateControls and
 * unsubscribes in Clean, so it must be cleaned before it is dropped. Each notification rebuilds
 * the whole list from CoreBase.Game.User.Tasks.
 */
using System.Collections.Generic;
using Braredex.Vikings.Server.API.Dictionary;
using Data;

/// <summary>
/// The tasks of one class (regular, clan or VIP) under their message block; refilled whenever the
/// tasks change.
/// </summary>
public class TaskListTab : DynamicControl
{
	private readonly TaskClass _taskClass;
	private Scroll _scroll;

	public TaskListTab(TaskClass taskClass) : base("EmptyControlWithBackground")
	{
		_taskClass = taskClass;
	}

	protected override void CreateControls()
	{
		base.CreateControls();
		IsFlexibleHeight = IsFlexibleWidth = true;
		AddChild(new VBorderSpacingControl(10));
		// The scroll sits between two 10-unit spacings and is kept so FillTasks can refill it.
		_scroll = AddChild(new Scroll());
		AddChild(new VBorderSpacingControl(10));
		CoreBase.Game.TaskManager.Changed += TasksChangedHandler;
		CoreBase.Game.TaskManager.Refresh += FillTasks;
		FillTasks();
	}

	public override void Clean()
	{
		CoreBase.Game.TaskManager.Changed -= TasksChangedHandler;
		CoreBase.Game.TaskManager.Refresh -= FillTasks;
		base.Clean();
	}

	private void TasksChangedHandler(UpdateTypes type, List<string> keys)
	{
		FillTasks();
	}

	private void FillTasks()
	{
		// Every row is discarded and created again, so the new items read the current status of
		// each task.
		_scroll.CleanChilds();
		// The message block always comes first, with the refresh item shown and a Buy button; only
		// the VIP class gets the buy-VIP action.
		_scroll.AddChild(IoCSetup.Resolve<TaskMessageBlock>(_taskClass, GetMessage(), "Tasks/TaskMessageBlock", false, Language.Common.Buy, _taskClass == TaskClass.Vip));
		foreach (TaskData task in CoreBase.Game.User.Tasks.Values)
		{
			// Tasks of other classes and closed tasks are left out.
			if (task.Class == _taskClass && task.Status != TaskStatus.Closed)
			{
				_scroll.AddChild(IoCSetup.Resolve<TaskListItem>(task));
			}
		}
		Update();
	}

	private string GetMessage()
	{
		// An alliance tab without an alliance, or a VIP tab without active VIP, shows its
		// requirement message before the count of available tasks is checked.
		if (_taskClass == TaskClass.Alliance && !CoreBase.Game.User.HasAlliance())
		{
			return Language.Tasks_Dialog.ToPerformThisTaskYouNeedAllianceJoinOneOrCreate;
		}
		if (_taskClass == TaskClass.Vip && CoreBase.Game.User.VipStatus != VipStatusType.Active)
		{
			return Language.Tasks_Dialog.ToPerformThisTaskYouHaveToBuyVIP;
		}
		// An empty message means tasks are available.
		return CoreBase.Game.TaskManager.GetAvailableTasksCountByClass(_taskClass) == 0 ? Language.Tasks_Dialog.NoAvailableTasks : string.Empty;
	}
}
