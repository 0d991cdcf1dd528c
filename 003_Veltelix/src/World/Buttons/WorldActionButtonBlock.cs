/*
 * Base for world action buttons. The prefab is chosen by colour, and the button holds a bound
 * label and enabled flag that subclasses set through the constructor. Each subclass decides what
 * OnClick does.
 */
using EZData;
using JetBrains.Annotations;

namespace World.Buttons
{
	public abstract class WorldActionButtonBlock : DynamicControl
	{
		public enum ButtonType
		{
			Red = 0,
			Grey = 1
		}

		private readonly EZData.Property<string> _privateTextProperty = new EZData.Property<string>();

		private readonly EZData.Property<bool> _privateEnabledProperty = new EZData.Property<bool>();

		public EZData.Property<string> TextProperty
		{
			get
			{
				return _privateTextProperty;
			}
		}

		public string Text
		{
			get
			{
				return TextProperty.GetValue();
			}
			set
			{
				TextProperty.SetValue(value);
			}
		}

		public EZData.Property<bool> EnabledProperty
		{
			get
			{
				return _privateEnabledProperty;
			}
		}

		public bool Enabled
		{
			get
			{
				return EnabledProperty.GetValue();
			}
			set
			{
				EnabledProperty.SetValue(value);
			}
		}

		protected WorldActionButtonBlock(ButtonType buttonType, string text, bool enabled = true)
			: base(string.Format("World/Buttons/{0}WorldActionButtonBlock", buttonType))
		{
			Text = text;
			Enabled = enabled;
		}

		public abstract void OnClick();
	}
}
