/*
 * Supplies the translated text for the rating statistics screen, with each property reading one
 * key from the id2905 to id2909 block of Language.listId on every access.
 */
using SimpleJson;

public class XStronghold_Statistics_Rating_Screen
{
	public string CollectedResources
	{
		get
		{
			return (string)Language.listId["id2909"];
		}
	}

	public string DestroyedForces
	{
		get
		{
			return (string)Language.listId["id2906"];
		}
	}

	public string Power
	{
		get
		{
			return (string)Language.listId["id2905"];
		}
	}

	public string RatioOfKillsLossesOfWarriors
	{
		get
		{
			return (string)Language.listId["id2907"];
		}
	}

	public string SuccessfullyAttackedCities
	{
		get
		{
			return (string)Language.listId["id2908"];
		}
	}
}
