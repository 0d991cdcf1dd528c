/*
 * Captioned tasks panel that hosts a single TasksContent control and marks itself with
 * DontCleanPanel.
 */
using Data;

public class TasksPanel : CaptionPanel
{
	protected override void CreateControls()
	{
		base.CreateControls();
		DontCleanPanel = true;
        Caption = Language.Tasks_Dialog.Win_Name;
		TasksContent tasksContent = new TasksContent();
		AddChild(tasksContent);
	}
}
