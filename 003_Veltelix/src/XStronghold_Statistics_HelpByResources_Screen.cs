/*
 * Supplies the translated text for a screen of statistics about resources given and received as
 * help. Each property looks up one fixed key in the shared Language.listId table and casts the
 * entry to a string. Nothing is cached, so every read sees the table's current contents, and the
 * class holds no state of its own.
 */
using SimpleJson;

public class XStronghold_Statistics_HelpByResources_Screen
{
	/// <summary>
	/// The five resource names here use keys id2567 to id2571, which differ from the resource keys
	/// on the looted screen, so editing the text of one screen's resource names does not change the
	/// other's.
	/// </summary>
	public string Food
	{
		get
		{
			return (string)Language.listId["id2567"];
		}
	}

	public string Metal
	{
		get
		{
			return (string)Language.listId["id2571"];
		}
	}

	public string ProvidedHelpToClan
	{
		get
		{
			return (string)Language.listId["id2835"];
		}
	}

	public string RatioOfRequestedProvidedHelp
	{
		get
		{
			return (string)Language.listId["id2836"];
		}
	}

	public string RatioOfSentReceivedResources
	{
		get
		{
			return (string)Language.listId["id2839"];
		}
	}

	public string ReceivedFromOtherPlayers
	{
		get
		{
			return (string)Language.listId["id2566"];
		}
	}

	public string ReceivedResourcesFromAllies
	{
		get
		{
			return (string)Language.listId["id2838"];
		}
	}

	public string ReceivedResourseAsHelp
	{
		get
		{
			return (string)Language.listId["id2883"];
		}
	}

	public string RequestedHelpOfClan
	{
		get
		{
			return (string)Language.listId["id2834"];
		}
	}

	public string SentResourcesToAllies
	{
		get
		{
			return (string)Language.listId["id2837"];
		}
	}

	public string SentResourseAsHelp
	{
		get
		{
			return (string)Language.listId["id2882"];
		}
	}

	public string SentToOtherPlayers
	{
		get
		{
			return (string)Language.listId["id2565"];
		}
	}

	public string Silver
	{
		get
		{
			return (string)Language.listId["id2570"];
		}
	}

	public string Stone
	{
		get
		{
			return (string)Language.listId["id2569"];
		}
	}

	public string Wood
	{
		get
		{
			return (string)Language.listId["id2568"];
		}
	}
}
