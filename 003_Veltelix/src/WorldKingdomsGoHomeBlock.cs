/// <summary>
/// The button that takes the player's city back from the kingdom of the war to its own kingdom.
/// </summary>
public class WorldKingdomsGoHomeBlock : DialogControl
{
	public WorldKingdomsGoHomeBlock() : base("World/KingdomsBattle/WorldKingdomsGoHomeBlock")
	{
	}

	public void GoHomeClick()
	{
		SoundManager.Instance.PlaySoundByName("click_base");
		PanelManager.Back();
		CoreBase.Server.City.ReturnKingdomCityBattle(CoreBase.Game.User.CurrentCityId);
	}
}
