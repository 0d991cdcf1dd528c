/*
 * Supplies the translated text for the power statistics screen by reading fixed keys from
 * Language.listId on each access and casting them to strings.
 */
using SimpleJson;

public class XStronghold_Statistics_Power_Screen
{
	public string Buildings
	{
		get
		{
			return (string)Language.listId["id2575"];
		}
	}

	public string Forces
	{
		get
		{
			return (string)Language.listId["id2574"];
		}
	}

	public string Hero
	{
		get
		{
			return (string)Language.listId["id2576"];
		}
	}

	/// <summary>
	/// Quests reads id222, which lies outside the id2572 to id2576 block used by every other
	/// property here.
	/// </summary>
	public string Quests
	{
		get
		{
			return (string)Language.listId["id222"];
		}
	}

	public string Researches
	{
		get
		{
			return (string)Language.listId["id2573"];
		}
	}

	public string TotalPower
	{
		get
		{
			return (string)Language.listId["id2572"];
		}
	}
}
