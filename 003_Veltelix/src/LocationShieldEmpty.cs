/*
 * Shows the empty location-shield view; InfoClick opens the problem info dialog for the protection
 * shield item.
 */
using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;

public class LocationShieldEmpty : DynamicControl
{
	public LocationShieldEmpty() : base("World/LocationShield/LocationShieldEmpty")
	{
	}

	public void InfoClick()
	{
		PanelManager.OpenItemProblemInfoDialog(ItemType.ProtectionShield);
	}
}
