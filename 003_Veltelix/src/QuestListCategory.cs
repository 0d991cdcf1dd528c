using EZData;

/// <summary>
/// The heading of a group of quests (recommended, a category, done) with its icon.
/// </summary>
public class QuestListCategory : DynamicControl
{
	private readonly Property<string> _privateTextProperty = new Property<string>();
	private readonly Property<string> _privateIconProperty = new Property<string>();
	private readonly Property<bool> _privateIsCompletedProperty = new Property<bool>();

	public QuestListCategory(string text, string iconName, bool isCompleted = false) : base("Quest/QuestListCategory")
	{
		Text = text;
		Icon = iconName;
		IsCompleted = isCompleted;
	}

	public Property<string> TextProperty { get { return _privateTextProperty; } }
	public string Text { get { return TextProperty.GetValue(); } set { TextProperty.SetValue(value); } }

	/// <summary>
	/// The sprite name of the heading's icon.
	/// </summary>
	public Property<string> IconProperty { get { return _privateIconProperty; } }
	public string Icon { get { return IconProperty.GetValue(); } set { IconProperty.SetValue(value); } }

	public Property<bool> IsCompletedProperty { get { return _privateIsCompletedProperty; } }
	public bool IsCompleted { get { return IsCompletedProperty.GetValue(); } set { IsCompletedProperty.SetValue(value); } }
}
