using Braredex.Vikings.Server.API.Dictionary;
using Data;
using UnityEngine;

/// <summary>
/// The throne of the kingdom of kingdoms: its info, the clan's troops guarding it (for the
/// holder's clan) and the ruler's titles; "showDignityTab" opens on the titles.
/// </summary>
public class WorldThronePanel : CaptionPanel
{
	private TabControl _tabs;

	protected override void CreateControls()
	{
		base.CreateControls();
		DontCleanPanel = true;
		Caption = (string)Language.Locations.Name[(int)LocationType.Throne];
		if (Data.WorldLocation == null)
		{
			var point = DataHelper.ThroneKingdomPoint;
			Data.WorldLocation = DataHelper.GetLocationData(point) ?? new WorldLocationData(point, null, Time.time);
		}
		_tabs = new TabControl(null);
		AddChild(_tabs);
		TabButton button;
		if (Data.WorldLocation.Data != null)
		{
			button = _tabs.AddTab(IoCSetup.Resolve<ThroneInfoTabContent>(), TabButtonIcons.Info);
			button.Text = Language.PlaceOfPower_Title_Dialog.Tab_Info;
		}
		if (DataHelper.IsAllianceMember(Data.WorldLocation))
		{
			button = _tabs.AddTab(IoCSetup.Resolve<ThroneEmbassyContent>(), TabButtonIcons.Army);
			button.Text = Language.PlaceOfPower_Title_Dialog.Tab_Troops;
		}
		button = _tabs.AddTab(IoCSetup.Resolve<ThroneDignityContent>(), TabButtonIcons.Dignities);
		button.Text = Language.PlaceOfPower_Title_Dialog.Tab_Title;
		_tabs.SetSelectedIndex(Data.Get<bool>("showDignityTab") ? _tabs.TabsCount - 1 : 0, false);
	}
}
