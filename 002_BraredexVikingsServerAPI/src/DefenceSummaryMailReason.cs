namespace Braredex.Vikings.Server.API
{
	/// <summary>
	/// Outcome of a defence summary mail (read from "rid").
	/// </summary>
	public enum DefenceSummaryMailReason
	{
		Undefined,
		DefenderFailed,
		Loss,
		AttackWithoutCaptureCity,
		Dragon
	}
}
