/// <summary>
/// Exposes the captions and opened-item counters for several treasure-chest dialogs as read-only
/// properties. Each property reads a fixed key from Language.listId every time it is accessed, so
/// nothing is cached and the text follows the table's current contents. Most chest types come as a
/// Caption/Opened pair with separate keys; the Snowman set adds ReceivedItems, and a few properties
/// stand alone. A problem with any key shows only when its property is read.
/// </summary>
public class XNewYearInvader_Dialog
{
	public string ChestsMonstersCaption => Language.listId["id17120"];

	public string ChestsMonstersCaption_OpenedChests => Language.listId["id17121"];

	public string HolidayCaskets_Caprion => Language.listId["id17331"];

	public string HolidayCaskets_YouOpenedItems => Language.listId["id17332"];

	public string HurryAmountLostGiftsInKingdomLimited => Language.listId["id17333"];

	public string TreasureChestFeatheredSkeggi_Caption => Language.listId["id17877"];

	public string TreasureChestFeatheredSkeggi_OpenedTreasures => Language.listId["id17876"];

	public string TreasureChestSnowman_Caption => Language.listId["id15442"];

	public string TreasureChestSnowman_OpenedTreasures => Language.listId["id15443"];

	public string TreasureChestSnowman_ReceivedItems => Language.listId["id15444"];

	public string TreasuresLeprechaun_Caption => Language.listId["id15671"];

	public string TreasuresLeprechaun_OpenedTreasures => Language.listId["id15672"];

	public string TreasuresMadFlandre_Caption => Language.listId["id16239"];

	public string TreasuresMadFlandre_OpenedTreasures => Language.listId["id16240"];

	public string TreasuresPumpking_Caption => Language.listId["id17645"];

	public string TreasuresPumpking_OpenedTreasures => Language.listId["id17650"];

	public string TreasuresThroneBirthday_Caption => Language.listId["id17288"];

	public string TreasuresThroneBirthday_OpenedTreasures => Language.listId["id17289"];

	public string YouCanReceiveSpecialReward => Language.listId["id15446"];
}
