/// <summary>
/// Close button block for the monster location dialog: plays the window-close sound, then steps the
/// panel manager back.
/// </summary>
public class WorldMonsterLocationCloseButtonBlock : WorldLocationDescriptionBlock
{
	public WorldMonsterLocationCloseButtonBlock() : base("World/Monsters/WorldMonsterLocationCloseButtonBlock")
	{
	}

	public void Close()
	{
		SoundManager.Instance.PlaySoundByName("window_close", string.Empty, null);
		PanelManager.Back();
	}
}
