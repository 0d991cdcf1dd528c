/*
 * Supplies the translated text for a statistics screen about resources produced, spent and stolen.
 * Each property reads one fixed key from Language.listId on every access and casts the entry to a
 * string, so no state is kept between reads.
 */
using SimpleJson;

public class XStronghold_Statistics_Looted_Screen
{
	/// <summary>
	/// Food, Metal, Silver, Stone and Wood use the block id2877 to id2881, not the keys of the
	/// same-named properties on the help-by-resources screen.
	/// </summary>
	public string Food
	{
		get
		{
			return (string)Language.listId["id2879"];
		}
	}

	public string Metal
	{
		get
		{
			return (string)Language.listId["id2880"];
		}
	}

	public string Produced
	{
		get
		{
			return (string)Language.listId["id2889"];
		}
	}

	public string ProducedInCity
	{
		get
		{
			return (string)Language.listId["id2885"];
		}
	}

	public string ProducedInPlayersCity
	{
		get
		{
			return (string)Language.listId["id2891"];
		}
	}

	public string ProducedInResourceLocations
	{
		get
		{
			return (string)Language.listId["id2892"];
		}
	}

	public string ProducedResourceInResourceLocations
	{
		get
		{
			return (string)Language.listId["id2886"];
		}
	}

	/// <summary>
	/// ProducedResources (id2556) and SpentResources (id2560) sit far from the id2885 to id2896
	/// block used by most other properties here, so they are separate texts from Produced and
	/// Spent.
	/// </summary>
	public string ProducedResources
	{
		get
		{
			return (string)Language.listId["id2556"];
		}
	}

	public string Silver
	{
		get
		{
			return (string)Language.listId["id2881"];
		}
	}

	public string Spent
	{
		get
		{
			return (string)Language.listId["id2890"];
		}
	}

	public string SpentResources
	{
		get
		{
			return (string)Language.listId["id2560"];
		}
	}

	public string SpentTimeOnProduction
	{
		get
		{
			return (string)Language.listId["id2896"];
		}
	}

	public string StolenFromCitiesOfOtherPlayers
	{
		get
		{
			return (string)Language.listId["id2893"];
		}
	}

	public string StolenFromPlayersCity
	{
		get
		{
			return (string)Language.listId["id2894"];
		}
	}

	public string StolenResourcesFromMyCity
	{
		get
		{
			return (string)Language.listId["id2888"];
		}
	}

	public string StolenResourcesFromOtherCities
	{
		get
		{
			return (string)Language.listId["id2887"];
		}
	}

	public string Stone
	{
		get
		{
			return (string)Language.listId["id2877"];
		}
	}

	public string TotalTimeSpentOnProductionInResourceLocations
	{
		get
		{
			return (string)Language.listId["id2895"];
		}
	}

	public string Win_Name
	{
		get
		{
			return (string)Language.listId["id2912"];
		}
	}

	public string Wood
	{
		get
		{
			return (string)Language.listId["id2878"];
		}
	}
}
