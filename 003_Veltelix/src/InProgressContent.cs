/*
 * Reads the in-process data stored under "inProcess", shows its two descriptions, and adds one
 * progress block per queue entry that is timer data. The hire button reads the same data, leaves
 * the panel, then hires the second worker.
 */
using EZData;

/// <summary>
/// What runs in a busy queue (Data "inProcess"): its description, a progress block per entry,
/// and the offer to hire a second worker.
/// </summary>
public class InProgressContent : DynamicControl
{
	private readonly Property<string> _privateDescriptionProperty = new Property<string>();
	private readonly Property<string> _privateHireDescriptionProperty = new Property<string>();

	public InProgressContent()
		: base("Blocks/InProgress/InProgressContent")
	{
	}

	public Property<string> DescriptionProperty { get { return _privateDescriptionProperty; } }
	public string Description { get { return DescriptionProperty.GetValue(); } set { DescriptionProperty.SetValue(value); } }

	public Property<string> HireDescriptionProperty { get { return _privateHireDescriptionProperty; } }
	public string HireDescription { get { return HireDescriptionProperty.GetValue(); } set { HireDescriptionProperty.SetValue(value); } }

	protected override void CreateControls()
	{
		base.CreateControls();
		IInProcessData data = Data.Get<IInProcessData>("inProcess");
		// Without data the texts stay unset and no blocks are added.
		if (data == null)
			return;
		Description = data.Description;
		HireDescription = data.HireDescription;
		foreach (object entry in data.Queue)
		{
			// Entries that are not timer data are skipped.
			var timer = entry as Data.TimerData;
			if (timer != null)
				AddChild(new InProcessBlock(timer));
		}
	}

	public void HireClick()
	{
		IInProcessData data = Data.Get<IInProcessData>("inProcess");
		// The data is taken before Back, and HireSecond runs only after the panel has been left.
		PanelManager.Back();
		if (data != null)
			data.HireSecond();
	}
}
