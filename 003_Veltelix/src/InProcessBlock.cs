/*
 * Shows one running timer with its title, remaining time and action buttons, leaving all
 * process-specific behaviour to the IInProcessData stored under "inProcess" in the block's Data.
 * CreateControls fetches that object and sets the title and complete text. FrameLateUpdate then
 * polls QueueContains and the remaining time each late frame to refresh the time text, free boost,
 * help and complete state. Each click handler checks that the timer is still queued before passing
 * it to the data object.
 */
using EZData;
using Data;
using Braredex.Vikings.Server.API.Dictionary;

public class InProcessBlock : DynamicControl
{
	/// <summary>
	/// Assigned in CreateControls. FrameLateUpdate, UpdateTimerData and the click handlers all read
	/// it, so they depend on CreateControls having run first.
	/// </summary>
	protected IInProcessData _data;
	protected TimerData _timerData;

	public InProcessBlock(TimerData timerData, bool isAllianceRecipe = false, string prefabName = "Blocks/InProgress/InProcessBlock")
		: base(prefabName)
	{
		_timerData = timerData;
	}

	private readonly Property<string> _privateTitleProperty = new Property<string>();

	private readonly Property<string> _privateTimeTextProperty = new Property<string>();

	private readonly Property<bool> _privateFreeBoostEnabledProperty = new Property<bool>();

	private readonly Property<bool> _privateCompleteVisibleProperty = new Property<bool>();

	private readonly Property<string> _privateCompleteTextProperty = new Property<string>();

	private readonly Property<bool> _privateHelpEnabledProperty = new Property<bool>();

	public Property<string> TitleProperty
	{
		get { return _privateTitleProperty; }
	}

	public string Title
	{
		get { return TitleProperty.GetValue(); }
		set { TitleProperty.SetValue(value); }
	}

	public Property<string> TimeTextProperty
	{
		get { return _privateTimeTextProperty; }
	}

	public string TimeText
	{
		get { return TimeTextProperty.GetValue(); }
		set { TimeTextProperty.SetValue(value); }
	}

	public Property<bool> FreeBoostEnabledProperty
	{
		get { return _privateFreeBoostEnabledProperty; }
	}

	public bool FreeBoostEnabled
	{
		get { return FreeBoostEnabledProperty.GetValue(); }
		set { FreeBoostEnabledProperty.SetValue(value); }
	}

	public Property<bool> CompleteVisibleProperty
	{
		get { return _privateCompleteVisibleProperty; }
	}

	public bool CompleteVisible
	{
		get { return CompleteVisibleProperty.GetValue(); }
		set { CompleteVisibleProperty.SetValue(value); }
	}

	public Property<string> CompleteTextProperty
	{
		get { return _privateCompleteTextProperty; }
	}

	public string CompleteText
	{
		get { return CompleteTextProperty.GetValue(); }
		set { CompleteTextProperty.SetValue(value); }
	}

	public Property<bool> HelpEnabledProperty
	{
		get { return _privateHelpEnabledProperty; }
	}

	public bool HelpEnabled
	{
		get { return HelpEnabledProperty.GetValue(); }
		set { HelpEnabledProperty.SetValue(value); }
	}

	protected override void CreateControls()
	{
		base.CreateControls();
		_data = Data.Get<IInProcessData>("inProcess");
		Title = _data.Title(_timerData);
		UpdateCompleteText();
	}

	private void UpdateCompleteText()
	{
		// Uses the done text when the target is already reached and the cancel text otherwise.
		CompleteText = _data.IsDone(_timerData) ? _data.DoneText: _data.CancelText;
	}

	protected override void FrameLateUpdate()
	{
		base.FrameLateUpdate();
		// Once the timer has left the queue, time, boost and help stop updating. The complete
		// button stays visible with its text re-evaluated every frame.
		if (!_data.QueueContains(_timerData))
		{
			UpdateCompleteText();
			CompleteVisible = true;
		}
		else
		{
			TimeText = Helper.SecondsToString(_timerData.RemainingTime);
			// Free boost appears only when the process allows it and the remaining time is below
			// the free speed-up threshold for its process type.
			FreeBoostEnabled = _data.FreeBoostEnabled && _timerData.RemainingTime < DataHelper.GetFreeSpeedupSeconds(_data.FreeSpeedupProcessType);
			// Help needs all of the following: the process allows it, no free boost is on offer,
			// the user is in an alliance with a positive id, and no help request exists yet for
			// this timer key.
			HelpEnabled = _data.HelpEnabled && !FreeBoostEnabled && CoreBase.Game.User.Alliance != null && CoreBase.Game.User.Alliance.Id > 0 && IsHelpAvailable;
			// Treats 0.1 seconds or less as finished. The text is re-evaluated only on the frame
			// the button first appears, not every frame.
			var newCompleteVisible = _timerData.RemainingTime <= 0.1f;
			if (newCompleteVisible && !CompleteVisible)
			{
				UpdateCompleteText();
			}
			CompleteVisible = newCompleteVisible;
		}
	}

	public void UpdateTimerData(TimerData timerData)
	{
		// Swaps the timer shown by this block and refreshes the title; time and button states
		// follow on the next late update.
		_timerData = timerData;
		Title = _data.Title(_timerData);
	}

	public void OnFreeBoostClick()
	{
		if (!ValidateTimer())
		{
			return;
		}

		// A timer that reports free acceleration as disabled ignores the click.
		if (_timerData.FreeAccelerateDisabled())
		{
			return;
		}

		_data.Complete(_timerData);
	}

	public void OnSpeedupClick()
	{
		if (!ValidateTimer())
		{
			return;
		}

		_data.SpeedUp(_timerData);
	}

	public void HelpClick()
	{
		if (!ValidateTimer())
		{
			return;
		}

		_data.Help(_timerData);
	}

	public bool IsHelpAvailable
	{
		get
		{
			return !CoreBase.Game.User.ContainsUserHelpRequest(_data.HelpType, _timerData.TimerKey, 0);
		}
	}

	private bool ValidateTimer()
	{
		// Rejects a null timer and one that has already left the queue, such as a click arriving
		// after completion.
		return _timerData != null && _data.QueueContains(_timerData);
	}
}
