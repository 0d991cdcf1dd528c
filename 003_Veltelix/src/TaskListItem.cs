/*
 * Builds its view in CreateControls from the TaskData it was given: the title, the button text for
 * the task's status, and a TaskAwardsBlock resolved through IoCSetup with the task's id and
 * presents. PerSecondUpdate refreshes only the remaining-time text. ButtonClick switches on the
 * same statuses as the button text, so each visible caption matches its action: activate on the
 * server, open the speed-up panel, or take the award. The status is read anew at each call, but
 * the title, caption and visibility are fixed when the controls are created.
 */
using Braredex.Vikings.Server.API.Dictionary;
using Data;
using EZData;

/// <summary>
/// A task: its text, time and presents, and the button its status allows (start it, speed it up,
/// or take its reward).
/// </summary>
public class TaskListItem : DynamicControl
{
	private readonly TaskData _task;
	private readonly Property<string> _privateTextProperty = new Property<string>();
	private readonly Property<string> _privateTimeProperty = new Property<string>();
	private readonly Property<string> _privateButtonTextProperty = new Property<string>();
	private readonly Property<bool> _privateButtonVisibleProperty = new Property<bool>();

	public TaskListItem(TaskData task) : base("Tasks/TaskListItem")
	{
		_task = task;
	}

	public TaskData Task
	{
		get { return _task; }
	}

	public Property<string> TextProperty { get { return _privateTextProperty; } }
	public string Text { get { return TextProperty.GetValue(); } set { TextProperty.SetValue(value); } }

	public Property<string> TimeProperty { get { return _privateTimeProperty; } }
	public string Time { get { return TimeProperty.GetValue(); } set { TimeProperty.SetValue(value); } }

	public Property<string> ButtonTextProperty { get { return _privateButtonTextProperty; } }
	public string ButtonText { get { return ButtonTextProperty.GetValue(); } set { ButtonTextProperty.SetValue(value); } }

	public Property<bool> ButtonVisibleProperty { get { return _privateButtonVisibleProperty; } }
	public bool ButtonVisible { get { return ButtonVisibleProperty.GetValue(); } set { ButtonVisibleProperty.SetValue(value); } }

	protected override void CreateControls()
	{
		base.CreateControls();
		var titles = Language.Tasks.Title;
		// TextId indexes the localised titles; an id out of range, such as 5 with three titles,
		// shows the task's Type name instead.
		Text = _task.TextId >= 0 && _task.TextId < titles.Count ? (string)titles[_task.TextId] : _task.Type.ToString();
		switch (_task.Status)
		{
			case TaskStatus.Inactive:
				ButtonText = Language.Common.GoOn;
				break;
			case TaskStatus.Active:
				ButtonText = Language.Common.SpeedUp;
				break;
			case TaskStatus.Completed:
				ButtonText = Language.Tasks_Dialog.Reward;
				break;
		}
		// Any other status, such as Closed, hides the button; ButtonText is then not set by the
		// switch above.
		ButtonVisible = _task.Status == TaskStatus.Inactive || _task.Status == TaskStatus.Active || _task.Status == TaskStatus.Completed;
		AddChild(IoCSetup.Resolve<TaskAwardsBlock>(_task.Id, _task.Presents));
		// Called once here so the time is filled at once instead of waiting for the next periodic
		// call.
		PerSecondUpdate();
	}

	protected override void PerSecondUpdate()
	{
		base.PerSecondUpdate();
		// The time shows only for an active task with time left; at 0 or below, or for any other
		// status, it is empty.
		Time = _task.Status == TaskStatus.Active && _task.RemainingTime > 0 ? _task.RemainingTime.SecondsToString() : string.Empty;
	}

	public void ButtonClick()
	{
		SoundManager.Instance.PlaySoundByName("click_base");
		// The cases match the ones that set the caption, so a hidden button's status falls through
		// with no action.
		switch (_task.Status)
		{
			case TaskStatus.Inactive:
				CoreBase.Server.Task.Activate(_task.Id, _task.Class);
				break;
			case TaskStatus.Active:
				PanelManager.ShowTaskSpeedup(_task.Id);
				break;
			case TaskStatus.Completed:
				CoreBase.Server.Task.TakeAward(_task.Id);
				break;
		}
	}
}
