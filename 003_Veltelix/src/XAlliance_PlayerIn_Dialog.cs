/// <summary>
/// Supplies the localized captions for the dialog a player sees inside their own clan, with one
/// read-only property per caption. Each string property looks up a fixed key in Language.listId on
/// every read, so it returns whatever that table holds when it is called and keeps nothing itself.
/// The two position lists work differently. On first read, each builds a SimpleJson.JSONArray,
/// fills it through Language.AddRange from a comma-separated key list, and returns that same array
/// on every later read.
/// </summary>
public class XAlliance_PlayerIn_Dialog
{
	public string AllLanguages
	{
		get
		{
			return Language.listId["id16543"];
		}
	}

	public string ApplicationsForMembership
	{
		get
		{
			return Language.listId["id2130"];
		}
	}

	public string BattlesOfClanParticipants
	{
		get
		{
			return Language.listId["id2076"];
		}
	}

	public string ChangeDescription
	{
		get
		{
			return Language.listId["id2134"];
		}
	}

	public string ChangeEmblem
	{
		get
		{
			return Language.listId["id2133"];
		}
	}

	public string ChangeName
	{
		get
		{
			return Language.listId["id2132"];
		}
	}

	public string ChangingPositions
	{
		get
		{
			return Language.listId["id8233"];
		}
	}

	public string ChooseTitleForThisJarl
	{
		get
		{
			return Language.listId["id8234"];
		}
	}

	public string ClanTypeCaption
	{
		get
		{
			return Language.listId["id16544"];
		}
	}

	public string ClanTypeCaption_Any
	{
		get
		{
			return Language.listId["id16545"];
		}
	}

	public string Description
	{
		get
		{
			return Language.listId["id12030"];
		}
	}

	public string DisbandClan
	{
		get
		{
			return Language.listId["id2136"];
		}
	}

	public string EditClanEmblem
	{
		get
		{
			return Language.listId["id2157"];
		}
	}

	public string EnlistmentToClan
	{
		get
		{
			return Language.listId["id2129"];
		}
	}

	public string HelpOfClanParticipants
	{
		get
		{
			return Language.listId["id2077"];
		}
	}

	public string LeaderOfClan
	{
		get
		{
			return Language.listId["id2070"];
		}
	}

	/// <summary>
	/// Only the caption comes back; the length this name mentions is not checked anywhere in this
	/// class.
	/// </summary>
	public string Max500Characters
	{
		get
		{
			return Language.listId["id13750"];
		}
	}

	public string MaxLengthOfMessage150Symbols
	{
		get
		{
			return Language.listId["id2920"];
		}
	}

	public string MaxMessageSize120characters
	{
		get
		{
			return Language.listId["id2085"];
		}
	}

	public string MenuOfClan
	{
		get
		{
			return Language.listId["id2073"];
		}
	}

	public string MessageToAllClanParticipants
	{
		get
		{
			return Language.listId["id2078"];
		}
	}

	public string NoApplications
	{
		get
		{
			return Language.listId["id2851"];
		}
	}

	public string NoRequests
	{
		get
		{
			return Language.listId["id18349"];
		}
	}

	public string Participants
	{
		get
		{
			return Language.listId["id2072"];
		}
	}

	public SimpleJson.JSONArray Positions
	{
		get
		{
			// A non-null field means the array was already built, so this returns the same
			// instance without refilling it. Every caller shares that one object and sees any
			// change another caller makes to it.
			if (_Positions != null)
			{
				return _Positions;
			}
			_Positions = new SimpleJson.JSONArray();
			// The key string names six ids. The array and the whole list go to Language.AddRange
			// in one call, so the key list is split into separate keys there, not here.
			Language.AddRange(_Positions, "id2123,id2124,id2125,id2126,id2127,id2128");
			return _Positions;
		}
	}

	public SimpleJson.JSONArray Positions_Plural
	{
		get
		{
			if (_Positions_Plural != null)
			{
				return _Positions_Plural;
			}
			_Positions_Plural = new SimpleJson.JSONArray();
			// Built the same way as Positions, but from its own six keys and cached in its own
			// field, so the two lists stay separate.
			Language.AddRange(_Positions_Plural, "id6078,id6079,id6110,id6111,id6112,id6113");
			return _Positions_Plural;
		}
	}

	public string Power
	{
		get
		{
			return Language.listId["id2071"];
		}
	}

	public string QuitClan
	{
		get
		{
			return Language.listId["id2079"];
		}
	}

	public string SendMessageToClanChief
	{
		get
		{
			return Language.listId["id12890"];
		}
	}

	public string SentInvitations
	{
		get
		{
			return Language.listId["id2131"];
		}
	}

	public string ShowMoreClans
	{
		get
		{
			return Language.listId["id640"];
		}
	}

	public string Statistics
	{
		get
		{
			return Language.listId["id2075"];
		}
	}

	public string Tab_ClanMembers
	{
		get
		{
			return Language.listId["id2067"];
		}
	}

	public string Tab_ListOfClans
	{
		get
		{
			return Language.listId["id2069"];
		}
	}

	public string Tab_Management
	{
		get
		{
			return Language.listId["id2068"];
		}
	}

	public string Tab_MyClan
	{
		get
		{
			return Language.listId["id2066"];
		}
	}

	public string TransferPower
	{
		get
		{
			return Language.listId["id2135"];
		}
	}

	public string WallOfClan
	{
		get
		{
			return Language.listId["id2081"];
		}
	}

	public string WallWithPosts
	{
		get
		{
			return Language.listId["id2074"];
		}
	}

	public string WithHelpOfItemChangeClanEmblemYouCanChangeYourClanEmblem
	{
		get
		{
			return Language.listId["id2158"];
		}
	}

	public string WriteMessage
	{
		get
		{
			return Language.listId["id2084"];
		}
	}

	public string YouCanLeaveClanAnyMoment_Text
	{
		get
		{
			return Language.listId["id13689"];
		}
	}

	public string YouHaveToEnterAtLeast2Symbols
	{
		get
		{
			return Language.listId["id2867"];
		}
	}

	/// <summary>
	/// Cache behind Positions. It is null until the first read, and nothing in this class clears it
	/// afterwards. Unlike the string properties, which look up their text again on each read, this
	/// list is not rebuilt once it exists.
	/// </summary>
	private SimpleJson.JSONArray _Positions;

	/// <summary>
	/// Cache behind Positions_Plural, filled and kept under the same rule as _Positions.
	/// </summary>
	private SimpleJson.JSONArray _Positions_Plural;
}
