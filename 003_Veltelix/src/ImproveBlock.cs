/*
 * Abstract base for improve blocks that holds bindable values for the prefab. These cover the
 * improve text, five resource prices, time, side texts and button labels, plus a donate price and
 * icon, whether improving is allowed, the button object and a competition bonus hint. Subclasses
 * fill these values and override the three click handlers, which do nothing here. GetPriceValue
 * turns a resource cost into display text and marks it red when the city cannot pay it. Content
 * added to the block goes under its "Table" child.
 */
using EZData;
using Braredex.Vikings.Server.API.Dictionary;
using UnityEngine;

public abstract class ImproveBlock : BaseBlock
{
	/// <summary>
	/// Each value lives in a readonly Property field, exposed both as the Property itself for
	/// binding and through a plain get/set wrapper that reads and writes its value.
	/// </summary>
	private readonly Property<string> _privateImproveTextProperty = new Property<string>();
	private readonly Property<string> _privateFoodPriceProperty = new Property<string>();
	private readonly Property<string> _privateWoodPriceProperty = new Property<string>();
	private readonly Property<string> _privateMetalPriceProperty = new Property<string>();
	private readonly Property<string> _privateStonePriceProperty = new Property<string>();
	private readonly Property<string> _privateSilverPriceProperty = new Property<string>();
	private readonly Property<string> _privateLeftTextProperty = new Property<string>();
	private readonly Property<string> _privateImproveTimeProperty = new Property<string>();
	private readonly Property<string> _privateImproveButtonTextProperty = new Property<string>();
	private readonly Property<string> _privateRightTextProperty = new Property<string>();
	private readonly Property<Texture2D> _privateDonateIconImageProperty = new Property<Texture2D>();
	private readonly Property<string> _privateDonatePriceProperty = new Property<string>();
	private readonly Property<string> _privateDonateImproveButtonTextProperty = new Property<string>();
	private readonly Property<bool> _privateCanImproveProperty = new Property<bool>();
	private readonly Property<GameObject> _privateImproveButtonGameObjectProperty = new Property<GameObject>();
	/// <summary>
	/// The only property given an initial value, a HintTargetContext built with false. It has no
	/// setter wrapper, so callers change that context rather than replace it.
	/// </summary>
	private readonly Property<HintTargetContext> _privateCompetitionBonusTimeProperty = new Property<HintTargetContext>(new HintTargetContext(false));

	protected ImproveBlock(string prefabPath = "Blocks/Improve") : base(prefabPath)
	{
	}

	public Property<string> ImproveTextProperty
	{
		get { return _privateImproveTextProperty; }
	}

	public string ImproveText
	{
		get { return ImproveTextProperty.GetValue(); }
		set { ImproveTextProperty.SetValue(value); }
	}

	public Property<string> FoodPriceProperty
	{
		get { return _privateFoodPriceProperty; }
	}

	public string FoodPrice
	{
		get { return FoodPriceProperty.GetValue(); }
		set { FoodPriceProperty.SetValue(value); }
	}

	public Property<string> WoodPriceProperty
	{
		get { return _privateWoodPriceProperty; }
	}

	public string WoodPrice
	{
		get { return WoodPriceProperty.GetValue(); }
		set { WoodPriceProperty.SetValue(value); }
	}

	public Property<string> MetalPriceProperty
	{
		get { return _privateMetalPriceProperty; }
	}

	public string MetalPrice
	{
		get { return MetalPriceProperty.GetValue(); }
		set { MetalPriceProperty.SetValue(value); }
	}

	public Property<string> StonePriceProperty
	{
		get { return _privateStonePriceProperty; }
	}

	public string StonePrice
	{
		get { return StonePriceProperty.GetValue(); }
		set { StonePriceProperty.SetValue(value); }
	}

	public Property<string> SilverPriceProperty
	{
		get { return _privateSilverPriceProperty; }
	}

	public string SilverPrice
	{
		get { return SilverPriceProperty.GetValue(); }
		set { SilverPriceProperty.SetValue(value); }
	}

	public Property<string> LeftTextProperty
	{
		get { return _privateLeftTextProperty; }
	}

