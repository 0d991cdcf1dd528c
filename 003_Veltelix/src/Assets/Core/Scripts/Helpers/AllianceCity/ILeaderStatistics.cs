using Braredex.Vikings.Server.API.Dictionary;

namespace Assets.Core.Scripts.Helpers.AllianceCity
{
    /// <summary>
    /// What a player holds, as the alliance city conditions read it: the amount of a resource or of
    /// an item.
    /// </summary>
    public interface ILeaderStatistics
    {
        long GetResourceCount(ResourceType resourceType);

        long GetItemCount(int itemId);
    }
}
