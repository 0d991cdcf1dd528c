/*
 * Holds the state of the wall's action bar as bindable properties and turns its button presses
 * into events for a container to handle. The owner keeps CheckedCount up to date and then calls
 * UpdateState, which enables removal only while at least one message is checked. ResetSelection
 * clears the count and the check-all flag and then applies that rule again.
 */
using Data;
using EZData;

/// <summary>
/// The bar above the alliance wall: write a message, check or uncheck all, and remove the checked
/// messages.
/// </summary>
public class AllianceWallInteractiveBlockControl : DynamicControl
{
	private readonly AllianceData _allianceData;
	private readonly Property<bool> _privateIsAllCheckedProperty = new Property<bool>();
	private readonly Property<bool> _privateRemoveEnabledProperty = new Property<bool>();
	private readonly Property<string> _privateWriteTextProperty = new Property<string>();

	public event EmptyHandler WriteMessage;
	public event EmptyHandler CheckAll;
	public event EmptyHandler Uncheck;
	public event EmptyHandler Remove;

	public AllianceWallInteractiveBlockControl(AllianceData allianceData) : base("AlliancePanel/AllianceWallInteractiveBlockControl")
	{
		_allianceData = allianceData;
		// The write field starts out holding the localized prompt text.
		WriteText = Language.Alliance_PlayerIn_Dialog.WriteMessage;
	}

	/// <summary>
	/// How many messages are checked.
	/// </summary>
	public int CheckedCount { get; set; }

	public Property<bool> IsAllCheckedProperty { get { return _privateIsAllCheckedProperty; } }
	public bool IsAllChecked { get { return IsAllCheckedProperty.GetValue(); } set { IsAllCheckedProperty.SetValue(value); } }

	public Property<bool> RemoveEnabledProperty { get { return _privateRemoveEnabledProperty; } }
	public bool RemoveEnabled { get { return RemoveEnabledProperty.GetValue(); } set { RemoveEnabledProperty.SetValue(value); } }

	public Property<string> WriteTextProperty { get { return _privateWriteTextProperty; } }
	public string WriteText { get { return WriteTextProperty.GetValue(); } set { WriteTextProperty.SetValue(value); } }

	public void UpdateState()
	{
		// Example: a CheckedCount of 3 enables removal, while 0 or a negative count disables it.
		RemoveEnabled = CheckedCount > 0;
	}

	public void ResetSelection()
	{
		CheckedCount = 0;
		IsAllChecked = false;
		UpdateState();
	}

	public void WriteMessageClick()
	{
		// Each click handler raises its event only when something has subscribed, so a press with
		// no listener does nothing.
		if (WriteMessage != null)
		{
			WriteMessage();
		}
	}

	public void CheckAllClick()
	{
		if (CheckAll != null)
		{
			CheckAll();
		}
	}

	public void UncheckClick()
	{
		if (Uncheck != null)
		{
			Uncheck();
		}
	}

	public void RemoveClick()
	{
		if (Remove != null)
		{
			Remove();
		}
	}
}
