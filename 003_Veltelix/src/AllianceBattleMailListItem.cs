/*
 * Turns one alliance battle report into the values a mail list row binds to: a title colored by
 * outcome, the names of both sides, the enemy alliance name and the enemy icon. UpdateData reads
 * the wrapped ReportMailData and picks the title text and icon index from the message type, the
 * battle type and whether the attacker won. It then fills the bindable properties declared here
 * and those inherited from MailListItem. CreateControls subscribes to the server's
 * battle-mail-open event and Clean removes that subscription. When full mails arrive,
 * MailOpenHandler swaps in the one with the same key and marks it full.
 */
using Data;
using EZData;
using UnityEngine;
using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;

public class AllianceBattleMailListItem : MailListItem
{
	/// <summary>
	/// Resolved in CreateControls and used on the last line of UpdateData to format the date, so it
	/// has to be set before UpdateData gets that far.
	/// </summary>
	private IAllianceBattleMailListItemHelper _helper;
	private readonly Property<bool> _privateVictoryProperty = new Property<bool>();
	private readonly Property<int> _privateReportIconProperty = new Property<int>();
	private readonly Property<string> _privateLastMessageOtherProperty = new Property<string>();
	private readonly Property<bool> _privateIsAttackProperty = new Property<bool>();
	/// <summary>
	/// Starts true; only the AlliancePowerSucceed branch of UpdateData sets it, to false, and
	/// nothing in this class sets it back.
	/// </summary>
	private readonly Property<bool> _privateHasEnemyProperty = new Property<bool>(true);
	private readonly Property<string> _privateEnemyAllianceNameProperty = new Property<string>();
	private readonly Property<Texture2D> _privateEnemyIconProperty = new Property<Texture2D>();
	private readonly Property<Texture2D> _privateEnemyFormProperty = new Property<Texture2D>();
	/// <summary>
	/// Set only by SetEnemyIcon: true only when an alliance crest was built for the enemy, false
	/// for the kingdom icon and for the avatar fallback.
	/// </summary>
	private readonly Property<bool> _privateEnamyHasAllianceProperty = new Property<bool>();

	/// <summary>
	/// Color markup placed in front of the title text; every title built in UpdateData closes it
	/// with "[-]". These are protected and not readonly, so subclasses may replace them.
	/// </summary>
	protected string VictoryColor = "[81c422]";
	protected string LostColor = "[ff1c04]";
	
	public Property<bool> VictoryProperty
	{
		get { return _privateVictoryProperty; }
	}

	public bool Victory
	{
		get { return VictoryProperty.GetValue(); }
		set { VictoryProperty.SetValue(value); }
	}

	public Property<int> ReportIconProperty
	{
		get { return _privateReportIconProperty; }
	}

	public int ReportIcon
	{
		get { return ReportIconProperty.GetValue(); }
		set { ReportIconProperty.SetValue(value); }
	}

	public Property<string> LastMessageOtherProperty
	{
		get { return _privateLastMessageOtherProperty; }
	}

	public string LastMessageOther
	{
		get { return LastMessageOtherProperty.GetValue(); }
		set { LastMessageOtherProperty.SetValue(value); }
	}

	public Property<bool> IsAttackProperty
	{
		get { return _privateIsAttackProperty; }
	}

	public bool IsAttack
	{
		get { return IsAttackProperty.GetValue(); }
		set { IsAttackProperty.SetValue(value); }
	}

	public Property<bool> HasEnemyProperty
	{
		get { return _privateHasEnemyProperty; }
	}

	public bool HasEnemy
	{
		get { return HasEnemyProperty.GetValue(); }
		set { HasEnemyProperty.SetValue(value); }
	}

	public Property<string> EnemyAllianceNameProperty
	{
		get { return _privateEnemyAllianceNameProperty; }
	}

	public string EnemyAllianceName
	{
		get { return EnemyAllianceNameProperty.GetValue(); }
		set { EnemyAllianceNameProperty.SetValue(value); }
	}

	public Property<Texture2D> EnemyIconProperty
	{
		get { return _privateEnemyIconProperty; }
	}

	public Texture2D EnemyIcon
	{
		get { return EnemyIconProperty.GetValue(); }
		set { EnemyIconProperty.SetValue(value); }
	}

