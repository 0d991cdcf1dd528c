/*
 * Carries structured payloads attached to chat messages, such as a shared mail report.
 * ChatMessageData either wraps received JSON or is built from a ReportMailData, storing a type tag
 * and a ReportMailSharedData under "rm". ReportMailSharedData copies the mail's key, group and
 * type, plus battle or monster details, into its own JSON. It keeps localized location names in a
 * separate dictionary that SerializeLanguages writes back to "ln" before output. It also composes
 * the chat line from color, url and underline markup.
 */
using System;
using System.Collections.Generic;
using SimpleJson;
using Braredex.Vikings.Server.API;

namespace Data
{
	public class ChatMessageData : BaseData
	{
		public ChatMessageData(JSONNode node) : base(node) {}

		/// <summary>
		/// Builds a shared report from an empty object; the private setters write the type and the
		/// report into the JSON and the typed cache.
		/// </summary>
		public ChatMessageData(ReportMailData mailData) : base(new JSONClass())
		{
			Type = ChatMessageDataType.ReportMailShared;
			ReportMail = new ReportMailSharedData(mailData);
		}

		public ChatMessageDataType Type
		{
			get { return (ChatMessageDataType) GetCachedInt("cht"); }
            private set { SetCached("cht", (int) value); }
		}

		public ReportMailSharedData ReportMail
		{
			get { return GetCached<ReportMailSharedData>("rm"); }
            private set { SetCached("rm", value); }
		}

		/// <summary>
		/// Writes the report's location names into the report's own node before serializing.
		/// </summary>
		public override string GetData()
		{
			if (ReportMail != null)
			{
				ReportMail.SerializeLanguages();
			}
			
			return base.GetData();
		}
	}

	public class ReportMailSharedData : BaseData
	{
		public const string USER_LINK   = "usr";
		public const string REPORT_LINK = "rpt";

		/// <summary>
		/// Loads "ln" into LocationNames only when it is a JSON object; otherwise LocationNames
		/// stays null and monster mails show the undefined marker as their location.
		/// </summary>
		public ReportMailSharedData(JSONNode data) : base(data)
		{
			if (data.ContainsKey("ln") && data["ln"] is JSONClass)
			{
				LocationNames = new Dictionary<string, string>();

				JSONNode names = data["ln"];
				var list = names.GetKeys();
				foreach (var key in list)
				{
					LocationNames[key] = names[key];
				}
			}
		}

		/// <summary>
		/// Chains to the JSON constructor with an empty object, so LocationNames starts null and is
		/// filled only for monster mails.
		/// </summary>
		public ReportMailSharedData( ReportMailData mail ) : this(new JSONClass())
		{
			MailKey = mail.Key;
			MailGroup = mail.Group;
			MailType = mail.Type;

			switch(mail.Type)
			{
			case Braredex.Vikings.Server.API.MailType.Battle:
				BattleMailType = mail.Battle.Type;
				BattleResultType = mail.Battle.ResultType;
				// The location comes from the mail's user, or from the reinforcement sender's user
				// when the mail's user is null.
				this.LocationData = (mail.User ?? mail.Reinforce.Sender.User).Location;
				break;
				
			case Braredex.Vikings.Server.API.MailType.MonsterInvasion:
			case Braredex.Vikings.Server.API.MailType.MonsterSacrifice:

				// Scales damage over max health to a percent and rounds it up. With floating-point
				// values, 1 damage against 5000 health is 0.02 percent, which Ceiling raises to 1,
				// so any positive damage counts as damaged.
				MonsterDamaged = Math.Ceiling(mail.Monster.Damage / mail.Monster.DictionaryInfo.MaxHealth * 100) != 0;
				// The monster counts as dead when damage reaches or exceeds its health.
				MonsterDied = mail.Monster.MonsterHealth - mail.Monster.Damage <= 0;
				LocationNames = mail.Monster.DictionaryInfo.Names;
			
				break;
			}
		}

		public string MailKey
		{
			get { return GetCachedString("mkk"); }
            private set { SetCached("mkk", value); }
		}

		public MailGroup MailGroup
		{
			get { return (MailGroup) GetCachedInt("mg"); }
            private set { SetCached("mg", (int) value); }
		}

		public MailType MailType
		{
			get { return (MailType) GetCachedInt("mt"); }
            private set { SetCached("mt", (int) value); }
		}

		public BattleMailType BattleMailType
		{
			get { return (BattleMailType) GetCachedInt("bmt"); }
            private set { SetCached("bmt", (int) value); }
		}

		public BattleResultType BattleResultType
		{
			get { return (BattleResultType) GetCachedInt("brt"); }
            private set { SetCached("brt", (int) value); }
		}

		public bool MonsterDamaged
		{
			get { return GetCachedBool("md"); }
			private set { SetCached("md", value); }
		}
		public bool MonsterDied
		{
			get { return GetCachedBool("mdd"); }
			private set { SetCached("mdd", value); }
		}

		public LocationData LocationData
		{
			get { return GetCached<LocationData>("l"); }
            private set { SetCached("l", value); }
		}

