/*
 * Shows one start-delay choice and reports its index when pressed. The label is resolved once, in
 * the constructor, from the AssaultTimers dictionary by index. IsActive is set from outside
 * through SetIsActive.
 */
using EZData;

/// <summary>
/// One of the waits before a joint onslaught starts (an AssaultTimers entry); pressing it chooses
/// it.
/// </summary>
public class AssaultStartTimeItem : DynamicControl
{
	public delegate void OnClick(int timeIndex);

	private readonly Property<string> _privateTimeProperty = new Property<string>();
	private readonly Property<bool> _privateIsActiveProperty = new Property<bool>();

	public event OnClick OnClickEvent;

	public AssaultStartTimeItem(int timeIndex, bool isActive) : base("Assault/AssaultStartTimeItem")
	{
		TimeIndex = timeIndex;
		IsActive = isActive;
		int seconds;
		// An index missing from AssaultTimers gives an empty label rather than an error.
		Time = CoreBase.Game.Dictionary.AssaultTimers.TryGetValue(timeIndex, out seconds) ? Helper.SecondsToString(seconds) : string.Empty;
	}

	public int TimeIndex { get; private set; }

	public Property<string> TimeProperty { get { return _privateTimeProperty; } }
	public string Time { get { return TimeProperty.GetValue(); } set { TimeProperty.SetValue(value); } }

	public Property<bool> IsActiveProperty { get { return _privateIsActiveProperty; } }
	public bool IsActive { get { return IsActiveProperty.GetValue(); } set { IsActiveProperty.SetValue(value); } }

	public void SetIsActive(bool isActive)
	{
		IsActive = isActive;
	}

	public void Click()
	{
		SoundManager.Instance.PlaySoundByName("click_base");
		if (OnClickEvent != null)
		{
			// Only the index is passed, not the seconds it maps to.
			OnClickEvent(TimeIndex);
		}
	}
}