	public string LeftText
	{
		get { return LeftTextProperty.GetValue(); }
		set { LeftTextProperty.SetValue(value); }
	}

	public Property<string> ImproveTimeProperty
	{
		get { return _privateImproveTimeProperty; }
	}

	public string ImproveTime
	{
		get { return ImproveTimeProperty.GetValue(); }
		set { ImproveTimeProperty.SetValue(value); }
	}

	public Property<string> ImproveButtonTextProperty
	{
		get { return _privateImproveButtonTextProperty; }
	}

	public string ImproveButtonText
	{
		get { return ImproveButtonTextProperty.GetValue(); }
		set { ImproveButtonTextProperty.SetValue(value); }
	}

	public Property<string> RightTextProperty
	{
		get { return _privateRightTextProperty; }
	}

	public string RightText
	{
		get { return RightTextProperty.GetValue(); }
		set { RightTextProperty.SetValue(value); }
	}

	public Property<Texture2D> DonateIconImageProperty
	{
		get { return _privateDonateIconImageProperty; }
	}

	public Texture2D DonateIconImage
	{
		get { return DonateIconImageProperty.GetValue(); }
		set { DonateIconImageProperty.SetValue(value); }
	}

	public Property<string> DonatePriceProperty
	{
		get { return _privateDonatePriceProperty; }
	}

	public string DonatePrice
	{
		get { return DonatePriceProperty.GetValue(); }
		set { DonatePriceProperty.SetValue(value); }
	}

	public Property<string> DonateImproveButtonTextProperty
	{
		get { return _privateDonateImproveButtonTextProperty; }
	}

	public string DonateImproveButtonText
	{
		get { return DonateImproveButtonTextProperty.GetValue(); }
		set { DonateImproveButtonTextProperty.SetValue(value); }
	}

	public Property<bool> CanImproveProperty
	{
		get { return _privateCanImproveProperty; }
	}

	public bool CanImprove
	{
		get { return CanImproveProperty.GetValue(); }
		set { CanImproveProperty.SetValue(value); }
	}

	public Property<GameObject> ImproveButtonGameObjectProperty
	{
		get { return _privateImproveButtonGameObjectProperty; }
	}

	public GameObject ImproveButtonGameObject
	{
		get { return ImproveButtonGameObjectProperty.GetValue(); }
		set { ImproveButtonGameObjectProperty.SetValue(value); }
	}

	public Property<HintTargetContext> CompetitionBonusTimeProperty
	{
		get { return _privateCompetitionBonusTimeProperty; }
	}

	public HintTargetContext CompetitionBonusTime
	{
		get { return CompetitionBonusTimeProperty.GetValue(); }
	}

	/// <summary>
	/// The three handlers are empty virtual methods. A subclass that does not override one leaves
	/// that click without effect.
	/// </summary>
	public virtual void ImproveClick()
	{
	}

	public virtual void PriceHolderClick()
	{
	}

	public virtual void DonateImproveClick()
	{
	}

	public override Transform ContentTransform
	{
		// Child content is placed under the object found by Find("Table") instead of the block's
		// root transform.
		get { return Find("Table"); }
	}

	/// <summary>
	/// Formats one resource cost for display against the given city's stock; a null city falls back
	/// to the user's current city.
	/// </summary>
	protected string GetPriceValue(ResourceType type, long count, CityData city = null)
	{
		if (city == null)
		{
			city = CoreBase.Game.User.CurrentCity;
		}

		if (count < 0)
		{
			// Negative costs are clamped to 0 before both formatting and the affordability check.
			count = 0;
		}

		// The clamped count and the value 10000 are both passed to Helper.ConvertIntNumberToString
		// to build the displayed text.
		string value = Helper.ConvertIntNumberToString(count, 10000);
		// Compares the cost with the city's stock of that resource. A wood cost of 1200 with 900
		// in stock comes back wrapped in the red [FF0000]...[-] tag, while any cost up to 900
		// stays plain.
		if (count > DataHelper.GetResourceCount(type, city.Id))
		{
			value = string.Format("[FF0000]{0}[-]", value);
		}

		return value;
	}
}
