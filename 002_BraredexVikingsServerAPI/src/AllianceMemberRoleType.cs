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
		CombatCouncilMember,
		ConfidentialCouncilMember,
		Deputy,
		Founder,
		FoundingPartner,
		Member,
		NewRecruit,
		Officer,
		ViceLeader,
		LEADER = Leader,
		// The clan's chief and vice chief are its leader and rank 4.
		Chief = Leader,
		ChiefAlliance = Leader,
		Vice = Rang4,
		ViceChiefAlliance = Rang4,
		// Those who may cancel a clan research: the leader and rank 4, as its cancel button has them.
		Administrator = Leader,
		DeputyLeader = Rang4,
		none = Undefined
	}
}
