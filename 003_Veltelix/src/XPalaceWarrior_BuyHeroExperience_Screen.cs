/// <summary>
/// Returns the screen's title and its player-has label, each read from Language.listId under a
/// fixed key on every access.
/// </summary>
public class XPalaceWarrior_BuyHeroExperience_Screen
{
	public string PlayerHas
	{
		get
		{
			return (string)Language.listId["id2646"];
		}
	}

	public string Win_Name
	{
		get
		{
			return (string)Language.listId["id2645"];
		}
	}
}
