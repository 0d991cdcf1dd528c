/// <summary>
/// Supplies the labels for the hero-appearance screen. Each property is a fresh string lookup in
/// Language.listId under its own key.
/// </summary>
public class XPalaceWarrior_ChangeHeroAppearance_Screen
{
	public string Female
	{
		get
		{
			return (string)Language.listId["id2647"];
		}
	}

	public string Male
	{
		get
		{
			return (string)Language.listId["id2648"];
		}
	}

	/// <summary>
	/// Other screens also have a PlayerHas property, but each uses a different key, so their texts
	/// can differ.
	/// </summary>
	public string PlayerHas
	{
		get
		{
			return (string)Language.listId["id2649"];
		}
	}

	public string Win_Name
	{
		get
		{
			return (string)Language.listId["id2650"];
		}
	}

	public string WithHelpOfItemChangingAppearanceYouAtAnyTimeCanChangeLookOfYourHero
	{
		get
		{
			return (string)Language.listId["id2651"];
		}
	}
}
