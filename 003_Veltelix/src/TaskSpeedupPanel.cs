/*
 * Speedup panel for a task queue: the remaining time is read from the task data for the panel's
 * QueueKey, using an item sends SpeedupTask to the server, and each successful-speedup event
 * refreshes the list marks.
 */
using System;
using Data;
using ItemData = DictionaryInfo.Item;

public class TaskSpeedupPanel : SpeedupPanel
{
	/// <summary>
	/// Reports zero when there is no panel data or no task, which makes the base panel close on the
	/// next frame.
	/// </summary>
	protected override double RemainingTime { get { 
			if (Data == null)
			{
				return 0;
			}
			TaskData task = DataHelper.GetTaskData(Data.QueueKey);
			return task == null ? 0 : task.RemainingTime; } }

	protected override void CreateControls()
	{
		base.CreateControls();
		CoreBase.Server.Task.SuccessSpeedUp += TaskSuccessSpeedUp;
	}

	public override void Clean()
	{
		base.Clean();
		CoreBase.Server.Task.SuccessSpeedUp -= TaskSuccessSpeedUp;
	}

	void TaskSuccessSpeedUp(UpdateTypes type, TaskEventData data)
	{
		UpdateScroll();
	}

	protected override SpeedupBlock AddSpeedupBlock()
	{
		TaskSpeedupBlock speedupBlock = new TaskSpeedupBlock();
		_background.AddChild(speedupBlock);
		return speedupBlock;
	}
	
	/// <summary>
	/// Result is set to true as soon as the request is sent, without waiting for the server's
	/// reply.
	/// </summary>
	protected override void UseClickHandler(BaseItem.UseItemData data)
	{
		CoreBase.Server.Task.SpeedupTask(Data.QueueKey, data.Item.Id, data.Money, data.Count);
		data.Result = true;
	}
}
