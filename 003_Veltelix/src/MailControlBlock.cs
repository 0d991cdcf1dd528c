/*
 * Provides the action bar for checked mails. It starts hidden, and each of its four buttons raises
 * a matching event, doing nothing when no handler is subscribed. The checked count and enabled
 * flags are set from outside, and UpdateState then adjusts visibility and button states.
 */
using EZData;

[MixInformation("Mail/Common/MailControlBlock")]
public class MailControlBlock : DynamicControl
{
	public Property<int> CheckedCountProperty { get { return _privateCheckedCountProperty; } }
	private readonly Property<int> _privateCheckedCountProperty = new Property<int>();
	public int CheckedCount
	{
		get { return CheckedCountProperty.GetValue(); }
		set { CheckedCountProperty.SetValue(value); }
	}

	public Property<bool> IsAllCheckedProperty { get { return _privateIsAllCheckedProperty; } }
	private readonly Property<bool> _privateIsAllCheckedProperty = new Property<bool>();
	public bool IsAllChecked
	{
		get { return IsAllCheckedProperty.GetValue(); }
		set { IsAllCheckedProperty.SetValue(value); }
	}

	public Property<int> TypeProperty { get { return _privateTypeProperty; } }
	private readonly Property<int> _privateTypeProperty = new Property<int>();
	public int Type
	{
		get { return TypeProperty.GetValue(); }
		set { TypeProperty.SetValue(value); }
	}

	public Property<bool> MarkReadEnabledProperty { get { return _privateMarkReadEnabledProperty; } }
	private readonly Property<bool> _privateMarkReadEnabledProperty = new Property<bool>();
	public bool MarkReadEnabled
	{
		get { return MarkReadEnabledProperty.GetValue(); }
		set { MarkReadEnabledProperty.SetValue(value); }
	}

	public Property<bool> RemoveEnabledProperty { get { return _privateRemoveEnabledProperty; } }
	private readonly Property<bool> _privateRemoveEnabledProperty = new Property<bool>();
	public bool RemoveEnabled
	{
		get { return RemoveEnabledProperty.GetValue(); }
		set { RemoveEnabledProperty.SetValue(value); }
	}

	public event EmptyHandler MarkRead;
	public event EmptyHandler Remove;
	public event EmptyHandler Uncheck;
	public event EmptyHandler CheckAll;

	public MailControlBlock() : base("Mail/Common/MailControlBlock") {}

	public void MarkReadClick()
	{
		if (MarkRead != null)
		{
			MarkRead.Invoke();
		}
	}

	public void RemoveClick()
	{
		if (Remove != null)
		{
			Remove.Invoke();
		}
	}

	public void UncheckClick()
	{
		if (Uncheck != null)
		{
			Uncheck.Invoke();
		}
	}

	public void CheckAllClick()
	{
		if (CheckAll != null)
		{
			CheckAll.Invoke();
		}
	}

	protected override void CreateControls()
	{
		base.CreateControls();
		Visible = false;
	}

	/// <summary>
	/// Shows the bar once anything is checked but never hides it here. With 3 checked, Remove is
	/// enabled and Mark Read keeps whatever value it had; with 0 checked, both are disabled.
	/// </summary>
	public void UpdateState()
	{
		if (CheckedCount > 0)
		{
			Visible = true;
		}
		RemoveEnabled = CheckedCount > 0;

		if (CheckedCount == 0)
		{
			MarkReadEnabled = false;
		}
	}
}
