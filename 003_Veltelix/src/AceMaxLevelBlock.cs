/// <summary>
/// Shown once the ace (Data "ace") has reached its last level.
/// </summary>
public class AceMaxLevelBlock : BaseBlock
{
	private readonly EZData.Property<string> _privateTextProperty = new EZData.Property<string>();

	public AceMaxLevelBlock(string prefab)
		: base(prefab)
	{
	}

	public EZData.Property<string> TextProperty { get { return _privateTextProperty; } }
	public string Text { get { return TextProperty.GetValue(); } set { TextProperty.SetValue(value); } }

	protected override void CreateControls()
	{
		base.CreateControls();
		// The text never changes; only the block's visibility follows the level.
		Text = Language.PantheonAes.AesHasReachedMaximumLevel;
		AcesUpdate();
	}

	protected override void AcesUpdate()
	{
		base.AcesUpdate();
		var ace = Data.Get<DictionaryInfo.Ace>("ace");
		// With 5 levels the block shows at level 5 and hides below it, the point where
		// AceImproveBlock stops showing (level < Count).
		Visible = DataHelper.GetAceLevel(ace.Id, Data.CityId) >= ace.Levels.Count;
	}
}
