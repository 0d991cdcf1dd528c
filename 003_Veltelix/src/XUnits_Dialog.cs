/*
 * Supplies the translated text for the unit dialog: stat labels, training and dismissal messages,
 * and the list of unit type names. String properties look up a fixed key in Language.listId on
 * every access. UnitTypes builds a JSONArray through Language.AddRange on its first read and
 * returns that same cached instance afterwards.
 */
using SimpleJson;

public class XUnits_Dialog
{
	/// <summary>
	/// Stays null until UnitTypes is first read, and after that holds the array shared by all later
	/// reads on this instance.
	/// </summary>
	private JSONArray _UnitTypes;

	public string Attack
	{
		get
		{
			return (string)Language.listId["id908"];
		}
	}

	public string CantTrainByDonateNotEnoughMoney
	{
		get
		{
			return (string)Language.listId["id1997"];
		}
	}

	public string Capacity
	{
		get
		{
			return (string)Language.listId["id912"];
		}
	}

	public string Characteristics
	{
		get
		{
			return (string)Language.listId["id907"];
		}
	}

	public string Defence
	{
		get
		{
			return (string)Language.listId["id910"];
		}
	}

	public string DismissTroop
	{
		get
		{
			return (string)Language.listId["id1819"];
		}
	}

	public string FoodPerHour
	{
		get
		{
			return (string)Language.listId["id4993"];
		}
	}

	public string Health
	{
		get
		{
			return (string)Language.listId["id909"];
		}
	}

	public string ImpossibleAction
	{
		get
		{
			return (string)Language.listId["id1996"];
		}
	}

	public string Maintenance
	{
		get
		{
			return (string)Language.listId["id913"];
		}
	}

	public string RequirementsForTrainingWarrior
	{
		get
		{
			return (string)Language.listId["id3300"];
		}
	}

	public string SaveOnResourcesAndTime
	{
		get
		{
			return (string)Language.listId["id903"];
		}
	}

	public string Speed
	{
		get
		{
			return (string)Language.listId["id911"];
		}
	}

	public string Speed_KmPerHour
	{
		get
		{
			return (string)Language.listId["id1929"];
		}
	}

	public string StrongAgainst
	{
		get
		{
			return (string)Language.listId["id905"];
		}
	}

	public string TrainCost
	{
		get
		{
			return (string)Language.listId["id900"];
		}
	}

	public string TrainForResources
	{
		get
		{
			return (string)Language.listId["id902"];
		}
	}

	public string UnitsTrainingInProgress
	{
		get
		{
			return (string)Language.listId["id1064"];
		}
	}

	public string UnitType
	{
		get
		{
			return (string)Language.listId["id904"];
		}
	}

	public JSONArray UnitTypes
	{
		get
		{
			// Skipping the rebuild keeps the array returned to earlier callers identical to the
			// one later callers get.
			if (_UnitTypes != null)
			{
				return _UnitTypes;
			}
			_UnitTypes = new JSONArray();
			// There are seven keys. id856 comes first, followed by the consecutive run id1018 to
			// id1023, so the first unit type takes its text from a different part of the table.
			Language.AddRange(_UnitTypes, "id856,id1018,id1019,id1020,id1021,id1022,id1023");
			return _UnitTypes;
		}
	}

	/// <summary>
	/// StrongAgainst and WeekAgainst read neighbouring keys, id905 and id906.
	/// </summary>
	public string WeekAgainst
	{
		get
		{
			return (string)Language.listId["id906"];
		}
	}

	public string WinName_TrainSpeedUp
	{
		get
		{
			return (string)Language.listId["id1063"];
		}
	}

	/// <summary>
	/// The text for this long message lives under id1820, next to DismissTroop's id1819.
	/// </summary>
	public string YouCanDismissTroopsOfYourForcesLocatedInCityToReduceCostOfFoodSpentOnUpkeepOfYourArmy
	{
		get
		{
			return (string)Language.listId["id1820"];
		}
	}
}
