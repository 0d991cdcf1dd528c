using Braredex.Vikings.Server.API.Dictionary;
using EZData;

/// <summary>
/// The body of the jewel dialog: the stone's icon and bonus, and by state the way on: combining in
/// the workshop, putting it in an armor slot or taking it out (Data.ArmorData, "heroArmor", "stoneSlot").
/// The game's version gives each state's height.
/// </summary>
public class JewelryInformationContent : DynamicControl
{
	private readonly Property<string> _privateBonusTextProperty = new Property<string>();
	private readonly Property<bool> _privateExtractVisibleProperty = new Property<bool>();
	private readonly Property<bool> _privateCombineVisibleProperty = new Property<bool>();

	public JewelryInformationContent()
		: base("BuildingsPanel/Jewelry/JewelryInformationContent")
	{
	}

	public JewelryInformationDialog.JewelryInformationState State { get; private set; }

	public int BaseHeight { get { return GetBaseHeight(State); } }

	public Property<string> BonusTextProperty { get { return _privateBonusTextProperty; } }
	public string BonusText { get { return BonusTextProperty.GetValue(); } set { BonusTextProperty.SetValue(value); } }

	public Property<bool> ExtractVisibleProperty { get { return _privateExtractVisibleProperty; } }
	public bool ExtractVisible { get { return ExtractVisibleProperty.GetValue(); } set { ExtractVisibleProperty.SetValue(value); } }

	public Property<bool> CombineVisibleProperty { get { return _privateCombineVisibleProperty; } }
	public bool CombineVisible { get { return CombineVisibleProperty.GetValue(); } set { CombineVisibleProperty.SetValue(value); } }

	protected override void CreateControls()
	{
		base.CreateControls();
		State = Data.Get<JewelryInformationDialog.JewelryInformationState>("state");
		var stone = Data.Get<DictionaryInfo.Stone>("stone");
		var classType = Data.Get<MaterialClassType>("class");
		if (stone != null)
		{
			AddChild(new JewelryInformationIcon(stone, classType, Data.Contain("count"), Data.Get<int>("count")));
			BonusText = Language.Jewellery_Dialog.StoneInfoBonusStone;
		}
		if (State == JewelryInformationDialog.JewelryInformationState.Insert)
			AddChild(IoCSetup.Resolve<JewleryInsertButtons>());
		ExtractVisible = State == JewelryInformationDialog.JewelryInformationState.Extract;
		CombineVisible = State == JewelryInformationDialog.JewelryInformationState.Combination;
	}

	protected virtual int GetBaseHeight(JewelryInformationDialog.JewelryInformationState state)
	{
		return 520;
	}

	/// <summary>
	/// Takes the stone out of its armor slot for free.
	/// </summary>
	public void ExtractClick()
	{
		Data.ArmorData armor = Data.ArmorData;
		if (armor == null || Server.BasePlugin.IsWaitCommand)
			return;
		PanelManager.Back();
		CoreBase.Server.Craft.RemoveJewel(CoreBase.Game.User.CurrentCityId, Data.Get<bool>("heroArmor"), armor.Key,
			Data.Get<int>("slotId"), Data.Get<int>("stoneSlot"), 0, false);
	}

	/// <summary>
	/// Goes to the workshop's combination of the stone.
	/// </summary>
	public void CombineClick()
	{
		var stone = Data.Get<DictionaryInfo.Stone>("stone");
		PanelManager.Back();
		if (stone != null)
			PanelManager.OpenStoneCraft(StoneProvider.GetProviderByStone(stone));
	}
}
