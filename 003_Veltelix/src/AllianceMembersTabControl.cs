using System.Linq;
using Data;

/// <summary>
/// The clan panel's members tab: the clan's members, the leader first, each with his rank and
/// power and the actions his rank leaves to the player (AllianceMemberItem).
/// </summary>
public class AllianceMembersTabControl : DynamicControl
{
	private Scroll _scroll;

	public AllianceMembersTabControl() : base("EmptyControlWithBackground")
	{
		IsFlexibleWidth = IsFlexibleHeight = true;
	}

	protected override void CreateControls()
	{
		base.CreateControls();
		_scroll = AddChild(new Scroll());
		CoreBase.Game.AllianceManager.AllianceMemberChanged += AllianceMemberChangedHandler;
		AllianceMemberChangedHandler(CoreBase.Game.User.AllianceMembers);
	}

	public override void Clean()
	{
		CoreBase.Game.AllianceManager.AllianceMemberChanged -= AllianceMemberChangedHandler;
		base.Clean();
	}

	private void AllianceMemberChangedHandler(AllianceMemberEventData data)
	{
		_scroll.CleanChilds();
		foreach (AllianceMemberData member in CoreBase.Game.User.AllianceMembers.List.OrderBy(m => m.Role))
		{
			_scroll.AddChild(new AllianceMemberItem(member));
		}
		Update();
	}
}
