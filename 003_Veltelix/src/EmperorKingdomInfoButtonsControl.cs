/*
 * Button row whose go click moves the kingdom view to the kingdom stored under "KingdomData".
 * Nothing happens if Data or that entry is null.
 */
using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;
using UnityEngine;

public class EmperorKingdomInfoButtonsControl : DynamicControl
{
	public EmperorKingdomInfoButtonsControl()
		: base("Kingdoms/Emperor/EmperorKingdomInfoButtonsControl")
	{
	}

	public void GoClick()
	{
		if (Data == null)
		{
			return;
		}
		Data.KingdomData kingdomData = Data.Get<Data.KingdomData>("KingdomData");
		if (kingdomData != null)
		{
			// If the current city's phantom lies in the target kingdom, go to the phantom's own
			// point; otherwise go to a fixed point there. E.g. phantom at Z 3 and KingdomId 5
			// gives (256, 512, 5).
			Point to = ((CoreBase.Game.User.CurrentCity.CityPhantom == null || kingdomData.KingdomId != CoreBase.Game.User.CurrentCity.CityPhantom.Point.Z) ? new Point(256, 512, kingdomData.KingdomId) : CoreBase.Game.User.CurrentCity.CityPhantom.Point);
			CoreBase.Game.KingdomManager.NavigateToLocation(to);
		}
	}
}
