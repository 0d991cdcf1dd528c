/*
 * Builds the text of what a march carries, one "key amount" line per resource with the amount
 * number-formatted, and hides the block when the march has none.
 */
using System.Text;
using Data;
using EZData;

/// <summary>
/// The resources a march carries, one line per resource.
/// </summary>
public class MarchDetailResources : DynamicControl
{
	private readonly MarchBaseData _march;
	private readonly Property<string> _privateResourcesProperty = new Property<string>();

	public MarchDetailResources(MarchBaseData march) : base("BuildingsPanel/CommandCenter/MarchDetailResources")
	{
		_march = march;
	}

	public Property<string> ResourcesProperty { get { return _privateResourcesProperty; } }
	public string Resources { get { return ResourcesProperty.GetValue(); } set { ResourcesProperty.SetValue(value); } }

	protected override void CreateControls()
	{
		base.CreateControls();
		UpdateResources();
	}

	public void UpdateResources()
	{
		// Only a MarchData carries resources, so any other kind of march, or one without
		// resources, yields empty text and a hidden block.
		var march = _march as MarchData;
		var text = new StringBuilder();
		if (march != null && march.Resources != null)
		{
			foreach (var resource in march.Resources.Resources)
			{
				text.Append(resource.Key).Append(' ').Append(Helper.FormatNumberWithSeparator(resource.Value)).Append('\n');
			}
		}
		// Drops only the last line break, so no blank line ends the text.
		Resources = text.ToString().TrimEnd('\n');
		Visible = text.Length > 0;
	}
}
