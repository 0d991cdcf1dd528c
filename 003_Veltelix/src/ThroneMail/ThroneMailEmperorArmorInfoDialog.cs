/*
 * Builds an information dialog about the emperor armor set. A caption sits above a modal
 * background holding a paper-framed item icon, an explanatory text and a close button. The icon
 * control calls ArmorIconLoadHandler during its own CreateControls, which loads the texture from a
 * fixed bundle path.
 */
using EZData;
using static Language;

namespace ThroneMail
{
	public class ThroneMailEmperorArmorInfoDialog : CompactDialog
	{
		public ThroneMailEmperorArmorInfoDialog() : base(null)
		{
		}

		protected override void CreateControls()
		{
			base.CreateControls();
			// Controls passed to AddCompactControl are the ones the compact dialog lays out.
			AddCompactControl(AddChild<DialogCaptionControl>(new DialogCaptionControl(EmperorKingdom.RulerSet_Caption)));
			var bg = AddChild<ModalBackground>();
			// Icon and text go into the item background, which places them under its "content"
			// child.
			var icon = bg.AddChild<ThroneMailItemBackground>();
			icon.AddChild<ThroneMailItemIconControl>(
				new ThroneMailItemIconControl(ArmorIconLoadHandler, EmperorKingdom.RulerSet_Caption, ThroneMailItemIconControl.FrameState.Paper));

			icon.AddChild<ThroneMailItemTextControl>(new ThroneMailItemTextControl(EmperorKingdom.RulerSet_Caption_Text));

			AddCompactControl(icon);
			AddCompactControl(bg.AddChild<ThroneMailCloseButtonControl>());
		}

		private void ArmorIconLoadHandler(Property<UnityEngine.Texture2D> icon)
		{
			SetImage(icon, "resources/emperor/awards/emperor_set.unity3d");
		}
	}
}
