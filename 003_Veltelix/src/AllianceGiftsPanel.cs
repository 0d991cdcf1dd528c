using Data;

/// <summary>
/// The gifts the clan received, one line per gift with the item and its count.
/// </summary>
public class AllianceGiftsPanel : CaptionPanel
{
	protected override void CreateControls()
	{
		base.CreateControls();
		Caption = Language.Chat_Dialog.SendGift;
		IsFlexibleWidth = IsFlexibleHeight = true;
		BackgroundControl bg = AddChild(new BackgroundControl());
		Scroll scroll = bg.AddChild(new Scroll());
		if (CoreBase.Game.User.AllianceGifts.Count == 0)
		{
			scroll.AddChild(new NoBlock(Language.ClanStore_Dialog.NoItemsAvailableAtTheMoment));
		}
		foreach (AllianceGiftData gift in CoreBase.Game.User.AllianceGifts.Values)
		{
			DictionaryInfo.Item item;
			string name = CoreBase.Game.Dictionary.Items.TryGetValue(gift.ItemId, out item) ? item.Name : gift.ItemId.ToString();
			scroll.AddChild(new SimpleTextBlock(name + " x" + gift.Count, 5));
		}
	}
}
