/*
 * Shows one present of a task; its text comes from DataHelper.GetPresentDescription once, at
 * construction, and does not follow later changes of the present.
 */
using Data;
using EZData;

/// <summary>
/// One present a task gives.
/// </summary>
public class TaskAwardBonusBlock : DynamicControl
{
	private readonly Property<string> _privateTextProperty = new Property<string>();

	public TaskAwardBonusBlock(PresentData present) : base("Tasks/TaskAwardBonusBlock")
	{
		Present = present;
		Text = DataHelper.GetPresentDescription(present);
	}

	/// <summary>
	/// The present is kept for code that needs more than the description.
	/// </summary>
	public PresentData Present { get; private set; }

	public Property<string> TextProperty { get { return _privateTextProperty; } }
	public string Text { get { return TextProperty.GetValue(); } set { TextProperty.SetValue(value); } }
}
