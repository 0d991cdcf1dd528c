/*
 * Fills a TabControl with three task tabs in a fixed order: regular at index 0, alliance at 1 and
 * VIP at 2. Each tab has its icon and caption, and then the tab named by the panel data is
 * selected.
 */
using Braredex.Vikings.Server.API.Dictionary;

/// <summary>
/// The tasks screen's tabs: regular, clan and VIP tasks.
/// </summary>
public class TasksContent : DynamicControl
{
	private TabControl _tabs;

	public TasksContent() : base("EmptyControl")
	{
		IsFlexibleHeight = IsFlexibleWidth = true;
	}

	protected override void CreateControls()
	{
		base.CreateControls();
		_tabs = AddChild(new TabControl(null));
		var button = _tabs.AddTab(IoCSetup.Resolve<TaskListTab>(TaskClass.Simple), TabButtonIcons.Task);
		button.Text = Language.Tasks_Dialog.Tab_Regular;
		button = _tabs.AddTab(IoCSetup.Resolve<TaskListTab>(TaskClass.Alliance), TabButtonIcons.TaskAlliance);
		button.Text = Language.Tasks_Dialog.Tab_Alliance;
		button = _tabs.AddTab(IoCSetup.Resolve<TaskListTab>(TaskClass.Vip), TabButtonIcons.Vip);
		button.Text = Language.Tasks_Dialog.Tab_VIP;
		// No sound is played. An index out of range, or the default 0 when Data has none, leaves
		// the first tab, which AddTab already selected.
		_tabs.SetSelectedIndex(Data != null ? Data.Get<int>("tabIndex") : 0, false);
	}
}
