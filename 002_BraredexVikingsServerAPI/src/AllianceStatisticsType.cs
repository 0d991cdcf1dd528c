/*
 * Per-clan statistic counters: help requests and resources given, reinforcement results, presents
 * opened, power, march distance, and battle, attack and defence outcomes split by town, location
 * and spy, plus unit and spy training, recovery and losses. Values are implicit from Undefined at
 * 0, so order fixes the numbers.
 */
namespace Braredex.Vikings.Server.API
{
	public enum AllianceStatisticsType
	{
		Undefined,
		HelpRequested,
		HelpConfirmed,
		HelpResources,
		HelpStone,
		HelpWood,
		HelpFood,
		HelpMetal,
		HelpSilver,
		ReinforceLostUnits,
		ReinforceKillUnits,
		ReinforceSend,
		ReinforceBattle,
		ReinforceBattleWin,
		ReinforceBattleLost,
		OpenPresents,
		MaxPower,
		MarchDistance,
		Battles,
		Wins,
		Losts,
		Attack,
		WinAttack,
		LostAttack,
		Defences,
		WinDefence,
		LostDefence,
		AttackTown,
		WinAttackTown,
		LostAttackTown,
		DefenceTown,
		WinDefenceTown,
		LostDefenceTown,
		AttackLocation,
		WinAttackLocation,
		LostAttackLoaction,
		DefenceLocation,
		WinDefenceLocation,
		LostDefenceLocation,
		WinDefenceSpy,
		LostDefenceSpy,
		KillUnits,
		LostUnits,
		TrainUnits,
		RecoverUnits,
		TrainSpy,
		RecoverSpy,
		KillSpy,
		RecoverByMoneyUnits
	}
}
