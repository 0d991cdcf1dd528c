/*
 * Assembles the emperor bonuses dialog. A caption sits outside the modal background. Inside it
 * come the emperor info, the bonuses caption text, an uncolored effect list and the button row.
 * Each is registered with AddCompactControl in top-to-bottom order.
 */
namespace DignityInfoDialogs {
	public class EmperorDignityInfoDialog : CompactDialog {
		public EmperorDignityInfoDialog() : base(null) {
		}

		protected override void CreateControls() {
			base.CreateControls();
			AddCompactControl(base.AddChild<DialogCaptionControl>(new DialogCaptionControl(Language.EmperorKingdom.BonusesRulerJotunheimCaption, null, 570)));
			ModalBackground modalBackground = base.AddChild<ModalBackground>();
			AddCompactControl(modalBackground.AddChild<EmperorDignityInfoControl>());
			AddCompactControl(modalBackground.AddChild(new DignityEffectText1()));
			AddCompactControl(modalBackground.AddChild(new DignityEffectList(false)));
			AddCompactControl(modalBackground.AddChild<EmperorDignityButtonsControl>());
		}
	}
}
