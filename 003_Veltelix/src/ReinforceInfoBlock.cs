/*
 * Shows the sender and the unit total of one reinforcement. The values are read from the
 * reinforcement when the block's controls are created, not in the constructor, and they are not
 * refreshed afterward.
 */
using Data;
using EZData;

/// <summary>
/// Who sent a reinforcement and how many warriors it holds.
/// </summary>
public class ReinforceInfoBlock : DynamicControl
{
	private readonly ReinforceData _reinforce;
	private readonly Property<string> _privateUserNameProperty = new Property<string>();
	private readonly Property<string> _privateUnitCountProperty = new Property<string>();

	public ReinforceInfoBlock(ReinforceData reinforce) : base("Embassy/ReinforceInfoBlock")
	{
		_reinforce = reinforce;
	}

	public Property<string> UserNameProperty { get { return _privateUserNameProperty; } }
	public string UserName { get { return UserNameProperty.GetValue(); } set { UserNameProperty.SetValue(value); } }

	public Property<string> UnitCountProperty { get { return _privateUnitCountProperty; } }
	public string UnitCount { get { return UnitCountProperty.GetValue(); } set { UnitCountProperty.SetValue(value); } }

	protected override void CreateControls()
	{
		base.CreateControls();
		// With no sender user the name is left empty; otherwise it is formatted with the alliance
		// tag.
		UserName = _reinforce.User != null ? DataHelper.GetUserNameWithAllianceTag(_reinforce.User) : string.Empty;
		// The total is formatted with digit separators.
		UnitCount = Helper.FormatNumberWithSeparator(_reinforce.UnitCount);
	}
}
