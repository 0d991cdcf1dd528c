/*
 * Shows a hero skin as a paper-framed icon above its bonus list, with a close button, inside a
 * compact information dialog. The skin id is taken from Data "heroSkinId" when the icon control
 * asks for its texture.
 */
using Data;
using EZData;
using static Language;

namespace ThroneMail
{
	public class ThroneMailHeroSkinInfoDialog : CompactDialog
	{
		public ThroneMailHeroSkinInfoDialog() : base(null)
		{
		}

		protected override void CreateControls()
		{
			base.CreateControls();
			AddCompactControl(AddChild<DialogCaptionControl>(new DialogCaptionControl(Common.Information)));
			var bg = AddChild<ModalBackground>();
			var icon = bg.AddChild<ThroneMailItemBackground>();
			icon.AddChild<ThroneMailItemIconControl>(
				new ThroneMailItemIconControl(HeroSkinIconLoadHandler, EmperorKingdom.UniqueImageHero, ThroneMailItemIconControl.FrameState.Paper));
			AddCompactControl(icon);
			// The overridable spacer returned by CreateBonusBlockSpacing separates the icon from
			// the bonus block.
			AddCompactControl(bg.AddChild<DynamicControl>(CreateBonusBlockSpacing()));
			AddCompactControl(bg.AddChild<ThroneMailHeroSkinBonusBlockControl>());
			AddCompactControl(bg.AddChild<ThroneMailCloseButtonControl>());
		}

		private void HeroSkinIconLoadHandler(Property<UnityEngine.Texture2D> icon)
		{
			var heroSkin = DataHelper.GetHeroSkin(Data.Get<int>("heroSkinId"));
			// For an unknown skin id the icon texture is left unset.
			if (heroSkin != null)
			{
				SetImage(icon, heroSkin.Icon);
			}
		}

		protected virtual DynamicControl CreateBonusBlockSpacing()
		{
			return new VBorderSpacingControl(5);
		}
	}
}
