/*
 * Builds one list row for a report mail: a color-tagged headline in Nickname, a Victory flag, an
 * icon index in ReportIcon and a detail line in LastMessage, all chosen from the mail's type.
 * UpdateData runs two switches over the type. The first sets headline and Victory; the second
 * resolves the related user through GetUser and sets the detail line and most icons, and then the
 * date and unread state are copied. CreateControls subscribes MailOpenHandler so a fully loaded
 * report replaces the stored mail with the same key, and Clean unsubscribes it. Virtual hooks let
 * subclasses change the user label and the resources and shield icons.
 */
using EZData;
using Braredex.Vikings.Server.API;
using System;

public class ReportMailListItem : MailListItem
{
	public ReportMailListItem(Data.ReportMailData mail) : base (mail, "Mail/Report/ListItem")
	{	}

	/// <summary>
	/// User resolved by GetUser during UpdateData and read by the second switch.
	/// </summary>
	private Data.UserData _user;

	private readonly Property<bool> _privateVictoryProperty = new Property<bool>();
	public Property<bool> VictoryProperty
	{
		get { return _privateVictoryProperty; }
	}

	public bool Victory
	{
		get { return VictoryProperty.GetValue(); }
		set { VictoryProperty.SetValue(value); }
	}

	/// <summary>
	/// Holds a ReportMailIcon value cast to int for binding.
	/// </summary>
	private readonly Property<int> _privateReportIconProperty = new Property<int>();
	public Property<int> ReportIconProperty
	{
		get { return _privateReportIconProperty; }
	}

	public int ReportIcon
	{
		get { return ReportIconProperty.GetValue(); }
		set { ReportIconProperty.SetValue(value); }
	}

	/// <summary>
	/// Typed view of the base Mail; it yields null when Mail holds another type, which GetUser
	/// checks for.
	/// </summary>
	public Data.ReportMailData ReportMail
	{
		get { return Mail as Data.ReportMailData; }
		set { Mail = value; }
	}

	public override void Clean()
	{
		base.Clean();
		CoreBase.Server.Mail.MailOpen -= MailOpenHandler;
	}

