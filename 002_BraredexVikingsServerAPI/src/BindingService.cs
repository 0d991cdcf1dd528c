namespace Braredex.Vikings.Server.API
{
	/// <summary>
	/// External account services. Numbering starts at 1, so 0 is not a valid service.
	/// </summary>
	public enum BindingService
	{
		Facebook = 1,
		GameCenter,
		GooglePlayGames,
		BraredexPortal,
		// Names the client uses that the list lacked; added after the existing values.
		FacebookFriends = Facebook,
		PlayGames = GooglePlayGames
	}
}