	public Property<Texture2D> EnemyFormProperty
	{
		get { return _privateEnemyFormProperty; }
	}

	public Texture2D EnemyForm
	{
		get { return EnemyFormProperty.GetValue(); }
		set { EnemyFormProperty.SetValue(value); }
	}

	public Property<bool> EnamyHasAllianceProperty
	{
		get { return _privateEnamyHasAllianceProperty; }
	}

	public bool EnamyHasAlliance
	{
		get { return EnamyHasAllianceProperty.GetValue(); }
		set { EnamyHasAllianceProperty.SetValue(value); }
	}

	/// <summary>
	/// Typed view over the base Mail; it gives null when Mail holds another MailData kind, and
	/// setting it writes straight into Mail.
	/// </summary>
	public ReportMailData ReportMail
	{
		get { return Mail as ReportMailData; }
		set { Mail = value; }
	}

	public AllianceBattleMailListItem(ReportMailData mail)
		: base(mail, "AlliancePanel/ClanWars/ListItem")
	{
	}

	public override void Clean()
	{
		base.Clean();
		// Pairs with the subscription in CreateControls, so a cleaned row no longer receives
		// mail-open events.
		CoreBase.Server.Alliance.BattleMailOpen -= MailOpenHandler;
	}

	protected override void CreateControls()
	{
		_helper = IoCSetup.Resolve<IAllianceBattleMailListItemHelper>();
		base.CreateControls();
		CoreBase.Server.Alliance.BattleMailOpen += MailOpenHandler;
	}