	protected override void UpdateData()
	{
		// First pass: headline text and Victory. Battle and DefenceSummary return at once when
		// their detail object is null, which also skips the icon, detail line, date and unread
		// refresh below.
		switch (ReportMail.Type)
		{
			case MailType.Battle:
                {
                    Data.BattleMailData battle = ReportMail.Battle;
                    if (battle == null)
                    {
                        return;
                    }
                    // The headline is picked from a success and failure pair per BattleMailType;
                    // any type not listed, such as UpdateCityPriorityAttacker, leaves Nickname
                    // unchanged.
                    Victory = battle.ResultType == BattleResultType.Win;
                    switch (battle.Type)
                    {
                        case BattleMailType.SupremacyAttacker:
                            Nickname = Victory ? "[81c422]" + Language.Mail_Dialog.SuccessfulAttack + "[-]" : "[ff1c04]" + Language.Mail_Dialog.UnsuccessfulAttack + "[-]";
                            break;
                        case BattleMailType.SupremacyDefender:
                            Nickname = Victory ? "[81c422]" + Language.Mail_Dialog.SuccessfulDefense + "[-]" : "[ff1c04]" + Language.Mail_Dialog.UnsuccessfulDefense + "[-]";
                            break;
                        case BattleMailType.EspionageAttacker:
                            Nickname = Victory ? "[81c422]" + Language.Mail_Dialog.SuccessfulEspionage + "[-]" : "[ff1c04]" + Language.Mail_Dialog.UnsuccessfulEspionage + "[-]";
                            break;
                        case BattleMailType.EspionageDefender:
                            Nickname = Victory ? "[81c422]" + Language.Mail_Dialog.YouExposedEspionage + "[-]" : "[ff1c04]" + Language.Mail_Dialog.EnemySuccessfullyConductedEspionage + "[-]";
                            break;
                        case BattleMailType.AllianceAttacker:
                            Nickname = Victory ? "[81c422]" + Language.Mail_Dialog.SuccessfulOnslaught + "[-]" : "[ff1c04]" + Language.Mail_Dialog.UnsuccessfulOnslaught + "[-]";
                            break;
                        case BattleMailType.AllianceDefender:
                            Nickname = Victory ? "[81c422]" + Language.Mail_Dialog.SuccessfulDefense + "[-]" : "[ff1c04]" + Language.Mail_Dialog.UnsuccessfulDefense + "[-]";
                            break;
                    }
                }
			break;
			case MailType.DefenceSummary:
                {
                    Data.DefenceSummaryMailData defenceSummary = ReportMail.DefenceSummary;
                    if (defenceSummary == null)
                    {
                        return;
                    }
                    // Every Reason except AttackWithoutCaptureCity counts as a successful defence.
                    Victory = defenceSummary.Reason != DefenceSummaryMailReason.AttackWithoutCaptureCity;
                    Nickname = Victory ? "[81c422]" + Language.Mail_Dialog.SuccessfulDefense + "[-]" : "[ff1c04]" + Language.Mail_Dialog.UnsuccessfulDefense + "[-]";
                }
			break;
			case MailType.Reinforce:
				// Arriving reinforcements count as a victory and leaving ones as a loss.
				Victory = ReportMail.Reinforce.Direction == ReinforceDirection.Recieve;
				Nickname = ReportMail.Reinforce.Direction == ReinforceDirection.Recieve
					? "[81c422]" + Language.Mail_Dialog.ArrivedReinforcements + "[-]"
					: "[ff1c04]" + Language.Mail_Dialog.YouHaveBeenLeftByReinforcements + "[-]";
			break;
			case MailType.GatherResources:
				// Gathering fails only at a gold location where the march completed with zero gold
				// looted; every other gather, including a gold march not yet completed, reads as
				// successful.
				if (DataHelper.IsGoldLocation(ReportMail.User.Location.Type) && ReportMail.Loot.Gold == 0 && ReportMail.Loot.MarchCompleted)
				{
					Victory = false;
					Nickname = "[ff1c04]" + Language.Mail_Dialog.UnsuccessfulGoldHarvest + "[-]";
				}
				else
				{
					Victory = true;
					Nickname = "[81c422]" + Language.Mail_Dialog.SuccessfulCollectionOfResources + "[-]";
				}
			break;
			case MailType.Resources:
				Victory = true;
				Nickname = "[81c422]" + Language.Mail_Dialog.ResourcesReceived + "[-]";
			break;
			case MailType.ResourcesReturn:
				Victory = false;
				Nickname = "[ff1c04]" + Language.Mail_Dialog.ResourcesReturned_Caption + "[-]";
			break;
			case MailType.PveAttack:
			case MailType.PveAttackForHonor:
                {
                    // Damage becomes a percentage of MaxHealth, rounded up and capped at 100; e.g.
                    // Damage 400 against MaxHealth 200 gives 200, capped to 100. Zero is the only
                    // unsuccessful outcome, and both PvE icons are set here because the second
                    // switch gives PvE none.
                    var damagePercent = Math.Ceiling(ReportMail.Monster.Damage / ReportMail.Monster.DictionaryInfo.MaxHealth * 100);
                    if (damagePercent > 100)
                        damagePercent = 100;
                    string message;
                    if (damagePercent == 0)
                    {
                        message = Language.Mail_Dialog.UnsuccessfulAttack;
                        Victory = false;
                        Nickname = "[ff1c04]" + message + "[-]";
                        ReportIcon = (int)ReportMailIcon.PveAttackUnsuccess;
                    }
                    else
                    {
                        Victory = true;
                        ReportIcon = (int)ReportMailIcon.PveAttackSuccess;
                        // The monster's own destroyed caption is used when MonsterHealth minus
                        // Damage is zero or less.
                        message = ReportMail.Monster.MonsterHealth - ReportMail.Monster.Damage <= 0 ? ReportMail.Monster.Human.TextProvider.MonsterDestroedCaption : Language.Mail_Dialog.SuccessfulAttack;
                        Nickname = "[81c422]" + message + "[-]";
                    }
                }
			break;
			case MailType.ReinforceFail:
			case MailType.AssaultFail:
			case MailType.SpyFail:
			case MailType.AttackFail:
				Victory = false;
				Nickname = "[ff1c04]" + Language.ReportsMoreDetailed_Dialogs.ActionNotCompleted + "[-]";
			break;
			case MailType.AttackLairFail:
			case MailType.AttackLairForHonorFail:
				Victory = false;
				Nickname = "[ff1c04]" + Language.Mail_Dialog.UnsuccessfulAttack + "[-]";
			break;
			case MailType.CityShield:
				Victory = true;
				Nickname = "[81c422]" + Language.ScannerSchild.SuccessfulBriberyOfGuard_Caption + "[-]";
			break;
			case MailType.MasterReward:
				Victory = true;
				Nickname = "[81c422]" + Language.EmperorKingdom.GiftsFromRulerJotunheim_Caption + "[-]";
			break;
			// An unknown type shows the raw type value in the headline.
			default:
				Victory = true;
				Nickname = "UNKNOWN MAILTYPE: " + ReportMail.Type;
			break;
		}
		// Resources mails skip the user lookup because their detail line uses the resources
		// sender. For every other type, a null user ends UpdateData here, leaving the icon, detail
		// line, date and unread state as they were.
		if (Mail.Type != MailType.Resources)
			if ((_user = GetUser()) == null)
				return;
		// Second pass: detail line and icon. Most location-based types format the localized Target
		// template with the user's location name.
		switch (Mail.Type)
		{
			case MailType.Battle:
                {
                    switch (ReportMail.Battle.Type)
                    {
                        case BattleMailType.SupremacyAttacker:
                            ReportIcon = ReportMail.Battle.ResultType == BattleResultType.Win
                                ? (int)ReportMailIcon.AttackSupremacyWin
                                : (int)ReportMailIcon.AttackSupremacyFail;
                            break;
                        case BattleMailType.SupremacyDefender:
                            ReportIcon = ReportMail.Battle.ResultType == BattleResultType.Win
                                ? (int)ReportMailIcon.DefenceSupremacyWin
                                : (int)ReportMailIcon.DefenceSupremacyFail;
                            break;
                        case BattleMailType.EspionageAttacker:
                            ReportIcon = ReportMail.Battle.ResultType == BattleResultType.Win
                                ? (int)ReportMailIcon.SpyAttackWin
                                : (int)ReportMailIcon.SpyAttackFail;
                            break;
                        case BattleMailType.EspionageDefender:
                            ReportIcon = ReportMail.Battle.ResultType == BattleResultType.Win
                                ? (int)ReportMailIcon.SpyDefenceWin
                                : (int)ReportMailIcon.SpyDefenceFail;
                            break;
                        // Leaves whatever icon was already set.
                        case BattleMailType.UpdateCityPriorityAttacker:
                            break;
                        case BattleMailType.AllianceAttacker:
                            ReportIcon = ReportMail.Battle.ResultType == BattleResultType.Win
                                ? (int)ReportMailIcon.AttackSupremacyWin
                                : (int)ReportMailIcon.AttackSupremacyFail;
                            break;
                        case BattleMailType.AllianceDefender:
                            ReportIcon = ReportMail.Battle.ResultType == BattleResultType.Win
                                ? (int)ReportMailIcon.DefenceSupremacyWin
                                : (int)ReportMailIcon.DefenceSupremacyFail;
                            break;
                    }
                    LastMessage = String.Format("[dca563]" + Language.CommandCenter_MarchMoreDetailed_Screen.Target, "[fff5bb]" + LanguageHelper.GetLocationName(_user.Location));
                }
			break;
			case MailType.DefenceSummary:
				ReportIcon = ReportMail.DefenceSummary.Reason != DefenceSummaryMailReason.AttackWithoutCaptureCity
					? (int)ReportMailIcon.DefenceSupremacyWin
					: (int)ReportMailIcon.DefenceSupremacyFail;
				LastMessage = String.Format("[dca563]" + Language.CommandCenter_MarchMoreDetailed_Screen.Target, "[fff5bb]" + LanguageHelper.GetLocationName(_user.Location));
			break;
			case MailType.Reinforce:
                // Detail line is the label, the user's alliance tag in brackets when there is one,
                // then the user's name; the icon follows Direction the same way Victory does.
                LastMessage = "[dca563]" + GetReinforceAndSupportUserLabelText() + "[-] [fff5bb]";
                if (ReportMail.Reinforce != null)
				{
					if (_user != null && _user.Alliance != null)
						LastMessage += "[" + _user.Alliance.Tag + "]";
					LastMessage += DataHelper.GetUserName(_user) + "[-]";
					ReportIcon = ReportMail.Reinforce.Direction == ReinforceDirection.Recieve
						? (int)ReportMailIcon.ReinforcementsIncome
						: (int)ReportMailIcon.ReinforcementsOutcome;
				}
			break;
			case MailType.GatherResources:
				LastMessage = String.Format("[dca563]" + Language.CommandCenter_MarchMoreDetailed_Screen.Target, "[fff5bb]" + LanguageHelper.GetLocationName(_user.Location));
				ReportIcon = (int)ReportMailIcon.HarvestResourcesFromOutpost;
			break;
			case MailType.Resources:
                LastMessage = "[dca563]" + GetReinforceAndSupportUserLabelText() + "[-] [fff5bb]";
                // The tag is added only for a sender alliance with Id above 0; e.g. tag ABC puts
                // "[ABC]" before the name.
                if (ReportMail.Resources.Sender.Alliance != null && ReportMail.Resources.Sender.Alliance.Id > 0)
					LastMessage += "[" + ReportMail.Resources.Sender.Alliance.Tag + "]";
				LastMessage += DataHelper.GetUserName(ReportMail.Resources.Sender) + "[-]";
				SetResourcesSupportIcon();
			break;
            case MailType.ResourcesReturn:
                LastMessage = "[dca563]" + GetReinforceAndSupportUserLabelText() + "[-] [fff5bb]";
                if (ReportMail.Resources.Sender.Alliance != null && ReportMail.Resources.Sender.Alliance.Id > 0)
                    LastMessage += "[" + ReportMail.Resources.Sender.Alliance.Tag + "]";
                LastMessage += DataHelper.GetUserName(ReportMail.Resources.Sender) + "[-]";
                SetResourcesSupportIcon();
            break;
			case MailType.PveAttack:
			case MailType.PveAttackForHonor:
                {
                    // Monster name in the current language, or empty when the names dictionary has
                    // no entry for it.
                    var monsterName = ReportMail.Monster.DictionaryInfo.Names.ContainsKey(LanguageInitializer.currentLang) ? ReportMail.Monster.DictionaryInfo.Names[LanguageInitializer.currentLang] : string.Empty;
                    LastMessage = String.Format("[dca563]" + Language.ReportsMoreDetailed_Dialogs.TargetInvaders + " {0}", "[fff5bb]" + monsterName);
                }
			break;
			case MailType.AttackFail:
				LastMessage = String.Format("[dca563]" + Language.CommandCenter_MarchMoreDetailed_Screen.Target + "[-]", "[fff5bb]" + LanguageHelper.GetLocationName(_user.Location));
				ReportIcon = (int)ReportMailIcon.AttackSupremacyFail;
			break;
			case MailType.SpyFail:
				LastMessage = String.Format("[dca563]" + Language.CommandCenter_MarchMoreDetailed_Screen.Target + "[-]", "[fff5bb]" + LanguageHelper.GetLocationName(_user.Location));
				ReportIcon = (int)ReportMailIcon.SpyAttackFail;
			break;
			case MailType.ReinforceFail:
				LastMessage = String.Format("[dca563]" + Language.CommandCenter_MarchMoreDetailed_Screen.Target + "[-]", "[fff5bb]" + LanguageHelper.GetLocationName(_user.Location));
				ReportIcon = (int)ReportMailIcon.ReinforcementsOutcome;
			break;
			case MailType.AssaultFail:
				LastMessage = String.Format("[dca563]" + Language.CommandCenter_MarchMoreDetailed_Screen.Target + "[-]", "[fff5bb]" + LanguageHelper.GetLocationName(_user.Location));
				ReportIcon = (int)ReportMailIcon.AttackSupremacyFail;
			break;
			case MailType.AttackLairFail:
				// The lair is named only when the user's location is a monster lair; otherwise the
				// not-completed text is formatted with "[-]" as its argument.
				LastMessage = _user != null && _user.Location.IsMonsterLair
					? String.Format("[dca563]" + Language.CommandCenter_MarchMoreDetailed_Screen.Target + "[-]", Language.InvadersReport_Dialog.InvaderLair)
					: String.Format("[dca563]" + Language.ReportsMoreDetailed_Dialogs.ActionNotCompleted, "[-]");
				ReportIcon = (int)ReportMailIcon.AttackSupremacyFail;
			break;
			case MailType.AttackLairForHonorFail:
				LastMessage = _user != null && _user.Location.IsMonsterLair
					? String.Format("[dca563]" + Language.CommandCenter_MarchMoreDetailed_Screen.Target + "[-]", Language.Advisor.LairInvaderAdvisor_Navigator)
					: String.Format("[dca563]" + Language.ReportsMoreDetailed_Dialogs.ActionNotCompleted, "[-]");
				ReportIcon = (int)ReportMailIcon.AttackSupremacyFail;
			break;
			case MailType.CityShield:
				LastMessage = String.Format("[dca563]" + Language.CommandCenter_MarchMoreDetailed_Screen.Target + "[-]", "[fff5bb]" + LanguageHelper.GetLocationName(_user.Location));
				SetScanShieldIcon();
			break;
			case MailType.MasterReward:
				// Like the resources cases, the sender is read from Resources, with the bracketed
				// tag only for an alliance Id above 0.
				LastMessage = String.Format("[dca563]" + Language.EmperorKingdom.GiftsFromRulerJotunheim_Caption_YouReceived + "[-]", "[fff5bb]" + (ReportMail.Resources.Sender.Alliance != null && ReportMail.Resources.Sender.Alliance.Id > 0 ? "[" + ReportMail.Resources.Sender.Alliance.Tag + "]" : "") + DataHelper.GetUserName(ReportMail.Resources.Sender) + "[-]");
				ReportIcon = (int) ReportMailIcon.UrdBank;
			break;
			default:
				LastMessage = "Default";
			break;
		}
		// The date and unread state are refreshed only on paths that reach this point.
		UpdateDateTime();
		Unread = Mail.Unread;
        // Alliance mails replace any icon chosen above with the attack pair, picked by the battle
        // result.
        if (Mail.IsAlliance)
        {
            ReportIcon = ReportMail.Battle.ResultType == BattleResultType.Win
                    ? (int)ReportMailIcon.AttackSupremacyWin
                    : (int)ReportMailIcon.AttackSupremacyFail;
        }
	}

