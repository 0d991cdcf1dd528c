namespace Braredex.Vikings.Server.API
{
	/// <summary>
	/// Message kinds. "Recieved" is part of the identifier.
	/// </summary>
	public enum MessageType
	{
		Undefined,
		RequestSent,
		RequestRecieved,
		Wall,
		BattleAttack,
		BattleDefence,
		CooperativeBattleAttack,
		CooperativeBattleDefence,
		// Names the client uses that the list lacked; added after the existing values.
		ALLIANCE_CASTLE_BATTLE_FOR_CASTLE_MAIL,
		AllianceAccepted,
		AllianceApply,
		AllianceAttackerWarResult,
		AllianceAttackReceived,
		AllianceAttackTaken,
		AllianceBattleDraw,
		AllianceBattleWin,
		AllianceDefencerWarResult,
		AllianceDefenceSummary,
		AllianceDefenceWarResult,
		AllianceFortressAttackReceived,
		AllianceFortressAttackTaken,
		AllianceHelpBattleLose,
		AllianceHelpBattleWin,
		AllianceInvite,
		AlliancePowerSucceed,
		AllianceWarResult,
		WAR_DEFEND_MAIL,
		WAR_DESTROY_MAIL,
		// A player's request to join a clan and a clan's invitation, under the names the request lists use.
		AllianceRequest = AllianceApply,
		RequestToAlliance = AllianceApply,
		AllianceInvintation = AllianceInvite
	}
}
