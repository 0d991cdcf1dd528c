using Braredex.Vikings.Server.API.Dictionary;
using Data;
using UnityEngine;

/// <summary>
/// A kingdom's place of power: its capture status, the clan's troops guarding it (for the
/// holder's clan) and the titles its king gives; "showDignityTab" opens on the titles. Opened
/// without a location, it shows the place of power of "kingdomId" (the player's kingdom for -1).
/// </summary>
public class WorldWonderPanel : CaptionPanel
{
	private TabControl _tabs;

	protected override void CreateControls()
	{
		base.CreateControls();
		DontCleanPanel = true;
		Caption = (string)Language.Locations.Name[(int)LocationType.Wonder];
		if (Data.WorldLocation == null)
		{
			int kingdomId = Data.Get<int>("kingdomId");
			if (kingdomId < 0)
			{
				kingdomId = CoreBase.Game.User.CurrentCity.KingdomId;
			}
			// The place of power stands in the middle of each kingdom, where the throne stands in its own.
			var point = new Point(DataHelper.ThroneKingdomPoint.X, DataHelper.ThroneKingdomPoint.Y, kingdomId);
			Data.WorldLocation = DataHelper.GetLocationData(point) ?? new WorldLocationData(point, null, Time.time);
		}
		_tabs = new TabControl(null);
		AddChild(_tabs);
		TabButton button;
		if (Data.WorldLocation.Data != null)
		{
			button = _tabs.AddTab(IoCSetup.Resolve<WonderCaptureStatusControl>(), TabButtonIcons.Info);
			button.Text = Language.PlaceOfPower_Title_Dialog.Tab_Info;
		}
		if (DataHelper.IsAllianceMember(Data.WorldLocation))
		{
			button = _tabs.AddTab(IoCSetup.Resolve<EmbassyContent>(_tabs, true), TabButtonIcons.Army);
			button.Text = Language.PlaceOfPower_Title_Dialog.Tab_Troops;
		}
		button = _tabs.AddTab(IoCSetup.Resolve<DignityListContent>(true), TabButtonIcons.Dignities);
		button.Text = Language.PlaceOfPower_Title_Dialog.Tab_Title;
		_tabs.SetSelectedIndex(Data.Get<bool>("showDignityTab") ? _tabs.TabsCount - 1 : 0, false);
	}
}
