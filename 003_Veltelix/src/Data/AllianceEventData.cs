using System.Collections.Generic;

namespace Data
{
	/// <summary>
	/// A page of the alliance list: the alliances ("aln") and how many alliances the game has
	/// ("c").
	/// </summary>
	public class AllianceEventData
	{
		public readonly List<AllianceData> Alliances = new List<AllianceData>();

		public AllianceEventData(Server.SocketEventData data)
		{
			AlliancesCountInGame = data.GetInt("c");

			var array = data.GetArray("aln");
			if (array == null) {
				return;
			}

			foreach (var node in array) {
				Alliances.Add(new AllianceData(node));
			}
		}

		public int AlliancesCountInGame { get; private set; }
	}
}
