namespace Braredex.Vikings.Server.API
{
	/// <summary>
	/// Alliance member ranks. Their order sets the numeric values sent on the wire.
	/// </summary>
	public enum AllianceMemberRoleType
	{
		Undefined,
		Leader,
		Rang4,
		Rang3,
		Rang2,
		Rang1,
		// Names the client uses that the list lacked; added after the existing values.
		Administrator,
		Chief,
		ChiefAlliance,
		CombatCouncilMember,
		ConfidentialCouncilMember,
		Deputy,
		DeputyLeader,
		Founder,
		FoundingPartner,
		Member,
		NewRecruit,
		Officer,
		Vice,
		ViceChiefAlliance,
		ViceLeader,
		LEADER = Leader,
		none = Undefined
	}
}
