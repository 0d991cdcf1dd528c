using EZData;

/// <summary>
/// A captioned list of the rewards or levies of a system mail; the mail adds the items to it.
/// </summary>
public class BonusListCaptionSystemMailControl : SystemCommonBlock
{
	private readonly Property<string> _privateCaptionProperty = new Property<string>();

	public BonusListCaptionSystemMailControl() : base("BonusListCaptionBlock")
	{
	}

	public Property<string> CaptionProperty { get { return _privateCaptionProperty; } }

	public string Caption
	{
		get { return CaptionProperty.GetValue(); }
		set { CaptionProperty.SetValue(value); }
	}
}
