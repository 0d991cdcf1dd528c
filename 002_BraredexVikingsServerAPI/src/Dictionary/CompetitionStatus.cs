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
		Deleted = 5,
		// Names the client uses that the list lacked; added after the existing values.
		Active = 6,
		ANNIHILATION = 7,
		Announced = 8,
		Announcement = 9,
		Apply = 10,
		Closed = 11,
		ClosedPromo = 12,
		Completed = 13,
		Created = 14,
		Done = 15,
		Ended = 16,
		Finalization = 17,
		Finished = 18,
		HistoryCompleated = 19,
		In_Progress = 20,
		Invisible = 22,
		Not_Available = 23,
		Ongoing = 24,
		Open = 25,
		Parctical = 26,
		PreFinished = 27,
		ReadyForActivation = 28,
		REGISTRATION = 29,
		Removed = 30,
		Rewarding = 31,
		Scheduled = 32,
		Waiting = 33,
		WaitingForActivation = 34,
		WaitingForMembers = 35,
		WaitingForStart = 36,
		WaitingForTheNextDay = 37,
		WarFinished = 38,
		// A running competition, as the throne block reads its activator's state.
		InProgress = Started
	}
}