		public Dictionary<string, string> LocationNames { get; private set; }

		/// <summary>
		/// Refreshes "ln" before serializing, so changes to LocationNames are included.
		/// </summary>
		public override string GetData()
		{
			SerializeLanguages();
			return base.GetData();
		}

		/// <summary>
		/// Rebuilds "ln" from the dictionary on each call; when LocationNames is null, any existing
		/// "ln" is left untouched.
		/// </summary>
		public void SerializeLanguages()
		{
			if (LocationNames != null)
			{
				var names = new JSONClass();

				foreach (var item in LocationNames)
				{
					names[item.Key] = item.Value;
				}

				_data["ln"] = names;
			}
		}

		/// <summary>
		/// Builds the chat line from a link on the user's name in the given color and a white,
		/// underlined report link. The report link's caption joins the mail caption and the
		/// location name; both links then go into the localized template.
		/// </summary>
		public string GetMessage(string name, string nameColor)
		{
			string userLink = FormatLink(USER_LINK, nameColor, name);

			string mailCaption       = GetMailCaption();
			
			string locationName      = GetLocationName();
			string yourBattleCaption = string.Format(Language.ReportsMoreDetailed_Dialogs.YourSharedButtleReportShownChat_Parameter,
				mailCaption, locationName);

			string reportLink = AddUnderline(FormatLink(REPORT_LINK, "[FFFFFF]", yourBattleCaption));

			return string.Format(Language.ReportsMoreDetailed_Dialogs.YouSharedBattleReportClanChat, userLink,
				reportLink);
		}

		private string AddUnderline(string link)
		{
			return string.Format("[u]{0}[/u]", link);
		}

		private static string FormatLink(string url, string color, string caption)
		{
			// For example, FormatLink("rpt", "[FFFFFF]", "Raid") returns
			// [FFFFFF][url=rpt]Raid[/url][-].
			return string.Format("{0}[url={1}]{2}[/url][-]", color, url, caption);
		}

		private string GetMailCaption()
		{
			switch (MailType)
			{
				case Braredex.Vikings.Server.API.MailType.Battle:
				    bool isSuccessfulBattle = BattleResultType == BattleResultType.Success;
    				switch (BattleMailType)
					{
					case BattleMailType.SuccessfulAttack:
						return isSuccessfulBattle ? Language.Mail_Dialog.SuccessfulAttack : Language.Mail_Dialog.UnsuccessfulAttack;

					case BattleMailType.SuccessfulDefense:
						return isSuccessfulBattle ? Language.Mail_Dialog.SuccessfulDefense : Language.Mail_Dialog.UnsuccessfulDefense;

					case BattleMailType.SuccessfulScaut:
						return isSuccessfulBattle ? Language.Mail_Dialog.SuccessfulEspionage : Language.Mail_Dialog.UnsuccessfulEspionage;

					case BattleMailType.ScoutingDetected:
						return isSuccessfulBattle ? Language.Mail_Dialog.YouExposedEspionage : Language.Mail_Dialog.EnemySuccessfullyConductedEspionage;

					case BattleMailType.SuccessfulDevastation:
						return isSuccessfulBattle ? Language.Mail_Dialog.SuccessfulOnslaught : Language.Mail_Dialog.UnsuccessfulOnslaught;

					case BattleMailType.SuccessfulBattleInCapital:
						return isSuccessfulBattle ? Language.Mail_Dialog.SuccessfulDefense : Language.Mail_Dialog.UnsuccessfulDefense;
					}

					break;

				case Braredex.Vikings.Server.API.MailType.MonsterInvasion:
				case Braredex.Vikings.Server.API.MailType.MonsterSacrifice:
					if(MonsterDamaged == false)
						return Language.Mail_Dialog.UnsuccessfulAttack;

					// Invasions use the hero's wording and sacrifices the counselor's.
					HumanTextProvider m = MailType == Braredex.Vikings.Server.API.MailType.MonsterInvasion ? (HumanTextProvider) HeroTextProvider.Instance : CounselorTextProvider.Instance;

					return MonsterDied ? m.MonsterDestroedCaption : Language.Mail_Dialog.SuccessfulAttack;
			}

			return "@UNDEFINED@";
		}

		/// <summary>
		/// Battle mails name the location through LanguageHelper. Monster mails look up the current
		/// language in LocationNames and return the marker when it is missing.
		/// </summary>
		private string GetLocationName()
		{
			switch (MailType)
			{
				case Braredex.Vikings.Server.API.MailType.Battle:
					return LanguageHelper.GetLocationName(LocationData);

				case Braredex.Vikings.Server.API.MailType.MonsterInvasion:
				case Braredex.Vikings.Server.API.MailType.MonsterSacrifice:
					return LocationNames != null && LocationNames.ContainsKey(LanguageInitializer.currentLang) ? LocationNames[LanguageInitializer.currentLang] : "@UNDEFINED@";
			}

			return "@UNDEFINED@";
		}
					
	}
}
