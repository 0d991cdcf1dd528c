/// <summary>
/// The progress part of the hospital tabs: the running healing block. ChangeVisibility asks the
/// tab to work out again whether the progress cover shows; SetVisibility applies its answer.
/// </summary>
public class HospitalProgressContent : DynamicControl
{
	protected HospitalUnderProgressBlock _underProgressBlock;

	private readonly EZData.Property<bool> _privateIsOverProperty = new EZData.Property<bool>();

	public HospitalProgressContent()
		: base("EmptyControl")
	{
	}

	public event EmptyHandler ChangeVisibility;

	public EZData.Property<bool> IsOverProperty { get { return _privateIsOverProperty; } }
	public bool IsOver { get { return IsOverProperty.GetValue(); } set { IsOverProperty.SetValue(value); } }

	protected override void CreateControls()
	{
		base.CreateControls();
		_underProgressBlock = IoCSetup.Resolve<HospitalUnderProgressBlock>();
		AddChild(_underProgressBlock);
	}

	public virtual void SetVisibility(bool value)
	{
		IsOver = value;
	}

	protected void UpdateVisibility()
	{
		if (ChangeVisibility != null)
			ChangeVisibility();
	}
}
