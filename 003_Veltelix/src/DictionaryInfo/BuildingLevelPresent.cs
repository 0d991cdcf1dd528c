using Braredex.Vikings.Server.API.Dictionary;

namespace DictionaryInfo
{
	/// <summary>
	/// A present given on reaching a building level (an entry of a level's presentsContainer).
	/// </summary>
	public class BuildingLevelPresent
	{
		public BuildingLevelPresent(PresentType type, int itemId, int count)
		{
			Type = type;
			ItemId = itemId;
			Count = count;
		}

		public PresentType Type { get; private set; }

		public int ItemId { get; private set; }

		public int Count { get; private set; }
	}
}
