/*
 * Supplies the translated text for a statistics screen covering mixed counters such as time in
 * game, power, items, VIP and hero skills. Each property does a fresh lookup of a fixed key in
 * Language.listId and casts the result to a string. The class keeps no fields, so instances are
 * interchangeable.
 */
using SimpleJson;

public class XStronghold_Statistics_Miscellaneous_Screen
{
	/// <summary>
	/// The keys come from three separate ranges: id2899 to id2904, id7710 to id7746, and id11353
	/// for AmountGemStatistics. A property can therefore take its text from a range that its
	/// neighbours on the screen do not use.
	/// </summary>
	public string AmountGemStatistics
	{
		get
		{
			return (string)Language.listId["id11353"];
		}
	}

	public string AmountItemsStatistics
	{
		get
		{
			return (string)Language.listId["id7710"];
		}
	}

	public string AmountMaterialsStatistics
	{
		get
		{
			return (string)Language.listId["id7711"];
		}
	}

	public string AmountOpenHeroSkillsStatistics
	{
		get
		{
			return (string)Language.listId["id7713"];
		}
	}

	public string BoostStatistics
	{
		get
		{
			return (string)Language.listId["id7746"];
		}
	}

	public string FleetnessStats
	{
		get
		{
			return (string)Language.listId["id7717"];
		}
	}

	public string HeroSkillsStatistics
	{
		get
		{
			return (string)Language.listId["id7731"];
		}
	}

	public string ImprovementsOfConstructedBuildings
	{
		get
		{
			return (string)Language.listId["id2904"];
		}
	}

	public string ImprovementsOfLearnedResearches
	{
		get
		{
			return (string)Language.listId["id2903"];
		}
	}

	public string ItemStatistics
	{
		get
		{
			return (string)Language.listId["id7733"];
		}
	}

	public string KnowledgeStatistics
	{
		get
		{
			return (string)Language.listId["id7732"];
		}
	}

	public string MaxPower
	{
		get
		{
			return (string)Language.listId["id2900"];
		}
	}

	public string SuccessfulAttacksOnOtherCities
	{
		get
		{
			return (string)Language.listId["id2901"];
		}
	}

	public string TimeInGame
	{
		get
		{
			return (string)Language.listId["id2899"];
		}
	}

	public string TitleStatistics
	{
		get
		{
			return (string)Language.listId["id7729"];
		}
	}

	public string TrainingSpeedStats
	{
		get
		{
			return (string)Language.listId["id7718"];
		}
	}

	public string UnsuccessfulDefencesOfYourCity
	{
		get
		{
			return (string)Language.listId["id2902"];
		}
	}

	public string VIPStatistics
	{
		get
		{
			return (string)Language.listId["id7730"];
		}
	}
}
