using Data;

/// <summary>
/// Another clan's info tab: its summary and description in a scroll, and the buttons to join it
/// or write to its leader below.
/// </summary>
public class EnemyAllianceTabControl : DynamicControl
{
	protected Scroll _scroll;

	public EnemyAllianceTabControl(AllianceData allianceData) : base("EmptyControlWithBackground")
	{
		AllianceData = allianceData;
	}

	public AllianceData AllianceData { get; private set; }

	protected override void CreateControls()
	{
		base.CreateControls();
		IsFlexibleHeight = IsFlexibleWidth = true;
		AddChild(new VBorderSpacingControl(14));
		_scroll = AddChild(new Scroll());
		_scroll.AddChild(new SpacingControl(0, 16));
		AddDescriptionBlock();
		AddChild(IoCSetup.Resolve<EnemyAllianceBottomControl>(AllianceData));
	}

	/// <summary>
	/// The blocks about the clan inside the scroll.
	/// </summary>
	protected virtual void AddDescriptionBlock()
	{
		_scroll.AddChild(IoCSetup.Resolve<EnemyAllianceInfoBlockControl>(AllianceData));
	}
}
