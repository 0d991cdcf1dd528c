/// <summary>
/// Supplies the labels for a skill-upgrade screen. Each property looks up a fixed key in the shared
/// Language.listId table at call time and casts the value to string. No state is held, and the
/// properties can be read in any order.
/// </summary>
public class XPalaceWarrior_AnySkill_Screen
{
	public string CurrentLevel
	{
		get
		{
			return (string)Language.listId["id2643"];
		}
	}

	/// <summary>
	/// The table text is returned as is, with nothing substituted or formatted here.
	/// </summary>
	public string HeroSkillNOfLevelN
	{
		get
		{
			return (string)Language.listId["id1798"];
		}
	}

	public string ImprovementOfSkillUpToLevel
	{
		get
		{
			return (string)Language.listId["id2786"];
		}
	}

	/// <summary>
	/// This key differs from the key behind XPalaceWarrior_HeroSkills_Screen.Level, so the two
	/// labels are separate entries and are not interchangeable.
	/// </summary>
	public string Level
	{
		get
		{
			return (string)Language.listId["id6290"];
		}
	}

	public string Level3Of10
	{
		get
		{
			return (string)Language.listId["id2640"];
		}
	}

	public string MaximumLevel
	{
		get
		{
			return (string)Language.listId["id12595"];
		}
	}

	public string NextLevel
	{
		get
		{
			return (string)Language.listId["id2644"];
		}
	}

	public string NotEnoughSkillPoints
	{
		get
		{
			return (string)Language.listId["id2787"];
		}
	}

	public string PointsOfSkills
	{
		get
		{
			return (string)Language.listId["id2641"];
		}
	}

	/// <summary>
	/// Like the other properties, this uses an explicit string cast, so the stored entry must be a
	/// string.
	/// </summary>
	public string RequirementsForUpgradingSkillUpToLevelN
	{
		get
		{
			return (string)Language.listId["id1797"];
		}
	}

	public string SkillIsImprovedUpToHighestLevel
	{
		get
		{
			return (string)Language.listId["id2642"];
		}
	}
}
