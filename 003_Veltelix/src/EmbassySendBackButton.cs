/*
 * Button whose label is set to the localized send-back text at construction. Click forwards to
 * Clicked only when something is subscribed.
 */
using EZData;


/// <summary>
/// Кнопка "Отправить обратно" в Посольстве
/// </summary>
public class EmbassySendBackButton : DynamicControl
{
	readonly Property<string> _privateButtonTextProperty = new Property<string>();

	public EmbassySendBackButton():base("BuildingsPanel/Embassy/ButtonSendBack")
	{
		ButtonText = Language.Common.SendBack;
	}

	public Property<string> ButtonTextProperty
	{
		get { return _privateButtonTextProperty; }
	}

	public string ButtonText
	{
		get { return ButtonTextProperty.GetValue(); }
		set { ButtonTextProperty.SetValue(value); }
	}

	public event EmptyHandler Clicked;

	public void Click()
	{
		if(Clicked != null)
		{
			Clicked();
		}
	}
}
