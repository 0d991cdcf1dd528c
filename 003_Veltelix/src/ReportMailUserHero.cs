using Data;

/// <summary>
/// One side's hero in a battle report: the hero's picture, from the human the subclass sets.
/// </summary>
public abstract class ReportMailUserHero : ReportMailBattlePartyBlock
{
	protected readonly bool _victory;
	protected readonly bool _reinforce;

	protected ReportMailUserHero(bool attacker, bool victory, bool reinforce = false, string prefabName = "UserHero")
		: base(attacker, prefabName)
	{
		_victory = victory;
		_reinforce = reinforce;
	}

	/// <summary>
	/// Sets Human before the picture is loaded.
	/// </summary>
	protected abstract void InitHuman();

	protected override void CreateControls()
	{
		base.CreateControls();
		InitHuman();
		Victory = _victory;
		if (Party != null)
			_user = Party.User;
		ShowPict = Human != null && Human.HumanData != null;
		AddHeroAvatar();
	}
}
