/// <summary>
/// Takes a jewel out of its armor slot for gold (Data.ArmorData, "heroArmor", "stoneSlot").
/// </summary>
public class BuyJewerlyExtractionItemPanel : TextButtonsDialog
{
	protected override void CreateControls()
	{
		base.CreateControls();
		AddCaption(Language.Jewellery_Dialog.RemoveGem);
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
		if (armor == null || Server.BasePlugin.IsWaitCommand)
			return;
		PanelManager.Back();
		CoreBase.Server.Craft.RemoveJewel(CoreBase.Game.User.CurrentCityId, Data.Get<bool>("heroArmor"), armor.Key,
			Data.Get<int>("slotId"), Data.Get<int>("stoneSlot"), 0, true);
	}
}
