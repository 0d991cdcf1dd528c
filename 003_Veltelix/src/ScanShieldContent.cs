using EZData;

/// <summary>
/// Bribing the guard of the panel's location to learn when its peace treaty ends; paid with gold.
/// </summary>
public class ScanShieldContent : DynamicControl
{
	private readonly Property<string> _privateTextProperty = new Property<string>();
	private readonly Property<string> _privateButtonTextProperty = new Property<string>();

	public ScanShieldContent() : base("World/ScanShieldContent")
	{
		Text = Language.ScannerSchild.YouCanFindOutWhenPeaceTreatyTownExpires;
		ButtonText = Language.ScannerSchild.GuardPayoff_Btn;
	}

	public Property<string> TextProperty { get { return _privateTextProperty; } }
	public string Text { get { return TextProperty.GetValue(); } set { TextProperty.SetValue(value); } }

	public Property<string> ButtonTextProperty { get { return _privateButtonTextProperty; } }
	public string ButtonText { get { return ButtonTextProperty.GetValue(); } set { ButtonTextProperty.SetValue(value); } }

	public void ScanClick()
	{
		SoundManager.Instance.PlaySoundByName("click_base");
		Point point = Data.WorldLocationPoint;
		PanelManager.Back();
		Server.BasePlugin.Waiting += WaitScanHandler;
		CoreBase.Server.Kingdom.ScanShield(point.Z, point.X, point.Y, true);
	}

	/// <summary>
	/// The guard's price is the server's: a scan refused for want of gold opens the not-enough-money dialog.
	/// </summary>
	private void WaitScanHandler(string command, CommandWaitingType type, int error)
	{
		if (type == CommandWaitingType.Start)
			return;
		Server.BasePlugin.Waiting -= WaitScanHandler;
		if (type == CommandWaitingType.Error && error == (int)Braredex.Vikings.Server.API.UserError.MoneyNotEnough)
			PanelManager.OpenNotEnoughtMoneyDialog();
	}
}
