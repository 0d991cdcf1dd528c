using Braredex.Vikings.Server.API.Dictionary;
using Data;
using EZData;

/// <summary>
/// Renames with a rename item (or buys the item on the way): the new name typed in (Name), what
/// the player holds of the item and its price. Subclasses give the caption, the name block, the
/// name now and the server call; the game's subclasses supply the spacing inside the background.
/// </summary>
public abstract class RenamePanel : CompactDialog
{
	private readonly Property<string> _privateNameProperty = new Property<string>();
	private readonly Property<string> _privateCountProperty = new Property<string>();
	private readonly Property<int> _privatePriceProperty = new Property<int>();
	private readonly Property<bool> _privateHasItemProperty = new Property<bool>();
	private readonly ItemType _itemType;
	private readonly string _blockPrefab;

	protected RenamePanel(ItemType itemType, string blockPrefab)
		: base("EmptyDialogWithShading")
	{
		_itemType = itemType;
		_blockPrefab = blockPrefab;
	}

	public Property<string> NameProperty { get { return _privateNameProperty; } }
	public string Name { get { return NameProperty.GetValue(); } set { NameProperty.SetValue(value); } }

	public Property<string> CountProperty { get { return _privateCountProperty; } }
	public string Count { get { return CountProperty.GetValue(); } set { CountProperty.SetValue(value); } }

	public Property<int> PriceProperty { get { return _privatePriceProperty; } }
	public int Price { get { return PriceProperty.GetValue(); } set { PriceProperty.SetValue(value); } }

	public Property<bool> HasItemProperty { get { return _privateHasItemProperty; } }
	public bool HasItem { get { return HasItemProperty.GetValue(); } set { HasItemProperty.SetValue(value); } }

	protected abstract string CaptionText { get; }

	/// <summary>
	/// The name now: shown first, and refused as the new one.
	/// </summary>
	protected abstract string CurrentName { get; }

	/// <summary>
	/// The warning for an empty or unchanged name.
	/// </summary>
	protected abstract string NameWarning { get; }

	protected abstract void Rename(string name, bool forMoney);

	protected override void CreateControls()
	{
		base.CreateControls();
		var caption = new DialogCaptionControl(CaptionText);
		caption.CloseClicked += PanelManager.Back;
		AddCompactControl(AddChild(caption));
		DynamicControl bg = AddChild(new ModalBackground());
		AddCompactControl(bg.AddChild(BackgroundTopSpacing()));
		AddCompactControl(bg.AddChild(new DynamicControl(_blockPrefab)));
		AddCompactControl(bg.AddChild(BackgroundBottomSpacing()));

		Name = CurrentName;
		DictionaryInfo.Item item = DataHelper.GetItemInfo(_itemType, false);
		ItemData data = DataHelper.GetUserItem(_itemType);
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

	/// <summary>
	/// Renames with the item held, or buys it (money) when none is held.
	/// </summary>
	public void ApplyClick()
	{
		string name = Name == null ? string.Empty : Name.Trim();
		if (name.Length == 0 || name == CurrentName)
		{
			PanelManager.OpenWarningDialog(NameWarning);
			return;
		}
		if (!HasItem && CoreBase.Game.User.Money < Price)
		{
			PanelManager.OpenNotEnoughtMoneyDialog(null, null, Price);
			return;
		}
		PanelManager.Back();
		Rename(name, !HasItem);
	}
}
