using System.Collections.Generic;
using Data;

/// <summary>
/// One side's column of a report's details: the effects the party fought with, one line each.
/// </summary>
public class UserDetailsBlock : ReportMailBattlePartyBlock
{
	private readonly bool _victory;
	private readonly bool _horizontalRelocation;

	/// <summary>
	/// isLeft is the reader's own side (the attacker when the attack was his).
	/// </summary>
	public UserDetailsBlock(bool isVictory, bool isLeft, bool horizontalRelocation = false)
		: base(isLeft, "UserDetails")
	{
		_victory = isVictory;
		_horizontalRelocation = horizontalRelocation;
	}

	protected override BattlePartyData Party
	{
		get
		{
			if (_party == null && Battle != null)
				_party = _attacker == Mail.IsAttackerMine ? Battle.Attacker : Battle.Defender;
			return _party;
		}
	}

	protected override void CreateControls()
	{
		base.CreateControls();
		Victory = _victory;
		if (Party == null)
			return;
		foreach (string line in GetEffectLines(Party.Effects))
		{
			AddChild(new MessageBlock(line));
		}
	}

	/// <summary>
	/// "name: +value%" for each effect the dictionary knows.
	/// </summary>
	public static List<string> GetEffectLines(List<EffectBonusData> effects)
	{
		var lines = new List<string>();
		if (effects == null)
			return lines;
		foreach (EffectBonusData effect in effects)
		{
			DictionaryInfo.Effect info;
			if (!DataHelper.Dictionary.Effects.TryGetValue(effect.Id, out info))
				continue;
			lines.Add(LanguageHelper.GetEffectBonusName(info) + ": " + (effect.Value >= 0 ? "+" : string.Empty) + effect.Value + "%");
		}
		return lines;
	}
}
