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

	public void Toggle()
	{
		Visible = !Visible;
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
