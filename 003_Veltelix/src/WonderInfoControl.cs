using EZData;

/// <summary>
/// What a place of power is, and the button to its panel (titles, troops).
/// </summary>
public class WonderInfoControl : DynamicControl
{
	private readonly Property<string> _privateTextProperty = new Property<string>();

	public WonderInfoControl() : base("World/Wonder/WonderInfoControl")
	{
		Text = Language.PlaceOfPower_Title_Dialog.PlaceOfPowerMostImportantLocationInCenterOfEachKingdomLeaderOfAClanThatOwnsAPlaceOfPowerItIsKonung;
	}

	public Property<string> TextProperty { get { return _privateTextProperty; } }
	public string Text { get { return TextProperty.GetValue(); } set { TextProperty.SetValue(value); } }

	public void InfoClick()
	{
		SoundManager.Instance.PlaySoundByName("click_base");
		PanelManager.ShowWorldWonderPanel(Data.WorldLocation);
	}
}
