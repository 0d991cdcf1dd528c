using Data;
using EZData;

/// <summary>
/// One side's player in a battle report: name, coordinates, power and what the battle changed of
/// it. targetIndex picks one of the attackers (or, on the defender side, of the reinforcements)
/// instead of the main party.
/// </summary>
public class ReportMailUser : ReportMailBattlePartyBlock
{
	private readonly int _targetIndex;
	private readonly Property<bool> _privateInfoExistsProperty = new Property<bool>();
	private readonly Property<string> _privateInfoTextProperty = new Property<string>();

	public ReportMailUser(bool attacker, string prefabName = "User", int targetIndex = -1)
		: base(attacker, prefabName)
	{
		_targetIndex = targetIndex;
	}

	public Property<bool> InfoExistsProperty { get { return _privateInfoExistsProperty; } }

	public bool InfoExists
	{
		get { return InfoExistsProperty.GetValue(); }
		set { InfoExistsProperty.SetValue(value); }
	}

	public Property<string> InfoTextProperty { get { return _privateInfoTextProperty; } }

	public string InfoText
	{
		get { return InfoTextProperty.GetValue(); }
		set { InfoTextProperty.SetValue(value); }
	}

	protected override BattlePartyData Party
	{
		get
		{
			if (_party == null && _targetIndex >= 0 && Battle != null)
			{
				var targets = _attacker ? Battle.Attackers : Battle.Reinforces;
				if (_targetIndex < targets.Count)
					_party = targets[_targetIndex];
			}
			return base.Party;
		}
	}

	/// <summary>
	/// The server leaves the player out (id 0) when the report may not show him.
	/// </summary>
	protected bool UserInfoUnavailable
	{
		get { return Party == null || Party.User == null || Party.User.Id == 0; }
	}

	protected override void CreateControls()
	{
		base.CreateControls();
		Victory = Battle != null && IsWon;
		if (UserInfoUnavailable)
		{
			InfoExists = true;
			InfoText = Language.EmperorKingdom.InformationAboutJarleUnavailable_Report;
			return;
		}
		_user = Party.User;
		Nickname = DataHelper.GetUserName(_user);
		if (_user.Location != null)
			Position = _user.Location.Point;
		PowerLabel = Language.Stronghold_Dialog.Power;
		Power = Helper.FormatNumberWithSeparator(_user.PowerTotal);
		SetPower(Party.ReceivePower);
		AddAvatar();
	}

	/// <summary>
	/// The power the battle added (green, with a plus) or took (red).
	/// </summary>
	protected void SetPower(int delta)
	{
		if (delta == 0)
		{
			PowerDelta = string.Empty;
			return;
		}
		string value = Helper.FormatNumberWithSeparator(delta);
		PowerDelta = delta > 0 ? "[81c422]+" + value + "[-]" : "[FF0000]" + value + "[-]";
	}
}
