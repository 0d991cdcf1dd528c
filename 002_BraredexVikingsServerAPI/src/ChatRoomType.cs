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
		KingdomBattleChat
	}
}
