namespace Braredex.Vikings.Server.API
{
	/// <summary>
	/// Where an armor piece sits when a jewel or rune is put in or taken out.
	/// </summary>
	public enum ArmorLocation
	{
		Hero,
		City,
		Counselor,
		RightHand,
		DepositoryArmor
	}
}
