/*
 * A rating row that holds either a user member or an alliance member. Each constructor prepares
 * the display name, and CreateContent renders the place, name and separated points as one line of
 * text.
 */
using Braredex.Vikings.Server.API.Dictionary;
using Data;

/// <summary>
/// A row of a competition's rating: the place, the player or clan and the points.
/// </summary>
public class CompetitionRatingItemsList : RatingListItem
{
	private readonly CompetitionMemberData _member;
	private readonly string _name;

	public CompetitionRatingItemsList(UserCompetitionMemberData member, CompetitionData competition, CompetitionsType type)
		: base(new Point(768, 90))
	{
		_member = member;
		_name = member.User != null ? DataHelper.GetUserNameWithAllianceTag(member.User) : string.Empty;
	}

	public CompetitionRatingItemsList(AllianceCompetitionMemberData member, CompetitionData competition, CompetitionsType type)
		: base(new Point(768, 90))
	{
		_member = member;
		// Alliance rows read as "[TAG] Name". A member without alliance data gets an empty name
		// rather than failing.
		_name = member.Alliance != null ? string.Format("[{0}] {1}", member.Alliance.Tag, member.Alliance.Name) : string.Empty;
	}

	public CompetitionMemberData Member
	{
		get { return _member; }
	}

	protected override DynamicControl CreateContent()
	{
		return new SimpleTextBlock(string.Format("{0}. {1} {2}", _member.Place, _name, Helper.FormatNumberWithSeparator(_member.Points)), 5);
	}
}
