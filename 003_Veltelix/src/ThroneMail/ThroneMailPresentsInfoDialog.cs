/*
 * Shows the gift chests in a compact dialog: a caption, then a stone-framed icon captioned with
 * the chest count, an explanatory text and a close button. The count comes from Data "count". The
 * icon loader sets the texture from a fixed bundle path.
 */
using EZData;
using static Language;

namespace ThroneMail
{
	public class ThroneMailPresentsInfoDialog : CompactDialog
	{
		public ThroneMailPresentsInfoDialog() : base(null)
		{	
		}

		protected override void CreateControls()
		{
			base.CreateControls();
			AddCompactControl(AddChild<DialogCaptionControl>(new DialogCaptionControl(EmperorKingdom.GiftsGovernorJotunheim_Caption)));
			var bg = AddChild<ModalBackground>();
			var icon = bg.AddChild<ThroneMailItemBackground>();
			// The caption is "x" followed by the count formatted with thousands separators.
			icon.AddChild<ThroneMailItemIconControl>(
				new ThroneMailItemIconControl(PresentsIconLoadHandler, "x"+Helper.FormatNumberWithSeparator(Data.Get<int>("count")), ThroneMailItemIconControl.FrameState.Stone));

			icon.AddChild<ThroneMailItemTextControl>(new ThroneMailItemTextControl(EmperorKingdom.GiftsGovernorJotunheim_Caption_Text));
			
			AddCompactControl(icon);
			AddCompactControl(bg.AddChild<ThroneMailCloseButtonControl>());
		}

		private void PresentsIconLoadHandler(Property<UnityEngine.Texture2D> icon)
		{
			SetImage(icon, "resources/emperor/awards/emperor_chests.unity3d");
		}
	}
}
