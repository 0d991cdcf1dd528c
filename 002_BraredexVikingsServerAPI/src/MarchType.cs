namespace Braredex.Vikings.Server.API
{
	/// <summary>
	/// March kinds. Values are positional, so add new entries at the end.
	/// </summary>
	public enum MarchType
	{
		Undefined,
		Attack,
		Spy,
		Reinforce,
		Support,
		AssaultCreator,
		AssaultJoin,
		AssaultMemberAttack,
		AssaultCreatorAttack,
		HeroMonster,
		AllianceSupport,
		// Names the client uses that the list lacked; added after the existing values.
		AllianceMonsterAttack,
		Assault = AssaultCreator, // the rally, as the map's rally buttons name it
		AssaultReinforcement = 13,
		Automatic,
		AutomaticCallbackMarch,
		CastleBattle,
		CastleRaid,
		CityAssaultReturn,
		CityAssaultStart,
		CityAttack,
		ClanLairAttack,
		Convoy,
		CounselorMonsterHit,
		Defend,
		Dragon,
		DragonRaid,
		EspionageAssault,
		GetMarchAnimals,
		GroupOnslaught,
		Invasion,
		KingsDaughter,
		LocationAttack,
		MARCH_TYPE_ASSAULT = AssaultCreator, // the rally, as its start time screen checks its forces
		Massacre = 34,
		MonsterOnslaught,
		MonsterRaid,
		MonsterStart,
		Onslaught = AssaultCreator, // the rally, as the send panels name it
		Onslaught_Counter = 39,
		Outpost,
		Raid,
		ResourceTransport,
		ResourceTransportToAllianceCity,
		Return,
		Robber,
		SalemOnslaught,
		ScoutMission,
		ShamanReinforcements,
		TreasureExplore,
		WarriorsReinforcements,
		// The send panels' names of the spy and reinforcement marches.
		Espionage = Spy,
		Observation = Spy,
		Reinforcement = Reinforce,
		// The rally send panel's names of the marches that create a rally and join one.
		CreateAssaultAttack = AssaultCreator,
		JoinToAssault = AssaultReinforcement
	}
}
