using System.Collections.Generic;
using Data;

/// <summary>
/// The details of a report, folded until its switch opens them: a column for each side with the
/// effects it fought with. A side the reader may not see gets an empty column.
/// </summary>
public class ReportMailDetailsInformation : DynamicControl
{
	protected readonly ReportMailData _mail;

	public ReportMailDetailsInformation(ReportMailData mail) : base("EmptyControl")
	{
		_mail = mail;
		_visible = false;
	}

	/// <summary>
	/// Shows the details when folded, folds them when shown.
	/// </summary>
	public void Toggle()
	{
		Visible = !Visible;
	}

	protected override void CreateControls()
	{
		base.CreateControls();
		if (_mail.Battle == null)
			return;
		bool mineWon = _mail.IsAttackerMine == (_mail.Battle.ResultType == Braredex.Vikings.Server.API.BattleResultType.Victory);
		var layout = AddChild(new HorizontalLayout());
		CreateColumn(layout, true, mineWon, true);
		CreateColumn(layout, _mail.Battle.Defender != null && _mail.Battle.Defender.User != null && _mail.Battle.Defender.User.Id != 0, !mineWon, false);
	}

	protected virtual DynamicControl CreateColumn(DynamicControl layout, bool isVisible, bool isVictory, bool isLeft)
	{
		return isVisible
			? layout.AddChild<DynamicControl>(new UserDetailsBlock(isVictory, isLeft))
			: layout.AddChild(new ReportMailEmptyBlock(!(isLeft ^ _mail.IsAttackerMine)));
	}

	/// <summary>
	/// The effects the hero took into a fight with a monster.
	/// </summary>
	public static List<EffectBonusData> GetHeroMonsterBonuses(ReportMailData mail)
	{
		var party = mail.Battle != null ? mail.Battle.Attacker : null;
		return party != null && party.Hero != null && party.Effects != null ? party.Effects : new List<EffectBonusData>();
	}

	/// <summary>
	/// The effects the counselor took into a fight with a monster.
	/// </summary>
	public static List<EffectBonusData> GetCounselorMonsterBonuses(ReportMailData mail)
	{
		var party = mail.Battle != null ? mail.Battle.Attacker : null;
		return party != null && party.Counselor != null && party.Effects != null ? party.Effects : new List<EffectBonusData>();
	}
}
