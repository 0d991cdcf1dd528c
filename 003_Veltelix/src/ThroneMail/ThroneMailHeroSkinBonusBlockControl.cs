/*
 * Lists the stat bonuses of one hero skin. The skin id comes from Data "heroSkinId", and its
 * bonuses are looked up in the game dictionary.
 */
using Data;
using DictionaryInfo;

namespace ThroneMail
{
	public class ThroneMailHeroSkinBonusBlockControl : DynamicControl
	{
		public ThroneMailHeroSkinBonusBlockControl() : base("ThroneMail/ThroneMailBonusBlockControl")
		{
		}

		protected override void CreateControls()
		{
			base.CreateControls();

			AddChild<ThroneMailBonusBlockHeader>(new ThroneMailBonusBlockHeader());

			HeroSkinBonuses bonuses;
			// If the dictionary has no entry for the id, only the header and the bottom spacing
			// are added.
			if (CoreBase.Game.Dictionary.HeroSkinBonuses.TryGetValue(Data.Get<int>("heroSkinId"), out bonuses))
			{
				foreach (var skinBonuse in bonuses.Bonuses)
				{
					var effect = skinBonuse.Effect;
					// Bonuses with no effect, or whose effect has no value info to format with,
					// produce no row.
					if (effect == null)
					{
						continue;
					}

					var valueInfo = DataHelper.GetValueInfoForEffectBonus(effect);
					if (valueInfo == null)
					{
						continue;
					}

					// Each row shows the effect's localized name and the bonus value formatted by
					// that value info.
					AddChild<ThroneMailBonusItem>(new ThroneMailBonusItem(
						LanguageHelper.GetEffectBonusName(effect),
						valueInfo.ToString(skinBonuse.Value))
					);
				}
			}

			AddBottomSpacing();
		}

		/// <summary>
		/// Subclasses can override this to change the 20-unit gap.
		/// </summary>
		protected virtual void AddBottomSpacing()
		{
			AddChild<VBorderSpacingControl>(new VBorderSpacingControl(20));
		}
	}
}
