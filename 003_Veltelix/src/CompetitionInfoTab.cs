using Data;

/// <summary>
/// A competition's info tab: the player's progress on top, then the competition's description
/// ("competitionData" of the panel data), once the competition's details are in; the panel builds
/// its tabs again when they arrive.
/// </summary>
public class CompetitionInfoTab : DynamicControl
{
	protected Scroll _scroll;

	protected DynamicControl _mainInfoBlock;

	public CompetitionInfoTab() : base("EmptyControlWithBackground")
	{
	}

	protected override void CreateControls()
	{
		base.CreateControls();
		IsFlexibleHeight = IsFlexibleWidth = true;
		AddChild(new VBorderSpacingControl(10));
		_scroll = AddChild<Scroll>();
		AddChild(new VBorderSpacingControl(10));
		UpdateView();
	}

	private void UpdateView()
	{
		var data = Data.Get<CompetitionData>("competitionData");
		var details = CoreBase.Game.User.CompetitionOpened;
		if (data == null || details == null || details.TimerId != data.TimerId)
		{
			return;
		}
		_scroll.CleanChilds();
		AddMainInfo(data);
		AddScrollSpacing();
		if (data.IsKingdom || data.IsAllianceBattle)
		{
			AddKvkDescription(data.IsAllianceBattle, data);
		}
		else
		{
			CreateCompetitionDescription(data);
		}
		Update();
	}

	protected virtual void AddScrollSpacing()
	{
		_scroll.AddChild(new VBorderSpacingControl(5));
	}

	/// <summary>
	/// The player's progress: a head block the subclasses fill.
	/// </summary>
	protected virtual void AddMainInfo(CompetitionData data)
	{
		_mainInfoBlock = _scroll.AddChild(new CompetitionMainInfoControl());
	}

	protected virtual void CreateCompetitionDescription(CompetitionData data)
	{
		_scroll.AddChild(new CompetitionDescriptionBlock(data.CompetitionsType));
	}

	/// <summary>
	/// The description of a competition between kingdoms or clans.
	/// </summary>
	protected virtual void AddKvkDescription(bool isAlliance, CompetitionData data)
	{
		AddBigCompetitionDescription(data);
	}

	protected virtual void AddBigCompetitionDescription(CompetitionData data)
	{
		_scroll.AddChild(IoCSetup.Resolve<CompetitionDescriptionControl>(data.CompetitionsType, data.IsKingdom, false));
	}
}
