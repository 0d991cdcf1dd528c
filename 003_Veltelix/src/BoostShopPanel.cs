/*
 * Reads the boost type from Data "BoostType" and uses its name as the caption. It then collects
 * the dictionary items of that type and adds one buyable control per item between the helper's
 * borders, or a message when none match.
 */
using Braredex.Vikings.Server.API.Dictionary;

/// <summary>
/// The shop of the items that start a boost of one type (Data "BoostType"), those the player holds
/// first.
/// </summary>
public class BoostShopPanel : CaptionPanel
{
	protected IBoostShopPanelContentHelper _helper;
	protected Scroll _scroll;

	protected override void CreateControls()
	{
		base.CreateControls();
		BoostType type = Data.Get<BoostType>("BoostType");
		// The enum's integer value indexes the BoostsName table.
		Caption = (string)Language.Boosts.BoostsName[(int)type];
		_helper = IoCSetup.Resolve<IBoostShopPanelContentHelper>();

		var background = AddChild(new BackgroundControl());
		_helper.AddTopBorder(background);
		_scroll = background.AddChild(new Scroll());
		var items = new System.Collections.Generic.List<DictionaryInfo.Item>();
		foreach (DictionaryInfo.Item item in CoreBase.Game.Dictionary.Items.Values)
		{
			if (item.BoostType == type)
				items.Add(item);
		}
		// Comparing b's ownership with a's puts owned items (true) before unowned ones. List.Sort
		// is not stable, so the order inside each group is not kept.
		items.Sort((a, b) => (DataHelper.GetUserItem(b.Id) != null).CompareTo(DataHelper.GetUserItem(a.Id) != null));
		foreach (DictionaryInfo.Item item in items)
		{
			BuyableItem control = _helper.CreateBuyableItem(item);
			control.SetItem(item);
			_scroll.AddChild(control);
		}
		if (items.Count == 0)
			_scroll.AddChild(new MessageBlock(Language.Items_Store_Dialog.YouDontHaveItemsOfThisCategory));
		_helper.AddBottomBorder(background);
	}
}
