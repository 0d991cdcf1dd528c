/// <summary>
/// Supplies the labels for the forces-in-locations screen, reading each one by key from
/// Language.listId on every access, with the same cast as the dialog text class.
/// </summary>
public class XCommandCenter_ForcesInLocations_Screen
{
	public XCommandCenter_ForcesInLocations_Screen()
	{
	}

	public string Available => (string)Language.listId["id2753"];

	public string CollectionOfResources => (string)Language.listId["id2751"];

	public string Forces => (string)Language.listId["id2755"];

	public string Hero => (string)Language.listId["id2754"];

	public string HeroIsMissing => (string)Language.listId["id2756"];

	public string SentReinforcement => (string)Language.listId["id2752"];
}
