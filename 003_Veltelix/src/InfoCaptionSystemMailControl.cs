using EZData;

/// <summary>
/// A system mail that carries its own title and text (common and event mails).
/// </summary>
public class InfoCaptionSystemMailControl : InfoSystemMailControl
{
	private readonly Property<string> _privateCaptionProperty = new Property<string>();

	public InfoCaptionSystemMailControl(string prefabName = null) : base(string.IsNullOrEmpty(prefabName) ? "InfoCaptionBlock" : prefabName)
	{
	}

	public Property<string> CaptionProperty { get { return _privateCaptionProperty; } }

	public string Caption
	{
		get { return CaptionProperty.GetValue(); }
		set { CaptionProperty.SetValue(value); }
	}

	protected override void CreateControls()
	{
		base.CreateControls();
		Caption = System.Title;
		Info = System.Message;
	}

	/// <summary>
	/// Its message is its plain text, with no comment in it.
	/// </summary>
	protected override string GetComment()
	{
		return null;
	}
}
