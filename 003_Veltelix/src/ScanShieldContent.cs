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
		CoreBase.Server.Kingdom.ScanShield(point.Z, point.X, point.Y, true);
	}
}
