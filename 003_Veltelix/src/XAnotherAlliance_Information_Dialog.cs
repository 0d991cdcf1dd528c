/// <summary>
/// Supplies the localized captions for the information dialog about another clan, one read-only
/// property per caption. Each getter looks up its own fixed key in Language.listId on every read
/// and caches nothing. LeaderOfClan, Power, Participants and Tab_ClanMembers repeat names from
/// XAlliance_PlayerIn_Dialog but use different keys here, so editing the table entry behind one
/// dialog's caption leaves the other's unchanged.
/// </summary>
public class XAnotherAlliance_Information_Dialog
{
	public string AtThisMomentClanStatisticsIsAbsent
	{
		get
		{
			return Language.listId["id3404"];
		}
	}

	public string ClanLanguage
	{
		get
		{
			return Language.listId["id16547"];
		}
	}

	public string LanguageOfClan
	{
		get
		{
			return Language.listId["id2212"];
		}
	}

	public string LeaderOfClan
	{
		get
		{
			return Language.listId["id2208"];
		}
	}

	public string Opened
	{
		get
		{
			return Language.listId["id2214"];
		}
	}

	public string Participants
	{
		get
		{
			return Language.listId["id2210"];
		}
	}

	public string PositionInRating
	{
		get
		{
			return Language.listId["id2213"];
		}
	}

	public string Power
	{
		get
		{
			return Language.listId["id2209"];
		}
	}

	public string StatisticsIsAbsent
	{
		get
		{
			return Language.listId["id3460"];
		}
	}

	public string Tab_ClanMembers
	{
		get
		{
			return Language.listId["id2189"];
		}
	}

	public string Tab_ClanWall
	{
		get
		{
			return Language.listId["id2188"];
		}
	}

	public string Tab_Info
	{
		get
		{
			return Language.listId["id2186"];
		}
	}

	public string Tab_Statistics
	{
		get
		{
			return Language.listId["id2187"];
		}
	}

	public string TypeOfClan
	{
		get
		{
			return Language.listId["id2211"];
		}
	}
}
