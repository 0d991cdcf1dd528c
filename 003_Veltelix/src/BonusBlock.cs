/// <summary>
/// A captioned block of bonus rows (building bonuses, ace bonuses); subclasses fill the rows.
/// </summary>
public class BonusBlock : BaseBlock
{
	private readonly EZData.Property<string> _privateCaptionProperty = new EZData.Property<string>();

	public BonusBlock(string prefabName = "Blocks/Bonus")
		: base(prefabName)
	{
	}

	public EZData.Property<string> CaptionProperty { get { return _privateCaptionProperty; } }
	public string Caption { get { return CaptionProperty.GetValue(); } set { CaptionProperty.SetValue(value); } }
}
