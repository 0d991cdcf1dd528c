/*
 * Shows the push notification text and a flag for whether the device allows the game's
 * notifications. The flag is set only when the PushNotificationsHelper callback runs, which may be
 * after CreateControls returns. OpenSettingsClick hands off to the device's settings page and
 * changes nothing here.
 */
using EZData;

/// <summary>
/// The push notification settings: whether the device lets the game notify, and the button that
/// opens the device's notification settings.
/// </summary>
public class PushNotificationSettingsPanel : CaptionPanel
{
	private readonly Property<bool> _privateNotificationsEnabledProperty = new Property<bool>();
	private readonly Property<string> _privateDescriptionProperty = new Property<string>();

	public Property<bool> NotificationsEnabledProperty { get { return _privateNotificationsEnabledProperty; } }

	public bool NotificationsEnabled
	{
		get { return NotificationsEnabledProperty.GetValue(); }
		set { NotificationsEnabledProperty.SetValue(value); }
	}

	public Property<string> DescriptionProperty { get { return _privateDescriptionProperty; } }

	public string Description
	{
		get { return DescriptionProperty.GetValue(); }
		set { DescriptionProperty.SetValue(value); }
	}

	protected override void CreateControls()
	{
		base.CreateControls();
		Caption = Language.Settings_Dialog.PushNotifications;
		Description = Language.Settings_Dialog.PushNotificationsAreDisplayedAboveWindowsOfRunningProgramsTheyAreSupportedByManyAppsAndAnnounceAllImportantGameEvents;
		// The same description text feeds both the bound property and this message block.
		AddChild(new MessageBlock(Description));
		PushNotificationsHelper.RequestIsNotificationsEnabled(enabled => NotificationsEnabled = enabled);
	}

	public void OpenSettingsClick()
	{
		PushNotificationsHelper.OpenNotificationSettingsPage();
	}
}