    /// <summary>
    /// Label placed before the user name in reinforcement and resource lines.
    /// </summary>
    protected virtual string GetReinforceAndSupportUserLabelText()
    {
        return Language.Information_AboutOtherPlayers_Dialog.Tab_Player;
    }

	/// <summary>
	/// Date formatting is delegated to ReportMailListItemConst.FormatDateTime.
	/// </summary>
	protected override void UpdateDateTime()
	{
		DateTimeText = Veltelix.ReportMailListItemConst.FormatDateTime(Mail.Date);
	}

    /// <summary>
    /// Resources gets the income icon, ResourcesReturn the outcome icon, and any other type the
    /// outpost harvest icon.
    /// </summary>
    protected virtual void SetResourcesSupportIcon()
	{
		ReportIcon = ReportMail.Type == MailType.Resources
			? (int)ReportMailIcon.ResourcessIncome
			: ReportMail.Type == MailType.ResourcesReturn
				? (int)ReportMailIcon.ResourcessOutcome
				: (int)ReportMailIcon.HarvestResourcesFromOutpost;
	}

	protected virtual void SetScanShieldIcon()
    {
        ReportIcon = (int)ReportMailIcon.UseScanShield;
    }

	protected override void CreateControls()
	{
		base.CreateControls();
		// The subscription made here is removed in Clean, so the handler lasts as long as the
		// controls do.
		CoreBase.Server.Mail.MailOpen += MailOpenHandler;
	}

