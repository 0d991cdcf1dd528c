/*
 * Caption control whose UserText is picked once, at control creation. The local emperor sees the
 * bonuses caption; any other player sees the caption about the ruler taking bonuses. Nothing here
 * re-runs the choice if the emperor changes later.
 */
using EZData;
using Braredex.Vikings.Server.API;

namespace DignityInfoDialogs
{
	public class DignityEffectText1 : DynamicControl
	{
		private readonly Property<string> _privateUserTextProperty = new Property<string>();

		public Property<string> UserTextProperty => _privateUserTextProperty;

		public string UserText
		{
			get
			{
				return UserTextProperty.GetValue();
			}
			set
			{
				UserTextProperty.SetValue(value);
			}
		}

		public DignityEffectText1()
			: base("Competitions/ThroneBattle/KingdomDignityInfo/DignityEffectText1")
		{
		}

		protected override void CreateControls()
		{
			base.CreateControls();
			if (DataHelper.IsMeEmperor)
			{
				UserText = Language.EmperorKingdom.BonusesRulerJotunheimCaption_Bonuses;
			}
			else
			{
				UserText = Language.EmperorKingdom.BonusesRulerJotunheimCaption_RulerTakeBonuses;
			}
		}
	}
}
