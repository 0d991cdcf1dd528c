/// <summary>
/// Supplies the bonus category names and per-stat bonus labels for the hero bonuses screen. Each
/// getter looks up a fixed key in Language.listId on every access and casts the entry to string.
/// The class holds no state, so reads can happen in any order and always reflect the table's
/// current contents.
/// </summary>
public class XPalaceWarrior_HeroBonuses_Screen
{
	public string AttackOfCavalry
	{
		get
		{
			return (string)Language.listId["id2622"];
		}
	}

	public string AttackOfForces
	{
		get
		{
			return (string)Language.listId["id2624"];
		}
	}

	public string CapacityOfForces
	{
		get
		{
			return (string)Language.listId["id2625"];
		}
	}

	public string CritOfHero
	{
		get
		{
			return (string)Language.listId["id2631"];
		}
	}

	public string DefenceOfInfantry
	{
		get
		{
			return (string)Language.listId["id2623"];
		}
	}

	/// <summary>
	/// The Economic and Military category labels have keys outside the block used by the per-stat
	/// labels.
	/// </summary>
	public string Economic
	{
		get
		{
			return (string)Language.listId["id2913"];
		}
	}

	public string MightOfHero
	{
		get
		{
			return (string)Language.listId["id2630"];
		}
	}

	public string Military
	{
		get
		{
			return (string)Language.listId["id2914"];
		}
	}

	public string PowerOfForces
	{
		get
		{
			return (string)Language.listId["id2621"];
		}
	}

	public string PowerOfHero
	{
		get
		{
			return (string)Language.listId["id2620"];
		}
	}

	public string SpeedOfConstruction
	{
		get
		{
			return (string)Language.listId["id2626"];
		}
	}

	public string SpeedOfCuring
	{
		get
		{
			return (string)Language.listId["id2633"];
		}
	}

	public string SpeedOfMarch
	{
		get
		{
			return (string)Language.listId["id2629"];
		}
	}

	public string SpeedOfResearches
	{
		get
		{
			return (string)Language.listId["id2627"];
		}
	}

	public string SpeedOfTraining
	{
		get
		{
			return (string)Language.listId["id2628"];
		}
	}

	/// <summary>
	/// Like the other labels, this returns the table text unformatted. Any value shown beside it
	/// comes from elsewhere.
	/// </summary>
	public string WeakeningDefenceOfMonster
	{
		get
		{
			return (string)Language.listId["id2632"];
		}
	}

	/// <summary>
	/// This title key is separate from the Win_Name keys of the other hero screens.
	/// </summary>
	public string Win_Name
	{
		get
		{
			return (string)Language.listId["id2634"];
		}
	}
}
