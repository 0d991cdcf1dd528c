/// <summary>
/// Warning banner for armor details. When red, it sets marker 1 and shows a single colored message.
/// Otherwise it sets marker 2 and shows a two-line colored message. Each color comes from a virtual
/// NGUI color tag and is closed by "[-]". CreateControls passes only "isRed" and a false yellow
/// flag, and UpdateData never reads that flag. The preferred size is computed after feeding in the
/// measured height of the Title widget.
/// </summary>
public class HeroSetArmorWarningBlock : DynamicControl
{
	private readonly EZData.Property<int> _privateMarkerTypeProperty;

	private readonly EZData.Property<string> _privateTitleProperty;

	public override Point PreferableSize
	{
		get
		{
			// Measured each time the size is requested, so the layout follows the current text.
			// The height is truncated to an int, so 37.6 becomes 37.
			UnityEngine.Bounds bounds = NGUIMath.CalculateRelativeWidgetBounds(Find("Title"));
			int messageHeight = (int)bounds.size.y;
			_preferableSizeController.SetParameter("messageHeight", messageHeight);
			return base.PreferableSize;
		}
	}

	public EZData.Property<int> MarkerTypeProperty
	{
		get
		{
			return _privateMarkerTypeProperty;
		}
	}

	public int MarkerType
	{
		get
		{
			return MarkerTypeProperty.GetValue();
		}
		set
		{
			MarkerTypeProperty.SetValue(value);
		}
	}

	public EZData.Property<string> TitleProperty
	{
		get
		{
			return _privateTitleProperty;
		}
	}

	public string Title
	{
		get
		{
			return TitleProperty.GetValue();
		}
		set
		{
			TitleProperty.SetValue(value);
		}
	}

	public HeroSetArmorWarningBlock()
		: base("hero/HeroSets/HeroSetArmorWarningBlock")
	{
		EZData.Property<int> property = new EZData.Property<int>();
		EZData.Property<string> property2 = new EZData.Property<string>();
		_privateMarkerTypeProperty = property;
		_privateTitleProperty = property2;
	}

	public void UpdateData(bool isYellow, bool isRed)
	{
		if (isRed)
		{
			MarkerType = 1;
			Title = GetWarningTextColor() + Language.SetHero.SaveEquipmentInSetNotFoundInInventory + "[-]";
		}
		else
		{
			MarkerType = 2;
			// "[-]\n" closes the first color and starts the second line in its own color.
			Title = GetUpTextColor() + Language.SetHero.EquipmentDifferentFromSaveSetHero + "[-]\n" + GetBottomTextColor() + Language.SetHero.EquipmentDifferentFromSaveSetHero_Text + "[-]";
		}
	}

	protected override void CreateControls()
	{
		base.CreateControls();
		bool isRed = Data.Get<bool>("isRed");
		UpdateData(isYellow: false, isRed);
	}

	protected virtual string GetBottomTextColor()
	{
		return "[ffe49c]";
	}

	protected virtual string GetUpTextColor()
	{
		return "[ff8543]";
	}

	protected virtual string GetWarningTextColor()
	{
		return "[e60f0a]";
	}
}
