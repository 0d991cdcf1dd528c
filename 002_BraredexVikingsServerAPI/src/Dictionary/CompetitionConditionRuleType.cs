namespace Braredex.Vikings.Server.API.Dictionary {
	public enum CompetitionConditionRuleType {
		Undefined = 0,
        /// <summary>
        /// Values from 1 to 3 choose which kingdoms count toward a competition condition.
        /// AnyKingdom covers both of the others.
        /// </summary>
        OwnKingdom = 1,
		OtherKingdom = 2,
		AnyKingdom = 3,
		// Names the client uses that the list lacked; added after the existing values.
		Base = 4,
		Extra = 5,
		Main = 6
	}
}
