
/// <summary>
/// Chat input variant whose preferred height is a base height from the helper (107 without one),
/// plus how far the background has grown past the input base height (62 without one), plus the
/// keyboard. The helper is resolved before base creation because base creation already reads
/// PreferableSize.
/// </summary>
public class MailInputFieldControl : InputFieldControl
{
	private IMailInputFieldControlHelper _helper;

	public override Point PreferableSize
	{
		get
		{
			int num = ((_helper != null) ? _helper.BackgroundBaseHeight() : 107);
			int num2 = ((_helper != null) ? _helper.InputFieldBaseHeight() : 62);
			int value = num + (_background.height - num2) + (int)(KeyboardWrapper.Instance.KeyboardHeight / PanelManager.Instance.Scale);
			return new Point(0, value, 0);
		}
	}

	public MailInputFieldControl()
		: base("ChatPanel/InputChat")
	{
	}

	protected override void CreateControls()
	{
		_helper = IoCSetup.Resolve<IMailInputFieldControlHelper>();
		base.CreateControls();
	}
}
