/// <summary>
/// Market panel.
/// </summary>
public class MarketPanel : CaptionPanel
{
	#region Constructor.

	/// <summary>
	/// Initializes a new instance of the <see cref="MarketPanel"/> .
	/// </summary>
	public MarketPanel()
	{
	}

	#endregion

	#region Methods.

	protected override void CreateControls()
	{
		base.CreateControls();

		// The caption is a fixed string, not taken from Language like the other panels.
		this.Caption = "Рынок";
		this.AddChild(new BackgroundControl());
	}

	#endregion
}
