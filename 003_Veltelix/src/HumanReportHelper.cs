/*
 * Wraps a HumanDataProvider and turns its quality, experience, level and spell power into display
 * strings and bar ratios for binding. XP texts mark the maximum level with a highlighted "Maximum"
 * label, and pending experience is shown as a green "(+n)" suffix.
 */
using EZData;

/**
 * Provides helpers for working with human data.
 */
public class HumanReportHelper : Context
{
	protected readonly HumanDataProvider Human;

	public HumanReportHelper(HumanDataProvider human)
	{
		Human = human;
	}

	public virtual string QualityColor { get { return DataHelper.GetCounselorQualityColor(Human.Quality); } }
	/// <summary>
	/// Uses the quality enum's numeric value as an index into the localized quality names.
	/// </summary>
	public virtual string Quality { get { return Language.Advisor.AdvisorQuality[(int)Human.Quality]; } }
	public virtual int QualityId { get { return (int)Human.Quality; } }

	public virtual bool Exists { get { return Human.HumanData != null; } }

	public virtual string Xp { get { return Helper.FormatNumberWithSeparator(Human.Xp); } }
	public virtual string XpOrMaximum { get { return Human.IsMaxLevel ? "[FFBD30]" + Language.Common.Maximum + "[-]" : Helper.FormatNumberWithSeparator(Human.Xp); } }
	public virtual string ReceiveXp { get { return Helper.FormatNumberWithSeparator(Human.ReceiveXp); } }
	public virtual string MaxXp { get { return Helper.FormatNumberWithSeparator(Human.MaxXp); } }

	public virtual string XpWithReciveXp
	{
		get
		{
			// At maximum level this shows "Maximum". Otherwise, with Xp 1200 and ReceiveXp 300, it
			// shows the formatted 1200 in gold followed by " (+300)" in green. With no received XP
			// the suffix is dropped.
			return Human.IsMaxLevel
					   ? "[FFBD30]" + Language.Common.Maximum + "[-]"
					   : Human.ReceiveXp > 0 ? string.Format("[FFBD30]{0}[-][81c422] (+{1})[-]", Helper.FormatNumberWithSeparator(Human.Xp), Helper.FormatNumberWithSeparator(Human.ReceiveXp)) : string.Format("[FFBD30]{0}[-]", Helper.FormatNumberWithSeparator(Human.Xp));

		}
	}

	/// <summary>
	/// The bar is full at maximum level. Otherwise it is Xp divided by MaxXp.
	/// </summary>
	public virtual float XpScrollValue { get { return Human.IsMaxLevel ? 1 : Human.Xp / Human.MaxXp; } }

	public virtual float XpWithReciveXpScrollValue
	{
		get
		{
			// Same as XpScrollValue, but counts the pending ReceiveXp as already earned.
			return Human.IsMaxLevel ? 1 : (Human.Xp + Human.ReceiveXp) / Human.MaxXp;
		}
	}
	/// <summary>
	/// LevelLeft and LevelRight label the ends of the bar with the current and next level, for
	/// example 4 and 5. At maximum level both are empty, and only LevelCenter shows Level + 1.
	/// </summary>
	public virtual string LevelLeft { get { return Human.IsMaxLevel ? string.Empty : Language.ReportsMoreDetailed_Dialogs.Level + (Human.Level); } }
	public virtual string LevelRight { get { return Human.IsMaxLevel ? string.Empty : Language.ReportsMoreDetailed_Dialogs.Level + (Human.Level + 1); } }
	public virtual string LevelCenter { get { return Human.IsMaxLevel ? Language.ReportsMoreDetailed_Dialogs.Level + (Human.Level + 1) : string.Empty; } }

	public virtual string SpellPower { get { return Helper.FormatNumberWithSeparator(Human.SpellPower); } }
	public virtual string SpellPowerMax { get { return Helper.FormatNumberWithSeparator(Human.SpellPowerMax); } }
	public virtual string SpellPowerCapacity { get { return Helper.FormatNumberWithSeparator(Human.SpellPowerCapacity); } }
	public virtual string SpellPowerRestoreTime { get { return Helper.SecondsToString(Human.SpellPowerRestoreTime, " "); } }
}
