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
		CooperativeBattleDefence
	}
}
