/// <summary>
/// The clan store: the store itself, and the item catalogue, as tabs.
/// </summary>
public class AllianceMarketMainMenuPanel : CaptionPanel
{
	protected override void CreateControls()
	{
		DontCleanPanel = true;
		base.CreateControls();
		Caption = Language.ClanStore_Dialog.ClanStore;
		var tabs = new TabControl(null);
		AddChild(tabs);
		var button = tabs.AddTab(IoCSetup.Resolve<AllianceMarketContent>(), TabButtonIcons.Treasure);
		button.Text = Language.ClanStore_Dialog.Store;
		button = tabs.AddTab(IoCSetup.Resolve<AllianceCatalogContent>(), TabButtonIcons.Resources);
		button.Text = Language.ClanStore_Dialog.ItemCatalogue;
		tabs.SetSelectedIndex(Data != null ? Data.Get<int>("tabIndex") : 0, false);
	}
}
