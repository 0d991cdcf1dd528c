using Data;

/// <summary>
/// The description of the player's own alliance.
/// </summary>
public class AllianceDescriptionBlock : AllianceDescriptionBlockBase
{
	public AllianceDescriptionBlock() : base("AlliancePanel/AllianceDescriptionBlock")
	{
	}

	protected override AllianceData Alliance
	{
		get { return CoreBase.Game.User.Alliance; }
	}
}
