using EZData;

/// <summary>
/// A condition of founding the alliance city that is not a price (palace level, free space, no
/// forest), met or not.
/// </summary>
public class AllianceCityAdditionalConditionBlock : WorldLocationTextBlock
{
	private readonly Property<bool> _privateIsDoneProperty = new Property<bool>();

	public AllianceCityAdditionalConditionBlock(string text, bool isDone) : base(text, "AllianceCity/AllianceCityAdditionalConditionBlock")
	{
		IsDone = isDone;
	}

	public Property<bool> IsDoneProperty { get { return _privateIsDoneProperty; } }
	public bool IsDone { get { return IsDoneProperty.GetValue(); } set { IsDoneProperty.SetValue(value); } }
}
