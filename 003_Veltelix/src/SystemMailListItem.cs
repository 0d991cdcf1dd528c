/// <summary>
/// Renders one system-group mail row: title, preview text, date, unread flag and icon. UpdateData
/// picks the title from the localized Title table by system subtype, with several subtypes
/// replacing or formatting it, and asks SystemMessageText for the preview. SystemMessageText starts
/// from the localized Message template for the subtype and fills its placeholders from the mail's
/// user, alliance, competition, location or dignity data, or swaps in text sent with the mail. Mail
/// whose type is not System gets its type name as title, and no preview is built for it.
/// </summary>
public class SystemMailListItem : MailListItem
{
	public SystemMailListItem(global::Data.ReportMailData mail) : base(mail, "Mail/System/ListItem")
	{
		this.ReportMail = mail;
	}

	public EZData.Property<string> IconProperty
	{
		get
		{
			return this._privateIconProperty;
		}
	}

	public string Icon
	{
		get
		{
			return this.IconProperty.GetValue();
		}
		set
		{
			this.IconProperty.SetValue(value);
		}
	}

	/// <summary>
	/// The same object passed to the base constructor, kept typed as report data so that its System
	/// fields can be read.
	/// </summary>
	public global::Data.ReportMailData ReportMail { get; set; }

	protected override void UpdateData()
	{
		global::Braredex.Vikings.Server.API.MailType type = this.ReportMail.Type;
		// Non-system mail gets the enum name as its title; LastMessage is not set on this path.
		if (type != global::Braredex.Vikings.Server.API.MailType.System)
		{
			this.Nickname = this.ReportMail.Type.ToString();
		}
		else
		{
			global::Data.SystemMailData system = this.ReportMail.System;
			// The Title table is indexed by the subtype's numeric value; the cases below replace
			// or format this title.
			this.Nickname = (string)global::Language.Types_Of_System_Messages.Title[(int)system.SubType];
			switch (system.SubType)
			{
			case global::Braredex.Vikings.Server.API.SystemMailType.AllianceHero:
				// AllianceHero takes its title from slot 30 instead of its own subtype slot;
				// SystemMessageText does the same for the message.
				this.Nickname = (string)global::Language.Types_Of_System_Messages.Title[30];
				break;
			case global::Braredex.Vikings.Server.API.SystemMailType.AcceptedIntoAlliance:
				// The table title is used as a format string, with the user's name as argument 0.
				this.Nickname = string.Format(this.Nickname, global::DataHelper.GetUserName(system.User));
				break;
			case global::Braredex.Vikings.Server.API.SystemMailType.StageCompetition:
				this.Nickname = string.Format(this.Nickname, system.StageCompetitionMessage.CurrentStageId);
				break;
			case global::Braredex.Vikings.Server.API.SystemMailType.PointCaptured:
				// Cove locations keep the table title. Elsewhere the title uses the Success string
				// when the capturing user is the current player and the Capture string otherwise.
				if (this.ReportMail.System.LocationType != global::Braredex.Vikings.Server.API.Dictionary.LocationType.Cove)
				{
					this.Nickname = ((this.ReportMail.System.User.Id == global::CoreBase.Game.User.Id) ? global::Language.ReportsMoreDetailed_Dialogs.Success : global::Language.ReportsMoreDetailed_Dialogs.Capture);
				}
				break;
			case global::Braredex.Vikings.Server.API.SystemMailType.PointLost:
				if (this.ReportMail.System.LocationType != global::Braredex.Vikings.Server.API.Dictionary.LocationType.Cove)
				{
					// Non-Cove losses use the Fail string no matter who held the point.
					this.Nickname = global::Language.ReportsMoreDetailed_Dialogs.Fail;
				}
				break;
			}
			// Preview text is built only for system mail.
			this.LastMessage = this.SystemMessageText(system);
		}
		base.UpdateDateTime();
		// The unread state is copied from the base mail on every update.
		this.Unread = this.Mail.Unread;
		// The icon is chosen by system subtype, and subtypes that share a symbol share a case. Any
		// subtype with no case here gets the generic mail icon.
		switch (this.ReportMail.System.SubType)
		{
		case global::Braredex.Vikings.Server.API.SystemMailType.Compensation:
		case global::Braredex.Vikings.Server.API.SystemMailType.Captcha:
			this.Icon = "icon_85_message_support";
			break;
		case global::Braredex.Vikings.Server.API.SystemMailType.InvitationToAlliance:
			this.Icon = "icon_44_rasformirovat_alliance";
			break;
		case global::Braredex.Vikings.Server.API.SystemMailType.KickedFromAlliance:
			this.Icon = "icon_36_getout_klan";
			break;
		case global::Braredex.Vikings.Server.API.SystemMailType.AcceptRequestToAlliance:
			this.Icon = "icon_42_priziv_v_alliance";
			break;
		case global::Braredex.Vikings.Server.API.SystemMailType.RejectRequestFromAlliance:
			this.Icon = "icon_36_getout_klan";
			break;
		case global::Braredex.Vikings.Server.API.SystemMailType.PassedAllianceLeadership:
			this.Icon = "icon_43_peredacha_liderstva";
			break;
		case global::Braredex.Vikings.Server.API.SystemMailType.SMSAll:
			this.Icon = "icon_35_sms_all";
			break;
		case global::Braredex.Vikings.Server.API.SystemMailType.AllianceRedistribute:
			this.Icon = "icon_36_getout_klan";
			break;
		case global::Braredex.Vikings.Server.API.SystemMailType.AcceptedIntoAlliance:
		case global::Braredex.Vikings.Server.API.SystemMailType.InvitationAllianceHero:
			this.Icon = "icon_36_getout_klan";
			break;
		case global::Braredex.Vikings.Server.API.SystemMailType.AllianceJoinRequested:
			this.Icon = "icon_37_zajavki_na_vstuplenie";
			break;
		case global::Braredex.Vikings.Server.API.SystemMailType.AllianceLeadershipInvitationSent:
			this.Icon = "icon_43_peredacha_liderstva";
			break;
		case global::Braredex.Vikings.Server.API.SystemMailType.AllianceWall:
			this.Icon = "icon_32_stena_klana";
			break;
		case global::Braredex.Vikings.Server.API.SystemMailType.AllianceAutoJoinSetTurnOff:
		case global::Braredex.Vikings.Server.API.SystemMailType.AllianceAutoJoinSetTurnOn:
			this.Icon = "icon_37_zajavki_na_vstuplenie";
			break;
		default:
			this.Icon = "icon_64_mail";
			break;
		}
	}

