namespace Braredex.Vikings.Server.API.Dictionary {
	public enum CompetitionStatus {
		/// <summary>
		/// Values are stored as numbers, so they should not be reordered to match the order of the
		/// lifecycle.
		/// </summary>
		Undefined = 0,
		NotStarted = 1,
		Preview = 2,
		Started = 3,
		Closing = 4,
		Deleted = 5
	}
}
