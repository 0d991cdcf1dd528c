/*
 * Builds the winners list once, when the dialog's controls are created. A caption comes first,
 * then inside a modal background a top spacing, one rating row per alliance and then one per
 * member, each group ordered by Place, and a bottom spacing. Every part is also registered as a
 * compact control, in the order it is added. Without "competition" in the panel data, the caption
 * is empty and only the spacings show.
 */
using Data;

/// <summary>
/// The winners of a finished competition ("competition" of the panel data): its players or clans
/// in the order of their places.
/// </summary>
public class KingdomsCompetitionWinnersDialog : CompactDialog
{
	public KingdomsCompetitionWinnersDialog() : base("EmptyDialogWithShading")
	{
	}

	protected override void CreateControls()
	{
		base.CreateControls();
		var competition = Data.Get<CompetitionData>("competition");
		AddCompactControl(AddChild(new DialogCaptionControl(competition != null ? competition.GetCaption() : string.Empty, null, 570)));
		ModalBackground bg = AddChild(new ModalBackground());
		AddCompactControl(bg.AddChild(new VBorderSpacingControl(7)));
		if (competition != null)
		{
			var alliances = competition.Alliances;
			// Rows follow ascending Place: places 3, 1, 2 give rows in the order 1, 2, 3.
			alliances.Sort((x, y) => x.Place.CompareTo(y.Place));
			foreach (var alliance in alliances)
			{
				var row = bg.AddChild(new CompetitionRatingItemsList(alliance, competition, competition.CompetitionsType));
				// Each row opens with its content already shown rather than folded.
				row.SetContentVisible(true);
				AddCompactControl(row);
			}
			var members = competition.Members;
			members.Sort((x, y) => x.Place.CompareTo(y.Place));
			foreach (var member in members)
			{
				var row = bg.AddChild(new CompetitionRatingItemsList(member, competition, competition.CompetitionsType));
				row.SetContentVisible(true);
				AddCompactControl(row);
			}
		}
		AddCompactControl(bg.AddChild(new VBottomBorderSpacingControl(20)));
	}
}
