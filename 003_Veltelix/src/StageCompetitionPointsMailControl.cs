using EZData;

/// <summary>
/// The stage of a kingdom competition a system mail reports: which stage of how many.
/// </summary>
public class StageCompetitionPointsMailControl : SystemCommonBlock
{
	private readonly Property<string> _privateStageProperty = new Property<string>();

	public StageCompetitionPointsMailControl() : base("StageCompetitionPointsBlock")
	{
	}

	public Property<string> StageProperty { get { return _privateStageProperty; } }

	public string Stage
	{
		get { return StageProperty.GetValue(); }
		set { StageProperty.SetValue(value); }
	}

	protected override void CreateControls()
	{
		base.CreateControls();
		var stage = System.StageCompetitionMessage;
		if (stage != null)
			Stage = stage.CurrentStageId + "/" + stage.TotalStageCount;
	}
}
