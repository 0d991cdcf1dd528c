/*
 * Shows a section heading in the clan market whose caption depends on the ItemGroup passed in.
 */
using static Language;
using Braredex.Vikings.Server.API.Dictionary;

internal class AllianceMarketSeparatorBlock : DynamicControl
{
	private readonly EZData.Property<string> _privateCaptionProperty = new EZData.Property<string>(null, null);

	private ItemGroup _itemGroup;

	public AllianceMarketSeparatorBlock(ItemGroup itemGroup) : base("AlliancePanel/AllianceMarket/AllianceMarketSeparator")
	{
		this._itemGroup = itemGroup;
	}

	public EZData.Property<string> CaptionProperty
	{
		get
		{
			return this._privateCaptionProperty;
		}
	}

	public string Caption
	{
		get
		{
			return this.CaptionProperty.GetValue();
		}
		set
		{
			this.CaptionProperty.SetValue(value);
		}
	}

	protected override void CreateControls()
	{
		base.CreateControls();
		switch (this._itemGroup)
		{
		// BuilderBoost is captioned with the military tab text.
		case ItemGroup.BuilderBoost:
			this.Caption = Items_Store_Dialog.Tab_Military;
			break;
		case ItemGroup.Bonus:
			this.Caption = Items_Store_Dialog.Tab_Bonus;
			break;
		case ItemGroup.Boost:
			this.Caption = Items_Store_Dialog.Tab_Boost;
			break;
		case ItemGroup.Resource:
			this.Caption = Items_Store_Dialog.Tab_Resource;
			break;
		// Any group not listed here leaves Caption unassigned.
		case ItemGroup.Treasure:
			this.Caption = Items_Store_Dialog.Tab_Treasure;
			break;
		}
	}
}
