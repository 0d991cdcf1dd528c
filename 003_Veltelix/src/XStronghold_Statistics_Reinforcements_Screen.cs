/*
 * Supplies the translated text for a statistics screen about reinforcements sent, received, won,
 * lost and their kill ratios. Each property reads one key from the id2825 to id2833 block of
 * Language.listId on every access and casts it to a string. No state is kept between reads.
 */
using SimpleJson;

public class XStronghold_Statistics_Reinforcements_Screen
{
	public string BattlesOfYourReinforcements
	{
		get
		{
			return (string)Language.listId["id2830"];
		}
	}

	public string DefeatsOfYourReinforcements
	{
		get
		{
			return (string)Language.listId["id2832"];
		}
	}

	/// <summary>
	/// The key order does not follow the property order: losses use id2825 and enemy kills use
	/// id2826.
	/// </summary>
	public string KilledEnemyForcesByYourReinforcements
	{
		get
		{
			return (string)Language.listId["id2826"];
		}
	}

	public string LostForcesInReinforcements
	{
		get
		{
			return (string)Language.listId["id2825"];
		}
	}

	public string RatioOfKillsLossesInReinforcements
	{
		get
		{
			return (string)Language.listId["id2827"];
		}
	}

	public string RatioOfWinsDefeatsOfYourReinforcements
	{
		get
		{
			return (string)Language.listId["id2833"];
		}
	}

	public string ReceivedReinforcements
	{
		get
		{
			return (string)Language.listId["id2829"];
		}
	}

	public string SentReinforcements
	{
		get
		{
			return (string)Language.listId["id2828"];
		}
	}

	public string WinsOfYourReinforcements
	{
		get
		{
			return (string)Language.listId["id2831"];
		}
	}
}
