/*
 * Renders one promo tile chosen by PromoItemType. The enum value is also published as an int
 * through the bound Type property, so the enum order (0, 1, 2) is what the prefab sees.
 * CreateControls picks the tile's name and image from the type.
 */
using static Language;
using UnityEngine;

public class AllianceMarketPromoItem : DynamicControl
{
	public enum PromoItemType
	{
		Assault,
		AllianceCity,
		AllianceHelp
	}

	private readonly EZData.Property<int> _privateTypeProperty = new EZData.Property<int>(null, null);

	private readonly EZData.Property<Texture2D> _privateImageProperty = new EZData.Property<Texture2D>(null, null);

	private readonly EZData.Property<string> _privateNameProperty = new EZData.Property<string>(null, null);

	private readonly AllianceMarketPromoItem.PromoItemType _type;

	public AllianceMarketPromoItem(AllianceMarketPromoItem.PromoItemType type) : base("AlliancePanel/AllianceMarketPromo/AllianceMarketPromoItem")
	{
		this._type = type;
	}

	public EZData.Property<int> TypeProperty
	{
		get
		{
			return this._privateTypeProperty;
		}
	}

	public int Type
	{
		get
		{
			return this.TypeProperty.GetValue();
		}
		set
		{
			this.TypeProperty.SetValue(value);
		}
	}

	public EZData.Property<Texture2D> ImageProperty
	{
		get
		{
			return this._privateImageProperty;
		}
	}

	public Texture2D Image
	{
		get
		{
			return this.ImageProperty.GetValue();
		}
		set
		{
			this.ImageProperty.SetValue(value);
		}
	}

	public EZData.Property<string> NameProperty
	{
		get
		{
			return this._privateNameProperty;
		}
	}

	public string Name
	{
		get
		{
			return this.NameProperty.GetValue();
		}
		set
		{
			this.NameProperty.SetValue(value);
		}
	}

	protected override void CreateControls()
	{
		base.CreateControls();
		// The bound value follows the enum's order, so reordering the enum changes what the prefab
		// receives.
		this.Type = (int)this._type;
		switch (this._type)
		{
		case AllianceMarketPromoItem.PromoItemType.Assault:
			// Only the AllianceCity tile gets an image; Assault and AllianceHelp set it to null.
			this.Image = null;
			this.Name = IphoneX_Interface.ClanBenefits_1;
			break;
		case AllianceMarketPromoItem.PromoItemType.AllianceCity:
			this.Image = Ngui.gui.Common.AllianceCityButtonImage;
			this.Name = IphoneX_Interface.ClanBenefits_2;
			break;
		case AllianceMarketPromoItem.PromoItemType.AllianceHelp:
			this.Image = null;
			this.Name = IphoneX_Interface.ClanBenefits_3;
			break;
		}
	}
}
