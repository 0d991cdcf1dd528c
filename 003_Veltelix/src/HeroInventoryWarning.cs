using Braredex.Vikings.Server.API.Dictionary;

/// <summary>
/// Shown in an inventory with no armor for the slot: the forge makes them.
/// </summary>
public class HeroInventoryWarning : MessageBlock
{
	public HeroInventoryWarning(ProtectionType protectionType)
		: base(Language.Message.YouHaventItemsSuitableForSlotNWouldYouLikeToGoToItemCreationInForge, "Blocks/HeroInventoryWarning")
	{
		ProtectionType = protectionType;
	}

	public ProtectionType ProtectionType { get; private set; }

	public void GoToForgeClick()
	{
		PanelManager.OpenCraft();
	}
}
