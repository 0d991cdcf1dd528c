namespace DignityInfoDialogs {
	public class KingdomDignityInfoDialog : CompactDialog {
		public KingdomDignityInfoDialog() : base(null) {
		}

		protected override void CreateControls() {
			base.CreateControls();
			// The caption indexes Titles_Name with the id from panel data, so Data must already
			// hold "dignityId" when controls are created.
			AddCompactControl(base.AddChild<DialogCaptionControl>(new DialogCaptionControl(Language.EmperorKingdom.Titles_Name[base.Data.Get<int>("dignityId")].Value, null, 570)));
			// Inside the modal background the order is small spacing, dignity info, colored effect
			// list, second text, back button, then big spacing. The two virtual methods let a
			// subclass change the top (3) and bottom (15) padding.
			ModalBackground modalBackground = base.AddChild<ModalBackground>(new ModalBackground());
			AddSmallSpacing(modalBackground);
			AddCompactControl(modalBackground.AddChild<KingdomDignityInfoControl>());
			AddCompactControl(modalBackground.AddChild(new DignityEffectList(true)));
			AddCompactControl(modalBackground.AddChild<DignityEffectText2>());
			AddCompactControl(modalBackground.AddChild<KingdomDignityButtonsControl>());
			AddBigSpacing(modalBackground);
		}

		protected virtual void AddSmallSpacing(DynamicControl bg)
		{
			AddCompactControl(bg.AddChild(new VBorderSpacingControl(3)));
		}

		protected virtual void AddBigSpacing(DynamicControl bg)
		{
			AddCompactControl(bg.AddChild(new VBottomBorderSpacingControl(15)));
		}
	}
}
