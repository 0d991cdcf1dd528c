/*
 * Button row for the armor information view. Close plays the window-close sound and goes back to
 * the previous panel. The red button only raises OnSelectArmorEvent, leaving what happens to
 * whoever subscribes. OneButtonMode is fixed from the constructor argument.
 */
using EZData;
using Braredex.Vikings.Server.API.Dictionary;

public class ThroneEmperorArmorInformationButtons : DynamicControl
{
	private readonly Property<bool> _privateOneButtonModeProperty = new Property<bool>();

	public Property<bool> OneButtonModeProperty => _privateOneButtonModeProperty;

	public bool OneButtonMode
	{
		get
		{
			return OneButtonModeProperty.GetValue();
		}
		set
		{
			OneButtonModeProperty.SetValue(value);
		}
	}

	public event EmptyHandler OnSelectArmorEvent;

	public ThroneEmperorArmorInformationButtons(bool _oneButtonMode)
		: base("WorldThrone/Presents/ArmorInfo/ThroneEmperorArmorInformationButtons")
	{
		OneButtonMode = _oneButtonMode;
	}

	public void CloseClick()
	{
		SoundManager.Instance.PlaySoundByName("window_close", string.Empty, null);
		PanelManager.Back();
	}

	public void RedBtnClick()
	{
		// With no subscribers the event is null, so without this check the click would throw.
		if (this.OnSelectArmorEvent != null)
		{
			this.OnSelectArmorEvent();
		}
	}
}
