/*
 * Supplies the text for an embassy dialog by reading fixed keys from the shared Language.listId
 * table and casting each entry to string on every read. The class holds no state, so the table has
 * to be filled before any getter runs.
 */
using System.Runtime.CompilerServices;

public class XEmbassy_Dialog
{
	public XEmbassy_Dialog()
	{
	}

	public string City
	{
		get
		{
			return (string)Language.listId["id2391"];
		}
	}

	public string Connected_Win_Name
	{
		get
		{
			return (string)Language.listId["id2390"];
		}
	}

	public string ForcesInReinforcements
	{
		get
		{
			return (string)Language.listId["id2395"];
		}
	}

	public string Hero
	{
		get
		{
			return (string)Language.listId["id2392"];
		}
	}

	/// <summary>
	/// HeroIsMissing and NoReinforcements read keys far from the id2384 to id2395 run that the
	/// other labels use, so they are edited separately.
	/// </summary>
	public string HeroIsMissing
	{
		get
		{
			return (string)Language.listId["id216"];
		}
	}

	public string MembersOfReinforcement
	{
		get
		{
			return (string)Language.listId["id2394"];
		}
	}

	public string NoReinforcements
	{
		get
		{
			return (string)Language.listId["id1795"];
		}
	}

	public string Player
	{
		get
		{
			return (string)Language.listId["id2387"];
		}
	}

	public string Power
	{
		get
		{
			return (string)Language.listId["id2386"];
		}
	}

	public string Tab_Info
	{
		get
		{
			return (string)Language.listId["id2384"];
		}
	}

	public string Tab_ReadyForOnslaught
	{
		get
		{
			return (string)Language.listId["id6247"];
		}
	}

	public string Tab_Reinforcements
	{
		get
		{
			return (string)Language.listId["id2385"];
		}
	}

	public string TotalForcesReadyForOnslaught
	{
		get
		{
			return (string)Language.listId["id6248"];
		}
	}

	public string TotalNumberOfForcesInReinforcements
	{
		get
		{
			return (string)Language.listId["id2389"];
		}
	}

	public string TownCannotHostSelectedNumberWarriors
	{
		get
		{
			return (string)Language.listId["id11551"];
		}
	}

	/// <summary>
	/// The two capacity messages read neighbouring keys, id11551 and id11552, and the caller
	/// selects one by choosing the property.
	/// </summary>
	public string TownCannotHostSelectedNumberWarriors_Spaces
	{
		get
		{
			return (string)Language.listId["id11552"];
		}
	}

	public string Warriors
	{
		get
		{
			return (string)Language.listId["id2388"];
		}
	}
}
