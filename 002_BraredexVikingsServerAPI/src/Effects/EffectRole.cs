namespace Braredex.Vikings.Server.API.Effects
{
	/// <summary>
	/// The role an effect bonus is asked for when bonus values are summed.
	/// </summary>
	public enum EffectRole
	{
		Unknown = 0,
		Any,
		Current,
		Normal,
		Passive,
		Skill,
		Attacker,
		Ally,
		Am,
		Courtier,
		Monarch
	}
}
