/*
 * One bonus row that holds a bonus name and its already formatted value. Both are EZData
 * properties, which the constructor fills at creation, so the "ThroneMail/ThroneMailBonusItem"
 * prefab can read them.
 */
using EZData;

namespace ThroneMail
{
	public class ThroneMailBonusItem : DynamicControl
	{
		public ThroneMailBonusItem(string bonusText, string value) : base("ThroneMail/ThroneMailBonusItem")
		{
			BonusText = bonusText;
			CurrentBonusValue = value;
		}

		/// <summary>
		/// Backing property for the bonus name; BonusText reads and writes through it.
		/// </summary>
		public Property<string> BonusTextProperty
		{
			get { return _privateBonusTextProperty; }
		}

		public string BonusText
		{
			get { return BonusTextProperty.GetValue(); }
			set { BonusTextProperty.SetValue(value); }
		}

		public Property<string> CurrentBonusValueProperty
		{
			get { return _privateCurrentBonusValueProperty; }
		}

		public string CurrentBonusValue
		{
			get { return CurrentBonusValueProperty.GetValue(); }
			set { CurrentBonusValueProperty.SetValue(value); }
		}

		private readonly Property<string> _privateBonusTextProperty = new Property<string>();
		private readonly Property<string> _privateCurrentBonusValueProperty = new Property<string>();
	}
}
