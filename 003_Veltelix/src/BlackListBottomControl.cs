/*
 * A footer whose label and enabled state are bindable properties. The owning panel subscribes to
 * ActionClicked and sets ActionEnabled, and each refresh copies ActionButtonText into ActionText.
 * BlackListPanel also stores a ContactsBottomControl in a field of this type.
 */
using EZData;

/// <summary>
/// The footer of the blacklist: one button that applies its action (unblocking here) to the marked
/// rows.
/// </summary>
public class BlackListBottomControl : DynamicControl
{
	private readonly Property<string> _privateActionTextProperty = new Property<string>();
	private readonly Property<bool> _privateActionEnabledProperty = new Property<bool>();

	public BlackListBottomControl() : base("BlackListPannel/BottomControl")
	{
	}

	public event EmptyHandler ActionClicked;

	public Property<string> ActionTextProperty { get { return _privateActionTextProperty; } }

	public string ActionText
	{
		get { return ActionTextProperty.GetValue(); }
		set { ActionTextProperty.SetValue(value); }
	}

	public Property<bool> ActionEnabledProperty { get { return _privateActionEnabledProperty; } }

	public bool ActionEnabled
	{
		get { return ActionEnabledProperty.GetValue(); }
		set { ActionEnabledProperty.SetValue(value); }
	}

	/// <summary>
	/// Override to relabel the button. UpdateControls copies the value into ActionText on every
	/// refresh.
	/// </summary>
	protected virtual string ActionButtonText
	{
		get { return Language.Common.Deblock; }
	}

	protected override void UpdateControls()
	{
		base.UpdateControls();
		ActionText = ActionButtonText;
	}

	/// <summary>
	/// Bound to the button. If nothing is subscribed, the click does nothing.
	/// </summary>
	public void ActionClick()
	{
		if (ActionClicked != null)
			ActionClicked();
	}
}
