using Braredex.Vikings.Server.API.Dictionary;

/// <summary>
/// The city skin's entry among the other boosts of the boost panel; its shop is the city skins' shop.
/// </summary>
public class CityBoostItem : BoostItem
{
	public CityBoostItem()
		: base(BoostType.CitySkin)
	{
	}

	public override void OpenItemShop()
	{
		SoundManager.Instance.PlaySoundByName("click_base");
		PanelManager.Instance.OpenPanel(IoCSetup.ResolveType<CityBoostShopPanel>(), new PanelData());
	}
}
