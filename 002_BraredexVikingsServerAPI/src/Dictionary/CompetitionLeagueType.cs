namespace Braredex.Vikings.Server.API.Dictionary {
	public enum CompetitionLeagueType {
		Undefined = 0,
		/// <summary>
		/// League numbers 1 to 6; 0 means no league.
		/// </summary>
		League1 = 1,
		League2 = 2,
		League3 = 3,
		League4 = 4,
		League5 = 5,
		League6 = 6,
		// Names the client uses that the list lacked; added after the existing values.
		clt_neophyte = 7,
		clt_undefined = 8,
		Default = Undefined,
		None = Undefined
	}
}
