/*
 * Fills a card about another clan from the AllianceData given at construction. The data is read
 * only when CreateControls runs, so the card shows the clan as it was then. Name, leader, power
 * and member count go into four EZData string properties that the controls can bind to, and the
 * crest is set through the base class's InitCrest.
 */
using Data;
using EZData;

/// <summary>
/// Summary of another clan: crest, name, leader, power and members.
/// </summary>
public class EnemyAllianceInfoBlockControl : AllianceItemWithCrest
{
	/// <summary>
	/// Kept from the constructor and read in CreateControls, so it must not be null by then.
	/// </summary>
	private readonly AllianceData _allianceData;
	private readonly Property<string> _privateAllianceNameProperty = new Property<string>();
	private readonly Property<string> _privateLeaderValueProperty = new Property<string>();
	private readonly Property<string> _privatePowerValueProperty = new Property<string>();
	private readonly Property<string> _privateMembersValueProperty = new Property<string>();

	/// <summary>
	/// Loads the same prefab that is used for the player's own clan info block.
	/// </summary>
	public EnemyAllianceInfoBlockControl(AllianceData allianceData) : base("AlliancePanel/MyAllianceInfoBlockControl")
	{
		_allianceData = allianceData;
	}

	public Property<string> AllianceNameProperty { get { return _privateAllianceNameProperty; } }
	public string AllianceName { get { return AllianceNameProperty.GetValue(); } set { AllianceNameProperty.SetValue(value); } }

	public Property<string> LeaderValueProperty { get { return _privateLeaderValueProperty; } }
	public string LeaderValue { get { return LeaderValueProperty.GetValue(); } set { LeaderValueProperty.SetValue(value); } }

	public Property<string> PowerValueProperty { get { return _privatePowerValueProperty; } }
	public string PowerValue { get { return PowerValueProperty.GetValue(); } set { PowerValueProperty.SetValue(value); } }

	public Property<string> MembersValueProperty { get { return _privateMembersValueProperty; } }
	public string MembersValue { get { return MembersValueProperty.GetValue(); } set { MembersValueProperty.SetValue(value); } }

	protected override void CreateControls()
	{
		base.CreateControls();
		// Tag in brackets before the name: tag ABC and name North give "[ABC] North".
		AllianceName = string.Format("[{0}] {1}", _allianceData.Tag, _allianceData.Name);
		// A clan with no leader shows an empty leader value rather than failing.
		LeaderValue = _allianceData.Leader != null ? _allianceData.Leader.Name : string.Empty;
		PowerValue = Helper.ConvertDoubleNumberToString(_allianceData.Power);
		// Current over maximum members: 18 members of 30 show as "18/30".
		MembersValue = _allianceData.MembersCount + "/" + _allianceData.MaxMembers;
		InitCrest(_allianceData.Gerb);
	}
}
