using Data;

/// <summary>
/// The clansmen's points in a competition of clans ("timerId" of the panel data).
/// </summary>
public class CompetitionAllianceMembersPanel : CaptionPanel
{
	protected override void CreateControls()
	{
		base.CreateControls();
		CompetitionData competition;
		CoreBase.Game.User.Competitions.TryGetValue(Data.Get<int>("timerId"), out competition);
		Caption = competition != null ? competition.GetCaption() : string.Empty;
		IsFlexibleWidth = IsFlexibleHeight = true;
		BackgroundControl bg = AddChild(new BackgroundControl());
		Scroll scroll = bg.AddChild(new Scroll());
		var details = CoreBase.Game.User.CompetitionOpened;
		if (details == null)
		{
			return;
		}
		foreach (var member in details.Members)
		{
			scroll.AddChild(new CompetitionAllianceMemberControl(member));
		}
	}
}
