/// <summary>
/// The profile tab of the castle: the player's profile blocks, filled once the statistics are in.
/// </summary>
public class CastleProfileContent : ProfileContent
{
	protected override void FillPanel(Data.UserStatistic stats)
	{
		AddChild(IoCSetup.Resolve<ProfileContainer>(stats));
	}
}
