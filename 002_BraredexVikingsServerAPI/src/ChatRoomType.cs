namespace Braredex.Vikings.Server.API
{
	/// <summary>
	/// Chat room kinds, starting at 1.
	/// </summary>
	public enum ChatRoomType
	{
		Public = 1,
		Alliance,
		Custom,
		AllianceLeaders,
		KingdomBattleChat,
		// Names the client uses that the list lacked; added after the existing values (Common is the kingdom's room, Public).
		Common = Public,
		Competition = 7,
		// The chiefs' room of the kingdoms battle, as the mini chat names the chat panel's competition room.
		CompetitionAlliance = Competition,
		EnemyKingdom = 9,
		ThroneBattleKingdom = 11,
		ThroneBattleNotSubscribed = 12,
		// The throne kingdom's room, as the mini chat names the chat panel's throne tab's room.
		ThroneBattle = ThroneBattleKingdom
	}
}
