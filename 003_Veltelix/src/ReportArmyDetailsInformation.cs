using Data;

/// <summary>
/// The details of a march in the command center: the level of the hero it carries, folded until
/// its switch opens them.
/// </summary>
public class ReportArmyDetailsInformation : DynamicControl
{
	private readonly MarchBaseData _march;

	public ReportArmyDetailsInformation(MarchBaseData march) : base("EmptyControl")
	{
		_march = march;
		_visible = false;
	}

	public bool HasBonuses
	{
		get { return _march.HasHero && _march.Hero != null; }
	}

	/// <summary>
	/// True while the details are open.
	/// </summary>
	public bool Forward { get; private set; }

	public void Toggle()
	{
		Forward = !Forward;
		Visible = Forward;
	}

	protected override void CreateControls()
	{
		base.CreateControls();
		if (HasBonuses)
		{
			AddChild(new MessageBlock(string.Format(Language.GettingLevel_Dialog.LevelN, _march.Hero.Level)));
		}
	}
}
