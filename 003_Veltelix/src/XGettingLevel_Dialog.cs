/*
 * Exposes the level-up dialog texts as read-only properties; each read looks its key up in
 * Language.listId and casts the result to string, with nothing cached.
 */
using UnityEngine;

public class XGettingLevel_Dialog
{
	public string LevelN
	{
		get { return (string)Language.listId["id1686"]; }
	}

	public string NewLevel
	{
		get { return (string)Language.listId["id2858"]; }
	}

	public string PointsOfSkills
	{
		get { return (string)Language.listId["id2859"]; }
	}

	public string Reward
	{
		get { return (string)Language.listId["id1687"]; }
	}

	public string YourHeroGot
	{
		get { return (string)Language.listId["id2857"]; }
	}
}
