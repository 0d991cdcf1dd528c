/*
 * A control that holds a single text, set by the constructor, as an EZData property.
 */
using EZData;

namespace ThroneMail
{
	public class ThroneMailItemTextControl : DynamicControl
	{
		public ThroneMailItemTextControl(string text) : base("ThroneMail/ThroneMailItemTextControl")
		{
			Text = text;
		}

		public Property<string> TextProperty
		{
			get { return _privateTextProperty; }
		}

		public string Text
		{
			get { return TextProperty.GetValue(); }
			set { TextProperty.SetValue(value); }
		}

		private readonly Property<string> _privateTextProperty = new Property<string>();
	}
}
