/*
 * Builds one clan-member row whose values are all computed once, in the constructor, from the
 * member data and the current user. The constructor fills the name, the rank text, the formatted
 * power and three button flags. Nothing refreshes them afterwards: AllianceMembersTabControl
 * throws the rows away and builds new ones whenever the member list changes. Each click plays the
 * click sound first; the rank and expel clicks hand the stored member to a dialog, and the
 * transfer click opens the change-leader panel without data.
 */
using Braredex.Vikings.Server.API;
using Data;
using EZData;

/// <summary>
/// A member of the player's clan: his name, rank and power. The leader, and rank 4, change the
/// rank of a member below them and expel him (AllianceExpelUserDialog); the leader's own row
/// passes the leadership (PanelManager.OpenChangeLeaderPanel).
/// </summary>
public class AllianceMemberItem : DynamicControl
{
	/// <summary>
	/// Kept so both dialogs receive the same member object this row was built from.
	/// </summary>
	private readonly AllianceMemberData _member;
	/// <summary>
	/// Each Property backs a public pair below: the Property object for the view to bind to, and a
	/// plain get/set that reads and writes its value.
	/// </summary>
	private readonly Property<string> _privateNameProperty = new Property<string>();
	private readonly Property<string> _privateRankProperty = new Property<string>();
	private readonly Property<string> _privatePowerProperty = new Property<string>();
	private readonly Property<bool> _privateChangeRankVisibleProperty = new Property<bool>();
	private readonly Property<bool> _privateExpelVisibleProperty = new Property<bool>();
	private readonly Property<bool> _privateTransferPowerVisibleProperty = new Property<bool>();

	public AllianceMemberItem(AllianceMemberData member) : base("AlliancePanel/AllianceMemberItem")
	{
		_member = member;
		User user = CoreBase.Game.User;
		Name = DataHelper.GetUserName(member.User);
		Rank = RankText(member.Role);
		Power = Helper.ConvertDoubleNumberToString(member.User.PowerTotal);
		// RankText makes a larger role value a lower rank, so "member.Role > user.AllianceRole"
		// means the member ranks below the player. Example: a rank-4 player sees both buttons on a
		// rank-2 member's row, but not on another rank-4 member's row.
		ChangeRankVisible = ExpelVisible = member.User.Id != user.Id && user.IsAllianceLeaderOrRang4 && member.Role > user.AllianceRole;
		// Shown only on the player's own row, and only when the player is the leader.
		TransferPowerVisible = member.User.Id == user.Id && user.AllianceRole == AllianceMemberRoleType.Leader;
	}

	/// <summary>A rank as the clan counts it: the leader's is 5, rank 4's 4, down to rank 1.</summary>
	public static string RankText(AllianceMemberRoleType role)
	{
		// Enum minus enum gives a number that falls as the role value grows: Rang1 gives 1, and
		// each step toward the leader adds 1.
		return Language.Alliance_PlayerIn_TransferPower_Screen.Position + " " + (AllianceMemberRoleType.Rang1 + 1 - role);
	}

	public Property<string> NameProperty { get { return _privateNameProperty; } }
	public string Name { get { return NameProperty.GetValue(); } set { NameProperty.SetValue(value); } }

	public Property<string> RankProperty { get { return _privateRankProperty; } }
	public string Rank { get { return RankProperty.GetValue(); } set { RankProperty.SetValue(value); } }

	public Property<string> PowerProperty { get { return _privatePowerProperty; } }
	public string Power { get { return PowerProperty.GetValue(); } set { PowerProperty.SetValue(value); } }

	public Property<bool> ChangeRankVisibleProperty { get { return _privateChangeRankVisibleProperty; } }
	public bool ChangeRankVisible { get { return ChangeRankVisibleProperty.GetValue(); } set { ChangeRankVisibleProperty.SetValue(value); } }

	public Property<bool> ExpelVisibleProperty { get { return _privateExpelVisibleProperty; } }
	public bool ExpelVisible { get { return ExpelVisibleProperty.GetValue(); } set { ExpelVisibleProperty.SetValue(value); } }

	public Property<bool> TransferPowerVisibleProperty { get { return _privateTransferPowerVisibleProperty; } }
	public bool TransferPowerVisible { get { return TransferPowerVisibleProperty.GetValue(); } set { TransferPowerVisibleProperty.SetValue(value); } }

	public void ChangeRankClick()
	{
		SoundManager.Instance.PlaySoundByName("click_base");
		var data = new PanelData();
		// The expel click uses the same "allianceMemberData" key for its dialog.
		data.Set("allianceMemberData", _member);
		PanelManager.Instance.OpenPanel(IoCSetup.ResolveType<AllianceChangeRankDialog>(), data);
	}

	public void ExpelClick()
	{
		SoundManager.Instance.PlaySoundByName("click_base");
		var data = new PanelData();
		data.Set("allianceMemberData", _member);
		PanelManager.Instance.OpenPanel(IoCSetup.ResolveType<Assets.Scripts.NGUIScripts.Dynamic.Panels.AlliancePanel.Tabs.Controls.AllianceExpelUserDialog>(), data);
	}

	public void TransferPowerClick()
	{
		SoundManager.Instance.PlaySoundByName("click_base");
		PanelManager.OpenChangeLeaderPanel();
	}
}