	/// <summary>
	/// Returns without changing anything, including the date, when the report has no user or, for
	/// any type other than AlliancePowerSucceed, no battle. Message types the switch does not list
	/// change only Victory and the date.
	/// </summary>
	protected override void UpdateData()
	{
		var user = ReportMail.User;
		if (user == null)
			return;
		var battle = ReportMail.Battle;
		// A power-succeed report carries no battle to read; its outcome comes from DefenceSummary
		// in its own case below.
		var isSimpleMessage = ReportMail.AllianceType == MessageType.AlliancePowerSucceed;
		if (!isSimpleMessage)
		{
			if (battle == null)
				return;
			// Victory is true exactly when the result is AttackerWin, whichever side this report
			// is written for.
			Victory = (ReportMail.Battle.ResultType == BattleResultType.AttackerWin);
		}
		switch (ReportMail.AllianceType)
		{
			// Here the enemy is the defender: LastMessageOther and the enemy alliance and icon all
			// come from battle.Defender. The default icon pair is 0/1. For example, an Attack
			// battle with AttackerWin gives ReportIcon 0 and the SuccessfulAttack text in
			// VictoryColor.
			case MessageType.AllianceAttackTaken:
				IsAttack = true;
				ReportIcon = Victory ? 0 : 1;
				// A battle type not listed here leaves Nickname at its previous value.
				switch (battle.Type)
				{
					case BattleMailType.Attack:
						Nickname = Victory
										? VictoryColor + Language.Mail_Dialog.SuccessfulAttack + "[-]"
										: LostColor + Language.Mail_Dialog.UnsuccessfulAttack + "[-]";
						break;
					case BattleMailType.Defense:
						Nickname = Victory
										? VictoryColor + Language.Mail_Dialog.SuccessfulDefense + "[-]"
										: LostColor + Language.Mail_Dialog.UnsuccessfulDefense + "[-]";
						break;
					case BattleMailType.Spy:
						Nickname = Victory
										? VictoryColor + Language.Mail_Dialog.SuccessfulEspionage + "[-]"
										: LostColor + Language.Mail_Dialog.UnsuccessfulEspionage + "[-]";
						// Overrides the 0/1 set above. For example, a Spy battle with AttackerWin
						// ends with ReportIcon 6 and the SuccessfulEspionage title.
						ReportIcon = Victory ? 6 : 7;
						break;
					case BattleMailType.SpyDefense:
						Nickname = Victory
										? VictoryColor + Language.Mail_Dialog.ClansBattleSpyDetected + "[-]"
										: LostColor + Language.Mail_Dialog.EnemySuccessfullyConductedEspionage + "[-]";
						ReportIcon = Victory ? 6 : 7;
						break;
					case BattleMailType.AttackSpeciallyUltra:
						Nickname = Victory
										? VictoryColor + Language.Mail_Dialog.SuccessfulOnslaught + "[-]"
										: LostColor + Language.Mail_Dialog.UnsuccessfulOnslaught + "[-]";
						break;
					case BattleMailType.DefenseUltra:
						Nickname = Victory
										? VictoryColor + Language.Mail_Dialog.SuccessfulOnslaught + "[-]"
										: LostColor + Language.Mail_Dialog.UnsuccessfulOnslaught + "[-]";
						break;
				}
				// The two sides are split across two fields: LastMessageOther holds the defender
				// and LastMessage holds the attacker. The received cases swap them.
				LastMessageOther = GetUserName(battle.Defender.User);
				LastMessage = GetUserName(battle.Attacker.User);

				EnemyAllianceName = GetAllianceName(battle.Defender.User);
				SetEnemyIcon(battle.Defender.User);
				break;
			// Mirror of the case above with the attacker as the enemy. The default icon pair is
			// 4/5, and spy battles use 2/3.
			case MessageType.AllianceAttackReceived:
				IsAttack = false;
				ReportIcon = Victory ? 4 : 5;
				switch (battle.Type)
				{
					case BattleMailType.Attack:
						Nickname = Victory
										? VictoryColor + Language.Mail_Dialog.SuccessfulAttack + "[-]"
										: LostColor + Language.Mail_Dialog.UnsuccessfulAttack + "[-]";
						break;
					case BattleMailType.Defense:
						Nickname = Victory
										? VictoryColor + Language.Mail_Dialog.SuccessfulDefense + "[-]"
										: LostColor + Language.Mail_Dialog.UnsuccessfulDefense + "[-]";
						break;
					case BattleMailType.Spy:
						Nickname = Victory
										? VictoryColor + Language.Mail_Dialog.SuccessfulEspionage + "[-]"
										: LostColor + Language.Mail_Dialog.UnsuccessfulEspionage + "[-]";
						ReportIcon = Victory ? 2 : 3;
						break;
					case BattleMailType.SpyDefense:
						Nickname = Victory
										? VictoryColor + Language.Mail_Dialog.ClansBattleSpyDetected + "[-]"
										: LostColor + Language.Mail_Dialog.EnemySuccessfullyConductedEspionage + "[-]";
						ReportIcon = Victory ? 2 : 3;
						break;
					case BattleMailType.AttackSpeciallyUltra:
						Nickname = Victory
										? VictoryColor + Language.Mail_Dialog.SuccessfulOnslaught + "[-]"
										: LostColor + Language.Mail_Dialog.UnsuccessfulOnslaught + "[-]";
						break;
					// Unlike the taken case, where DefenseUltra shows the onslaught texts, here it
					// shows the defense texts.
					case BattleMailType.DefenseUltra:
						Nickname = Victory
										? VictoryColor + Language.Mail_Dialog.SuccessfulDefense + "[-]"
										: LostColor + Language.Mail_Dialog.UnsuccessfulDefense + "[-]";
						break;
				}
				LastMessageOther = GetUserName(battle.Attacker.User);
				LastMessage = GetUserName(battle.Defender.User);
				EnemyAllianceName = GetAllianceName(battle.Attacker.User);
				SetEnemyIcon(battle.Attacker.User);
				break;
			// Fortress reports do not look at battle.Type: the title is always the onslaught text,
			// with icons 0/1 and the defender as the enemy.
			case MessageType.AllianceFortressAttackTaken:
				IsAttack = true;
				Nickname = Victory
								? VictoryColor + Language.Mail_Dialog.SuccessfulOnslaught + "[-]"
								: LostColor + Language.Mail_Dialog.UnsuccessfulOnslaught + "[-]";
				LastMessageOther = GetUserName(battle.Defender.User);
				LastMessage = GetUserName(battle.Attacker.User);

				ReportIcon = Victory ? 0 : 1;
				EnemyAllianceName = GetAllianceName(battle.Defender.User);
				SetEnemyIcon(battle.Defender.User);
				break;
			case MessageType.AllianceFortressAttackReceived:
				IsAttack = false;
				Nickname = Victory
								? VictoryColor + Language.Mail_Dialog.SuccessfulDefense + "[-]"
								: LostColor + Language.Mail_Dialog.UnsuccessfulDefense + "[-]";
				LastMessageOther = GetUserName(battle.Attacker.User);
				LastMessage = GetUserName(battle.Defender.User);

				ReportIcon = Victory ? 4 : 5;
				EnemyAllianceName = GetAllianceName(battle.Attacker.User);
				SetEnemyIcon(battle.Attacker.User);
				break;
			// The outcome comes from the defence summary: any reason other than DefenderFailed
			// counts as victory and gives icon 4, while DefenderFailed gives icon 5. Only
			// LastMessage is filled, and HasEnemy is turned off, so the enemy name and icon are
			// not set here.
			case MessageType.AlliancePowerSucceed:
				IsAttack = false;
				Victory = ReportMail.DefenceSummary.Reason != DefenceSummaryMailReason.DefenderFailed;
				ReportIcon = Victory ? 4 : 5;
				Nickname = Victory
								? VictoryColor + Language.Mail_Dialog.SuccessfulDefense + "[-]"
								: LostColor + Language.Mail_Dialog.UnsuccessfulDefense + "[-]";
				LastMessage = GetUserName(ReportMail.DefenceSummary.User);
				HasEnemy = false;
				break;
		}
		// Runs for every report that passed the early returns, including message types the switch
		// does not list.
		DateTimeText = _helper.FormatDateTime(Mail.Date);
	}

