/// <summary> Ассолт вражеской армии дошел до нашей цитадели</summary>
public class AssaultPartyReachedData
{
    public readonly string assaultId;
    public readonly int userId;
    public readonly string partyMarchId;
    /// <summary> Ассолт вражеской армии дошел до нашей цитадели</summary>
    public AssaultPartyReachedData(string aid, int uid, string mid = null)
    {
        assaultId = aid;
        userId = uid;
        partyMarchId = mid;
    }
}
