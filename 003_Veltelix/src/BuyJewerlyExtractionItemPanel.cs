/// <summary>
/// Takes a jewel or rune out of its armor slot for gold (Data.ArmorData, "stoneSlot", "stoneProvider").
/// </summary>
public class BuyJewerlyExtractionItemPanel : TextButtonsDialog
{
	protected override void CreateControls()
	{
		base.CreateControls();
		AddCaption(Language.Jewellery_Dialog.RemoveGem);
		// The gem's name line is added only when the panel data holds a "stone"; without one the
		// dialog shows just the caption, the warning and the buttons.
		var stone = Data.Get<DictionaryInfo.Stone>("stone");
		if (stone != null)
			AddText(stone.Name);
		AddText(Language.Jewellery_Dialog.CrushGem);
		AddButton(Language.Jewellery_Dialog.BtnRemove, RemoveClick, "Common/GreenBigButton");
		AddButton(Language.Common.Cancel, PanelManager.Back);
		AddBottom();
	}

	public void RemoveClick()
	{
		Data.ArmorData armor = Data.ArmorData;
		// No armor in the panel data, or a command the server plugin is still waiting on, leaves
		// the dialog open and sends nothing.
		if (armor == null || Server.BasePlugin.IsWaitCommand)
			return;
		PanelManager.Back();
		// The removal goes through the stone provider kept in the panel data under its key, for
		// the current city and the "stoneSlot" index.
		Data.Get<StoneProvider>(StoneProvider.STONE_PROVIDER_KEY).RemoveStone(CoreBase.Game.User.CurrentCityId, armor, Data.Get<int>("stoneSlot"), 0, true);
	}
}