	/// <summary>
	/// Returns the preview text for a system mail. UpdateData passes ReportMail.System, so msg and
	/// system below are the same object.
	/// </summary>
	private string SystemMessageText(global::Data.SystemMailData msg)
	{
		// The starting template is the localized Message entry for the subtype's numeric value.
		// SimpleJSON nodes convert to and from string, which is why format results and plain
		// strings can be assigned back to jsonnode.
		SimpleJson.JSONNode jsonnode = global::Language.Types_Of_System_Messages.Message[(int)msg.SubType];
		if (msg.SubType == global::Braredex.Vikings.Server.API.SystemMailType.AllianceHero)
		{
			jsonnode = global::Language.Types_Of_System_Messages.Message[30];
		}
		// When the table has no entry for the subtype, the result is empty, even for subtypes
		// below that would have used text sent with the mail instead.
		if (jsonnode == null)
		{
			return string.Empty;
		}
		global::Data.SystemMailData system = this.ReportMail.System;
		switch (msg.SubType)
		{
		case global::Braredex.Vikings.Server.API.SystemMailType.Compensation:
		case global::Braredex.Vikings.Server.API.SystemMailType.Captcha:
			// Compensation and Captcha show the title sent with the mail rather than the template.
			jsonnode = system.Title;
			break;
		case global::Braredex.Vikings.Server.API.SystemMailType.AcceptedIntoAlliance:
		case global::Braredex.Vikings.Server.API.SystemMailType.InvitationAllianceHero:
		case global::Braredex.Vikings.Server.API.SystemMailType.AllianceJoinRequested:
		{
			// The alliance for the label is the mail's own alliance when it has a positive id,
			// otherwise the user's alliance, otherwise none. It is shown as "[tag] name", or as an
			// empty string when no alliance is found.
			global::Data.AllianceData allianceData = (system.Alliance != null && system.Alliance.Id > 0) ? system.Alliance : ((system.User != null) ? system.User.Alliance : null);
			jsonnode = string.Format(jsonnode, new object[]
			{
				global::DataHelper.GetUserName(system.User),
				(allianceData != null) ? ("[" + allianceData.Tag + "] " + allianceData.Name) : string.Empty
			});
			break;
		}
		case global::Braredex.Vikings.Server.API.SystemMailType.AllianceLeadershipInvitationSent:
		case global::Braredex.Vikings.Server.API.SystemMailType.AllianceWall:
			// Argument 0 is the user's display name from DataHelper.
			jsonnode = string.Format(jsonnode, new object[]
			{
				global::DataHelper.GetUserName(system.User)
			});
			break;
		case global::Braredex.Vikings.Server.API.SystemMailType.InvitationToAlliance:
		case global::Braredex.Vikings.Server.API.SystemMailType.KickedFromAlliance:
		case global::Braredex.Vikings.Server.API.SystemMailType.AcceptRequestToAlliance:
		case global::Braredex.Vikings.Server.API.SystemMailType.AllianceRedistribute:
		{
			global::Data.AllianceData allianceData = (system.Alliance != null && system.Alliance.Id > 0) ? system.Alliance : ((system.User != null) ? system.User.Alliance : null);
			jsonnode = string.Format(jsonnode, new object[]
			{
				(allianceData != null) ? ("[" + allianceData.Tag + "] " + allianceData.Name) : string.Empty
			});
			break;
		}
		case global::Braredex.Vikings.Server.API.SystemMailType.RejectRequestFromAlliance:
		{
			// This case reads the user's alliance directly and uses a dedicated rejection string
			// instead of the table template.
			global::Data.AllianceData allianceData = system.User.Alliance;
			string arg = "[" + allianceData.Tag + "] " + allianceData.Name;
			jsonnode = string.Format(global::Language.MailMoreDetailed_Dialogs.YourRequestForJoiningClanBeenRejected, arg);
			break;
		}
		case global::Braredex.Vikings.Server.API.SystemMailType.PassedAllianceLeadership:
		{
			// Uses the mail's own alliance, with no fallback.
			global::Data.AllianceData allianceData = system.Alliance;
			jsonnode = string.Format(jsonnode, new object[]
			{
				"[" + allianceData.Tag + "] " + allianceData.Name
			});
			break;
		}
		case global::Braredex.Vikings.Server.API.SystemMailType.SMSAll:
			// SMSAll shows the mail's title, as the Compensation case does.
			jsonnode = msg.Title;
			break;
		case global::Braredex.Vikings.Server.API.SystemMailType.AllianceAutoJoinSetTurnOff:
		{
			global::Data.AllianceData allianceData = (system.Alliance != null && system.Alliance.Id > 0) ? system.Alliance : ((system.User != null) ? system.User.Alliance : null);
			jsonnode = string.Format(jsonnode, new object[]
			{
				(allianceData != null) ? ("[" + allianceData.Tag + "] " + allianceData.Name) : string.Empty
			});
			break;
		}
		case global::Braredex.Vikings.Server.API.SystemMailType.AllianceAutoJoinSetTurnOn:
			jsonnode = string.Format(jsonnode, new object[]
			{
				global::DataHelper.GetUserName(system.User)
			});
			break;
		case global::Braredex.Vikings.Server.API.SystemMailType.DailyCompetition:
			// Daily and weekly results pass the points rounded to a whole number, then the place
			// and the caption. Math.Round rounds halves to even, so 12.5 points shows as 12.
			jsonnode = string.Format(jsonnode, new object[]
			{
				System.Math.Round((double)system.CompetitionMessage.Points),
				system.CompetitionMessage.Place,
				system.CompetitionMessage.GetCaption()
			});
			break;
		case global::Braredex.Vikings.Server.API.SystemMailType.DailyCompetitionNoRewards:
			// No-reward results put the caption first and the rounded points second, formatted
			// with a comma separator by Helper.FormatNumberWithSeparator.
			jsonnode = string.Format(jsonnode, new object[]
			{
				system.CompetitionMessage.GetCaption(),
				global::Helper.FormatNumberWithSeparator(System.Math.Round((double)system.CompetitionMessage.Points), ",", false)
			});
			break;
		case global::Braredex.Vikings.Server.API.SystemMailType.WeeklyCompetition:
			jsonnode = string.Format(jsonnode, new object[]
			{
				System.Math.Round((double)system.CompetitionMessage.Points),
				system.CompetitionMessage.Place,
				system.CompetitionMessage.GetCaption()
			});
			break;
		case global::Braredex.Vikings.Server.API.SystemMailType.WeeklyCompetitionNoRewards:
			jsonnode = string.Format(jsonnode, new object[]
			{
				system.CompetitionMessage.GetCaption(),
				global::Helper.FormatNumberWithSeparator(System.Math.Round((double)system.CompetitionMessage.Points), ",", false)
			});
			break;
		case global::Braredex.Vikings.Server.API.SystemMailType.DailyCompetitionStarted:
		case global::Braredex.Vikings.Server.API.SystemMailType.WeeklyCompetitionStarted:
			jsonnode = string.Format(jsonnode, new object[]
			{
				system.CompetitionMessage.GetCaption(),
				global::Helper.FormatNumberWithSeparator(System.Math.Round((double)system.CompetitionMessage.Points), ",", false)
			});
			break;
		case global::Braredex.Vikings.Server.API.SystemMailType.CheckPointCompetitionStarted:
		case global::Braredex.Vikings.Server.API.SystemMailType.CheckPointCompetitionFinished:
			// Checkpoint messages add the checkpoint id as a third argument, formatted the same
			// way as the points.
			jsonnode = string.Format(jsonnode, new object[]
			{
				system.CompetitionMessage.GetCaption(),
				global::Helper.FormatNumberWithSeparator(System.Math.Round((double)system.CompetitionMessage.Points), ",", false),
				global::Helper.FormatNumberWithSeparator((double)system.CompetitionMessage.CheckPointId, ",", false)
			});
			break;
		case global::Braredex.Vikings.Server.API.SystemMailType.Premium:
		case global::Braredex.Vikings.Server.API.SystemMailType.AllianceHero:
		case global::Braredex.Vikings.Server.API.SystemMailType.PremiumDiscount:
			// Premium and AllianceHero mail are filled from the competition data in the same order
			// as competition results.
			jsonnode = string.Format(jsonnode, new object[]
			{
				System.Math.Round((double)system.CompetitionMessage.Points),
				system.CompetitionMessage.Place,
				system.CompetitionMessage.GetCaption()
			});
			break;
		case global::Braredex.Vikings.Server.API.SystemMailType.PremiumGold:
		case global::Braredex.Vikings.Server.API.SystemMailType.PremiumDiamond:
			jsonnode = string.Format(jsonnode, new object[]
			{
				System.Math.Round((double)system.CompetitionMessage.Points),
				system.CompetitionMessage.Place,
				system.CompetitionMessage.GetCaption()
			});
			break;
		case global::Braredex.Vikings.Server.API.SystemMailType.StageCompetition:
		{
			int currentStageId = system.StageCompetitionMessage.CurrentStageId;
			// The victory or defeat text is chosen by IsOwnVictoryInStage for the current stage
			// id, which is also the format argument.
			string msg2 = system.StageCompetitionMessage.IsOwnVictoryInStage(currentStageId) ? global::Language.KingdomsWar.SystemMessageDescriptionKvk2_Victory : global::Language.KingdomsWar.SystemMessageDescriptionKvk2_Defeat;
			jsonnode = string.Format(msg2, currentStageId);
			break;
		}
		// These subtypes keep the table template unformatted.
		case global::Braredex.Vikings.Server.API.SystemMailType.WonderCaptured:
		case global::Braredex.Vikings.Server.API.SystemMailType.WonderLost:
			break;
		case global::Braredex.Vikings.Server.API.SystemMailType.PointCaptured:
			// Cove points keep the template as it is. Elsewhere the wording depends on whether the
			// capturing user is the current player, and both forms receive the location name and
			// the capturer's name.
			if (system.LocationType != global::Braredex.Vikings.Server.API.Dictionary.LocationType.Cove)
			{
				string arg2;
				if (system.User.Id == global::CoreBase.Game.User.Id)
				{
					arg2 = global::Language.EmperorKingdom.Report_YouCaptured;
				}
				else
				{
					arg2 = global::Language.EmperorKingdom.Report_YourMembersCartured;
				}
				jsonnode = string.Format(arg2, (string)global::Language.Locations.Name[(int)system.LocationType], system.User.Name);
			}
			break;
		case global::Braredex.Vikings.Server.API.SystemMailType.PointLost:
			if (system.LocationType != global::Braredex.Vikings.Server.API.Dictionary.LocationType.Cove)
			{
				// Ownership is judged by the previous owner id, not by the mail's user.
				bool arg3 = system.PrevOwnerId == global::CoreBase.Game.User.Id;
				string arg2 = (arg3 ? global::Language.EmperorKingdom.Report_YouNotKeep : global::Language.EmperorKingdom.YourClansmanCouldntHold);
				jsonnode = string.Format(arg2, (string)global::Language.Locations.Name[(int)system.LocationType]);
			}
			break;
		case global::Braredex.Vikings.Server.API.SystemMailType.WonderChangedState:
		{
			// Open is used for any state other than Siege or UnderProtection.
			string arg4 = global::Language.Locations_Dialog.Open;
			if (system.WonderState == global::Braredex.Vikings.Server.API.Dictionary.WonderLocationState.Siege)
			{
				arg4 = global::Language.Locations_Dialog.Siege;
			}
			else if (system.WonderState == global::Braredex.Vikings.Server.API.Dictionary.WonderLocationState.UnderProtection)
			{
				arg4 = global::Language.Locations_Dialog.UnderProtection;
			}
			jsonnode = string.Format(jsonnode, new object[]
			{
				arg4
			});
			break;
		}
		case global::Braredex.Vikings.Server.API.SystemMailType.DignityGained:
			// Dignity titles are looked up by DignityId here, while DignityEffectLost uses
			// EffectDignityId in a different title table.
			jsonnode = string.Format(jsonnode, new object[]
			{
				global::Language.PlaceOfPower_Title_Dialog.Titles_Name[(int)system.DignityId].Value
			});
			break;
		case global::Braredex.Vikings.Server.API.SystemMailType.DignityEffectLost:
			jsonnode = string.Format(jsonnode, new object[]
			{
				global::Language.EmperorKingdom.Titles_Name[system.EffectDignityId].Value
			});
			break;
		case global::Braredex.Vikings.Server.API.SystemMailType.BindAccount:
		{
			// The social manager turns the bound social service into a display name.
			string socialName = global::CoreBase.Game.SocialManager.GetSocialName(system.SocialService);
			jsonnode = string.Format(jsonnode, new object[]
			{
				socialName
			});
			break;
		}
		case global::Braredex.Vikings.Server.API.SystemMailType.IapDecline:
		case global::Braredex.Vikings.Server.API.SystemMailType.IapClose:
			break;
		case global::Braredex.Vikings.Server.API.SystemMailType.PassedAllianceLeadershipFromHero:
			jsonnode = string.Format(jsonnode, new object[]
			{
				global::DataHelper.GetUserName(system.User)
			});
			break;
		case global::Braredex.Vikings.Server.API.SystemMailType.AllianceCraftLocalResult:
		{
			// The recipe name comes from the alliance city recipe dictionary. The template is read
			// again from the table and "[-]" is appended, which in NGUI markup closes the last
			// colour tag.
			string str = global::CoreBase.Game.Dictionary.AllianceCityRecipes[system.RecipeId].Armor.Name;
			jsonnode = string.Format((string)global::Language.Types_Of_System_Messages.Message[(int)system.SubType] + "[-]", str);
			break;
		}
		case global::Braredex.Vikings.Server.API.SystemMailType.WonderProtectionRestore:
			// Only Royal Tower restores get the location and user names; other locations keep the
			// template unformatted.
			if (system.LocationType == global::Braredex.Vikings.Server.API.Dictionary.LocationType.RoyalTower)
			{
				jsonnode = string.Format(jsonnode, new object[]
				{
					(string)global::Language.Locations.Name[(int)system.LocationType],
					global::DataHelper.GetUserName(system.User)
				});
			}
			break;
		case global::Braredex.Vikings.Server.API.SystemMailType.WonderPrivilegesDepleted:
		case global::Braredex.Vikings.Server.API.SystemMailType.WonderUpgradeConstructionStarted:
		case global::Braredex.Vikings.Server.API.SystemMailType.WonderUpgradeConstructionCompleted:
		case global::Braredex.Vikings.Server.API.SystemMailType.WonderWallUpgradeConstructionStarted:
			break;
		default:
			// Any other subtype shows the message text sent with the mail.
			jsonnode = system.Message;
			break;
		}
		return jsonnode;
	}

	private readonly EZData.Property<string> _privateIconProperty = new EZData.Property<string>();
}
