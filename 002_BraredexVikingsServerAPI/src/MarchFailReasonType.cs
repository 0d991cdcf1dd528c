namespace Braredex.Vikings.Server.API
{
	/// <summary>
	/// Reasons a march can fail over reinforcement, non-aggression boosts, location or alliance.
	/// </summary>
	public enum MarchFailReasonType
	{
		Undefined,
		ReinforceArmyIsFull,
		UserHasBoostNonAggresion,
		LocationWithoutUser,
		AttackFailHasReinforce,
		AttackFailSameAlliance,
		ReinforceNotAccepted,
		ReinforceNotAvailable
	}
}
