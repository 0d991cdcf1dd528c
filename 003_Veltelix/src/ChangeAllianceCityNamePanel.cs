using Braredex.Vikings.Server.API.Dictionary;
using Data;
using EZData;

/// <summary>
/// Renaming the alliance city, with the rename item or for gold; subclasses supply the spacing
/// inside the background.
/// </summary>
public class ChangeAllianceCityNamePanel : CompactDialog
{
	private readonly Property<string> _privateNameProperty = new Property<string>();
	private readonly Property<string> _privateCountProperty = new Property<string>();
	private readonly Property<int> _privatePriceProperty = new Property<int>();
	private readonly Property<bool> _privateHasItemProperty = new Property<bool>();

	public ChangeAllianceCityNamePanel() : base("EmptyDialogWithShading")
	{
	}

	public Property<string> NameProperty { get { return _privateNameProperty; } }
	public string Name { get { return NameProperty.GetValue(); } set { NameProperty.SetValue(value); } }

	public Property<string> CountProperty { get { return _privateCountProperty; } }
	public string Count { get { return CountProperty.GetValue(); } set { CountProperty.SetValue(value); } }

	public Property<int> PriceProperty { get { return _privatePriceProperty; } }
	public int Price { get { return PriceProperty.GetValue(); } set { PriceProperty.SetValue(value); } }

	public Property<bool> HasItemProperty { get { return _privateHasItemProperty; } }
	public bool HasItem { get { return HasItemProperty.GetValue(); } set { HasItemProperty.SetValue(value); } }

	protected override void CreateControls()
	{
		base.CreateControls();
		var caption = new DialogCaptionControl(Language.ClanCity.ChangeCityName_Caption);
		caption.CloseClicked += PanelManager.Back;
		AddCompactControl(AddChild(caption));
		DynamicControl bg = AddChild(new ModalBackground());
		AddCompactControl(bg.AddChild(BackgroundTopSpacing()));
		AddCompactControl(bg.AddChild(new DynamicControl("AllianceCity/ChangeAllianceCityNameBlock")));
		AddCompactControl(bg.AddChild(BackgroundBottomSpacing()));

		Name = CoreBase.Game.User.AllianceCity.CityNameOrDefault;
		DictionaryInfo.Item item = DataHelper.GetItemInfo(ItemType.AllianceCityRename, false);
		ItemData data = DataHelper.GetUserItem(ItemType.AllianceCityRename);
		long count = data != null ? data.Count : 0;
		HasItem = count > 0;
		Count = Language.Items_Store_Dialog.PlayerHas2 + " x" + Helper.FormatNumberWithSeparator(count);
		Price = item != null ? item.RealMoney : 0;
	}

	protected virtual DynamicControl BackgroundTopSpacing()
	{
		return new VBorderSpacingControl(15);
	}

	protected virtual DynamicControl BackgroundBottomSpacing()
	{
		return new VBorderSpacingControl(15);
	}

	public void ApplyClick()
	{
		string name = Name == null ? string.Empty : Name.Trim();
		if (name.Length == 0 || name == CoreBase.Game.User.AllianceCity.CityNameOrDefault)
		{
			PanelManager.OpenWarningDialog(Language.ClanCity.EnterNewCityName);
			return;
		}
		if (!HasItem && CoreBase.Game.User.Money < Price)
		{
			PanelManager.OpenNotEnoughtMoneyDialog(null, null, Price);
			return;
		}
		PanelManager.Back();
		CoreBase.Server.AllianceCity.RenameAllianceCity(name, !HasItem);
	}
}
