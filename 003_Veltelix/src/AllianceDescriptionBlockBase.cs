using Data;
using EZData;

/// <summary>
/// An alliance's description text. UpdateView shows it when the alliance has one and tells
/// ViewUpdated, so the toggle button beside it can follow.
/// </summary>
public class AllianceDescriptionBlockBase : DynamicControl
{
	private readonly Property<string> _privateTextProperty = new Property<string>();

	public event EmptyHandler ViewUpdated;

	public AllianceDescriptionBlockBase(string prefabName = null) : base(prefabName)
	{
	}

	protected virtual AllianceData Alliance
	{
		get { return null; }
	}

	public Property<string> TextProperty
	{
		get { return _privateTextProperty; }
	}

	public string Text
	{
		get { return TextProperty.GetValue(); }
		set { TextProperty.SetValue(value); }
	}

	public void UpdateView()
	{
		AllianceData alliance = Alliance;
		Text = alliance != null ? alliance.Description : null;
		Visible = !string.IsNullOrEmpty(Text);
		if (ViewUpdated != null)
		{
			ViewUpdated();
		}
	}

	protected override void CreateControls()
	{
		base.CreateControls();
		UpdateView();
	}
}
