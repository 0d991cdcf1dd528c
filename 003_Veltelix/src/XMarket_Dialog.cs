/// <summary>
/// Exposes localized texts for the market dialog as read-only string properties, each reading one
/// fixed key from Language.listId on every access, with the same string cast and no caching.
/// </summary>
public class XMarket_Dialog
{
	public string ForChosenCriteriaNotFoundAnyClanMember { get { return (string)Language.listId["id2917"]; } }

	public string HelpClanParticipants { get { return (string)Language.listId["id2400"]; } }

	public string ImproveMarketToSendMoreResources { get { return (string)Language.listId["id1193"]; } }

	public string MarchTime { get { return (string)Language.listId["id1189"]; } }

	/// <summary>
	/// This property and ForChosenCriteriaNotFoundAnyClanMember read different keys, so editing the
	/// text behind one leaves the other unchanged.
	/// </summary>
	public string NoClanMemberFound { get { return (string)Language.listId["id7723"]; } }

	public string Player { get { return (string)Language.listId["id2402"]; } }

	public string ReachedMaxNumberOfTradingCaravansSentAtTheSameTime { get { return (string)Language.listId["id2816"]; } }

	/// <summary>
	/// Renaming a property here does not change the text it returns; only the key string selects
	/// the entry.
	/// </summary>
	public string Tab_Info { get { return (string)Language.listId["id1183"]; } }

	public string Tab_ResoursesHelp { get { return (string)Language.listId["id1184"]; } }

	public string Tax30 { get { return (string)Language.listId["id1191"]; } }

	public string ToSend { get { return (string)Language.listId["id1192"]; } }

	public string TotalSelected { get { return (string)Language.listId["id1190"]; } }

	public string TransferOfResourcesIsOnlyBetweenOneClanParticipantsCurrentlyYouArentInClanButYouCanCreateYourOwnOrJoinExisting { get { return (string)Language.listId["id2401"]; } }

	public string YouSendResourcesToPlayer { get { return (string)Language.listId["id1188"]; } }
}
