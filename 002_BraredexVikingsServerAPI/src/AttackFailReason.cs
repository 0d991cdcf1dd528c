namespace Braredex.Vikings.Server.API
{
	/// <summary>
	/// The reason an attack could not go ahead. Values are positional.
	/// </summary>
	public enum AttackFailReason
	{
		Undefined,
		AllianceSame,
		EmptyLocation,
		CityReplaced,
		NonAgressionPact,
		LocationBusy,
		NonAgressionPactWonder,
		NotInAlliance,
		AttackOtherKingdomFail,
		LocationExpired,
		// Names the client uses that the list lacked; added after the existing values.
		AllianceRestrictionAttackDeclaredOnlyForAllianceMember,
		FriendlyFireIsRestrictedCannotAttackFriends,
		TargetIsOwnPlayersBuilding
	}
}
