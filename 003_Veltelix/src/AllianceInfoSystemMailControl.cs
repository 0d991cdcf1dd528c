using EZData;

/// <summary>
/// The clan a system mail is about: its tag and name.
/// </summary>
public class AllianceInfoSystemMailControl : SystemCommonBlock
{
	private readonly Property<string> _privateAllianceNameProperty = new Property<string>();

	public AllianceInfoSystemMailControl() : base("AllianceInfoBlock")
	{
	}

	public Property<string> AllianceNameProperty { get { return _privateAllianceNameProperty; } }

	public string AllianceName
	{
		get { return AllianceNameProperty.GetValue(); }
		set { AllianceNameProperty.SetValue(value); }
	}

	protected override void CreateControls()
	{
		base.CreateControls();
		if (Alliance != null)
			AllianceName = "[" + Alliance.Tag + "] " + Alliance.Name;
	}
}
