using Braredex.Vikings.Server.API.Dictionary;
using Data;
using EZData;

/// <summary>
/// Renames the current city with the city rename item (or buys the item on the way): the new name
/// typed in (Name), what the player holds of the item and its price.
/// </summary>
public class ChangeTownNamePanel : CompactDialog
{
	private readonly Property<string> _privateNameProperty = new Property<string>();
	private readonly Property<string> _privateCountProperty = new Property<string>();
	private readonly Property<int> _privatePriceProperty = new Property<int>();
	private readonly Property<bool> _privateHasItemProperty = new Property<bool>();

	public ChangeTownNamePanel()
		: base("EmptyDialogWithShading")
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
		var caption = new DialogCaptionControl(Language.Stronghold_Dialog.Connected_Win_Name_ChangeName);
		caption.CloseClicked += PanelManager.Back;
		AddCompactControl(AddChild(caption));
		DynamicControl bg = AddChild(new ModalBackground());
		AddCompactControl(bg.AddChild(new VBorderSpacingControl(15)));
		AddCompactControl(bg.AddChild(new DynamicControl("ChangeTownName/ChangeTownNameBlock")));
		AddCompactControl(bg.AddChild(new VBorderSpacingControl(15)));

		Name = CoreBase.Game.User.CurrentCity.Name;
		DictionaryInfo.Item item = DataHelper.GetItemInfo(ItemType.CityRename, false);
		ItemData data = DataHelper.GetUserItem(ItemType.CityRename);
		long count = data != null ? data.Count : 0;
		HasItem = count > 0;
		Count = Language.Items_Store_Dialog.PlayerHas2 + " x" + Helper.FormatNumberWithSeparator(count);
		Price = item != null ? item.RealMoney : 0;
	}

	public void ApplyClick()
	{
		string name = Name == null ? string.Empty : Name.Trim();
		if (name.Length == 0 || name == CoreBase.Game.User.CurrentCity.Name)
		{
			PanelManager.OpenWarningDialog(Language.Stronghold_Dialog.MaxLengthOfCityName20symbols);
			return;
		}
		if (!HasItem && CoreBase.Game.User.Money < Price)
		{
			PanelManager.OpenNotEnoughtMoneyDialog(null, null, Price);
			return;
		}
		PanelManager.Back();
		CoreBase.Server.City.RenameCity(CoreBase.Game.User.CurrentCityId, name, !HasItem);
	}
}
