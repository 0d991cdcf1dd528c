namespace Braredex.Vikings.Server.API
{
	/// <summary>
	/// The phase a march is in.
	/// </summary>
	public enum MarchDirection
	{
		Undefined,
		Forward,
		Waiting,
		Mining,
		Backward,
		AssaultWait,
		Fighting,
		// Names the client uses that the list lacked; added after the existing values.
		Arrive = Mining, // the gathering march on its field, as the field's shield panel reads it
		AtTarget = 8,
		BackToSource,
		CITY,
		Collect,
		Collecting,
		DEFAULT,
		Deposit,
		Destroyed,
		ForthAttack,
		FromDestination = Mining, // the gathering march, as the march details' mining shield reads it
		Garrison = 18,
		Go,
		Harvest = Mining, // the march gathering on a field, as the march descriptions read it
		HERE = 21,
		Home,
		Incoming,
		Monster,
		NORMAL = Mining, // the gathering march, as the field's shield block looks it up
		OneWay = 26,
		Outgoing,
		Reinforcement,
		Reinitialize,
		Return,
		Returning,
		ReturnTribute = Mining, // the march gathering on a field, as the cancel dialog's return and mining shield read it
		ReverseAttack = Mining, // the gathering march, as the march details describe it
		ShelterAttack = 36,
		Stay,
		THERE,
		ToMonster,
		ToTarget,
		ToTroopsDear,
		Transfer,
		Wave,
		// A march on its way to its target, and one on its way home.
		OnWay = Forward,
		Backing = Backward,
		Move = Forward,
		Attack = Forward,
		Forth = Forward,
		CancelBack = Backward,
		Back = Backward
	}
}
