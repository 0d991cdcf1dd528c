/*
 * Exposes one bindable boolean through an EZData Property so bindings can observe it; Click does
 * nothing.
 */
using EZData;

public class BottomButtonItem : Context
{
	readonly Property<bool> _privateMyPropertyProperty = new Property<bool>();
	public Property<bool> MyPropertyProperty
	{
		get
		{
			return _privateMyPropertyProperty;
		}
	}


	public bool MyProperty
	{
		get
		{
			return MyPropertyProperty.GetValue();
		}
		set
		{
			MyPropertyProperty.SetValue(value);
		}
	}

	public void Click ()
	{
		
	}
	
}
