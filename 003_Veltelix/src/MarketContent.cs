using Data;

/// <summary>
/// The market: the clansmen the player can send resources to. Subclasses supply the borders and
/// separators.
/// </summary>
public class MarketContent : DynamicControl
{
	private Scroll _scroll;

	public MarketContent() : base("EmptyControlWithBackground")
	{
	}

	protected override void CreateControls()
	{
		base.CreateControls();
		IsFlexibleHeight = IsFlexibleWidth = true;
		AddTopBorder();
		AddSearchSeparator();
		_scroll = AddChild(new Scroll());
		AddRanksSeparator();
		foreach (AllianceMemberData member in CoreBase.Game.User.AllianceMembers.List)
		{
			if (member.User == null || member.User.Id == CoreBase.Game.User.Id)
			{
				continue;
			}
			_scroll.AddChild(IoCSetup.Resolve<SendResourceBlock>(member));
		}
	}

	protected virtual void AddTopBorder()
	{
	}

	protected virtual void AddRanksSeparator()
	{
	}

	protected virtual void AddSearchSeparator()
	{
	}
}
