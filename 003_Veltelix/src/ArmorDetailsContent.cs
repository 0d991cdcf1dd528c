/// <summary>
/// An armor of the storehouse (Data.ArmorData): its description, jewels, characteristics and
/// bonuses, and the warning that its wearer is away (AddWarning, RemoveWarning).
/// </summary>
public class ArmorDetailsContent : DynamicControl
{
	/// <summary>
	/// Holds every content block; the warning is inserted at its top.
	/// </summary>
	protected Scroll _scroll;
	/// <summary>
	/// Non-null while the warning is shown; both warning methods check it, so repeated calls do
	/// nothing.
	/// </summary>
	protected MessageBlock _warning;

	public ArmorDetailsContent()
		: base("EmptyControlWithBackground")
	{
		_layoutType = LayoutType.Vertical;
	}

	protected override void CreateControls()
	{
		base.CreateControls();
		IsFlexibleHeight = IsFlexibleWidth = true;
		// This lookup uses the indexer, so the armor id must be present in the dictionary at this
		// point.
		DictionaryInfo.Armor armor = CoreBase.Game.Dictionary.Armors[Data.ArmorData.Id];

		AddChild(new VBorderSpacingControl(11));
		_scroll = AddChild(new Scroll());
		AddChild(new VBottomBorderSpacingControl(12));

		_scroll.AddChild(new StorehouseArmorDescriptionBlock(armor));
		_scroll.AddChild(new VBorderSpacingControl(5));
		_scroll.AddChild(new ArmorJewelBlock());
		_scroll.AddChild(new VBorderSpacingControl(5));
		_scroll.AddChild(new StorehouseArmorCharacteristicBlock(armor));
		_scroll.AddChild(IoCSetup.Resolve<ArmorBonusBlock>());
		UpdateControls();
	}

	public void AddWarning()
	{
		if (_warning != null)
			return;
		// Index 0 places the warning above the description.
		_warning = _scroll.AddChild(new MessageBlock(Language.Message.ImpossiblePutThingOnWhileHeroOnMarch), 0);
	}

	public void RemoveWarning()
	{
		if (_warning == null)
			return;
		_scroll.RemoveChild(_warning);
		// The warning is cleaned after removal and the field is cleared, so a later AddWarning
		// builds a new block.
		_warning.Clean();
		_warning = null;
	}
}