	/// <summary>
	/// Prefers ReportMail.User. When that is null it takes the first present detail in this fixed
	/// order: Reinforce sender, the defender of AttackFail, SpyFail, ReinforceFail or AssaultFail,
	/// Monster's BattlePlace, MonsterFail defender, CityShield user. It returns null when none
	/// applies or ReportMail is null.
	/// </summary>
	private Data.UserData GetUser()
	{
		if (ReportMail == null)
			return null;
		var user = ReportMail.User;
		if (user == null)
		{
			if (ReportMail.Reinforce != null)
				user = ReportMail.Reinforce.Sender.User;
			else if (ReportMail.AttackFail != null)
				user = ReportMail.AttackFail.Defender.User;
			else if (ReportMail.SpyFail != null)
				user = ReportMail.SpyFail.Defender.User;
			else if (ReportMail.ReinforceFail != null)
				user = ReportMail.ReinforceFail.Defender.User;
			else if (ReportMail.AssaultFail != null)
				user = ReportMail.AssaultFail.Defender.User;
			else if (ReportMail.Monster != null)
				user = ReportMail.Monster.BattlePlace;
			else if (ReportMail.MonsterFail != null)
				user = ReportMail.MonsterFail.Defender.User;
			else if (ReportMail.CityShield != null)
				user = ReportMail.CityShield.User;
		}
		return user;
	}

	/// <summary>
	/// Each entry whose Key matches replaces the stored mail and is marked full; this handler does
	/// not redraw the row itself.
	/// </summary>
	private void MailOpenHandler(Data.MailReportEventData data)
	{
		for (int i = 0; i < data.List.Count; i++)
		{
			Data.ReportMailData item = data.List[i];
			if (item.Key != ReportMail.Key)
				continue;
			ReportMail = item;
            ReportMail.IsFull = true; // полный отчет был загружен
        }
	}
}
