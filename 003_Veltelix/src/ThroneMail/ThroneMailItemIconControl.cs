/*
 * An item tile with an icon, a caption and a frame style, exposed as EZData properties for the
 * prefab. The constructor only stores the icon loader. CreateControls later passes
 * ItemIconProperty to that loader, and the loader fills in the texture.
 */
using EZData;

namespace ThroneMail
{
	public class ThroneMailItemIconControl : DynamicControl
	{

		public ThroneMailItemIconControl(ParameterHandler<Property<UnityEngine.Texture2D>> iconLoader, string itemText, FrameState textFrame)
			: base("ThroneMail/ThroneMailItemIconControl")
		{
			_iconLoader = iconLoader;
			Text = itemText;
			// Stored as an int: Stone is 0 and Paper is 1.
			TextFrameState = (int)textFrame;
		}

		protected override void CreateControls()
		{
			base.CreateControls();
			// With a null loader the icon stays empty.
			if (_iconLoader != null)
			{
				_iconLoader(ItemIconProperty);
			}
		}

		public Property<UnityEngine.Texture2D> ItemIconProperty
		{
			get { return _privateItemIconProperty; }
		}

		public UnityEngine.Texture2D ItemIcon
		{
			get { return ItemIconProperty.GetValue(); }
			set { ItemIconProperty.SetValue(value); }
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

		public Property<int> TextFrameStateProperty
		{
			get { return _privateTextFrameStateProperty; }
		}

		public int TextFrameState
		{
			get { return TextFrameStateProperty.GetValue(); }
			set { TextFrameStateProperty.SetValue(value); }
		}

		/// <summary>
		/// The two frame looks the prefab can show behind the caption; they are passed in as
		/// TextFrameState.
		/// </summary>
		public enum FrameState
		{
			Stone,
			Paper
		}

		/// <summary>
		/// Called once per CreateControls run.
		/// </summary>
		private ParameterHandler<Property<UnityEngine.Texture2D>> _iconLoader;
		private readonly Property<UnityEngine.Texture2D> _privateItemIconProperty = new Property<UnityEngine.Texture2D>();
		private readonly Property<string> _privateTextProperty = new Property<string>();
		private readonly Property<int> _privateTextFrameStateProperty = new Property<int>();
	}
}