	/// <summary>
	/// Falls back step by step. A null user gives the name of LocationType.None. Otherwise it uses
	/// a non-empty user name, then the localized location name indexed by the location type when
	/// that location is capturable, then the alliance name, and last the None name again. For
	/// example, a user with an empty name at a capturable location of type T gets
	/// Language.Locations.Name[(int)T].
	/// </summary>
	private string GetUserName(UserData user)
	{
		if (user == null)
		{
			return LocationType.None.ToString();
		}
		if (user.Name.Length > 0)
		{
			return user.Name;
		}
		if ((user.Location != null) && DataHelper.IsCapturableLocation(user.Location.Type))
		{
			return Language.Locations.Name[(int)user.Location.Type];
		}
		return (user.Alliance == null) ? LocationType.None.ToString() : user.Alliance.Name;
	}

	/// <summary>
	/// Gives "[Tag] Name" for a user in an alliance and an empty string otherwise; for example, tag
	/// ABC and name Wolves give "[ABC] Wolves". Unlike GetUserName it does not handle a null user.
	/// </summary>
	private string GetAllianceName(UserData user)
	{
		if (!user.HasAlliance())
			return string.Empty;
		return "[" + user.Alliance.Tag + "] " + user.Alliance.Name;
	}

	/// <summary>
	/// Checks in a fixed order. A user whose location is a kingdom gets the fixed emperor image.
	/// Otherwise an alliance member gets the crest, if InitAllianceCrest reports success. Everyone
	/// else gets the user's avatar. The user and user.Location must not be null.
	/// </summary>
	private void SetEnemyIcon(UserData user)
	{
		var isKingdom = (user.Location.Type == LocationType.Kingdom);
		var hasAlliance = user.HasAlliance();
		if (isKingdom)
		{
			SetImageFromResource(EnemyIconProperty, "kingdom_emperor_for_map", false, false);
			EnamyHasAlliance = false;
		}
		else if (hasAlliance && DataHelper.InitAllianceCrest(user.Alliance.Gerb, EnemyIconProperty, EnemyFormProperty, SetImage))
		{
			EnamyHasAlliance = true;
		}
		else
		{
			EnamyHasAlliance = false;
			Helper.LoadUserAvatar(user, EnemyIconProperty);
		}
	}

	/// <summary>
	/// The event can carry many mails, so entries are matched on Key. There is no break, so if the
	/// key appears more than once the last match is the one kept. Whether replacing Mail redraws
	/// the row depends on the base class.
	/// </summary>
	private void MailOpenHandler(AllianceBattleMailAddEventData data)
	{
		for (int i = 0; i < data.List.Count; ++i)
		{
			ReportMailData mail = data.List[i];
			if (mail.Key != ReportMail.Key)
			{
				continue;
			}
			ReportMail = mail;
			ReportMail.IsFull = true;
		}
	}
}
