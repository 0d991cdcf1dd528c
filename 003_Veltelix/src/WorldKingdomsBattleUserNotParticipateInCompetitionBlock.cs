/// <summary>
/// Why an attack on this player brings no points in the war between kingdoms.
/// </summary>
public class WorldKingdomsBattleUserNotParticipateInCompetitionBlock : WorldLocationTextBlock
{
	public WorldKingdomsBattleUserNotParticipateInCompetitionBlock(string text) : base(text, "World/KingdomsBattle/WorldKingdomsBattleUserNotParticipateInCompetitionBlock")
	{
	}
}
