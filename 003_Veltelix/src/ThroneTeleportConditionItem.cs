using EZData;

/// <summary>
/// A condition of moving the city to the kingdom of kingdoms, met or not.
/// </summary>
public class ThroneTeleportConditionItem : DynamicControl
{
	private readonly Property<string> _privateTextProperty = new Property<string>();
	private readonly Property<bool> _privateIsDoneProperty = new Property<bool>();

	public ThroneTeleportConditionItem(string text, bool isDone) : base("World/Throne/ThroneTeleportConditionItem")
	{
		Text = text;
		IsDone = isDone;
	}

	public Property<string> TextProperty { get { return _privateTextProperty; } }
	public string Text { get { return TextProperty.GetValue(); } set { TextProperty.SetValue(value); } }

	public Property<bool> IsDoneProperty { get { return _privateIsDoneProperty; } }
	public bool IsDone { get { return IsDoneProperty.GetValue(); } set { IsDoneProperty.SetValue(value); } }
}
