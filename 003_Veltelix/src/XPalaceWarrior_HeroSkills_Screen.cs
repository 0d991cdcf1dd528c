/// <summary>
/// Supplies the captions for the hero skills screen. Each property reads Language.listId under a
/// fixed key when accessed and returns the entry cast to string.
/// </summary>
public class XPalaceWarrior_HeroSkills_Screen
{
	public string Level
	{
		get
		{
			return (string)Language.listId["id2639"];
		}
	}

	public string PointsOfSkills
	{
		get
		{
			return (string)Language.listId["id2638"];
		}
	}

	public string Tab_AdditionalSkills
	{
		get
		{
			return (string)Language.listId["id2637"];
		}
	}

	public string Tab_Skills
	{
		get
		{
			return (string)Language.listId["id2636"];
		}
	}

	/// <summary>
	/// These two tab captions use keys that differ from Tab_Skills and Tab_AdditionalSkills, so
	/// each pair of tabs can have its own wording.
	/// </summary>
	public string TabInvadersSkills
	{
		get
		{
			return (string)Language.listId["id7926"];
		}
	}

	public string TabMainSkills
	{
		get
		{
			return (string)Language.listId["id7925"];
		}
	}

	public string Win_Name
	{
		get
		{
			return (string)Language.listId["id2635"];
		}
	}

	public string YouCanInstantlyRestoreHeroEnergy
	{
		get
		{
			return (string)Language.listId["id12594"];
		}
	}
}
