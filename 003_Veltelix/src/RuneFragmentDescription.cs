/*
 * Control for the rune shop's fragment description block. It binds a single text value, which is
 * set when the control is constructed.
 */
using EZData;


public class RuneFragmentDescription : DynamicControl
{
	private readonly Property<string> _privateTextProperty = new Property<string>();

	public RuneFragmentDescription(string text) 
		:base("BuildingsPanel/RuneShop/RuneInfo/FragmentDescriptionBlock")
	{
		Text = text;
	}

    public Property<string> TextProperty
    {
      get
      {
        return this._privateTextProperty;
      }
    }
    public string Text
    {
      get { return TextProperty.GetValue(); }
      set { TextProperty.SetValue(value); }
    }

}
