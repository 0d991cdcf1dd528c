namespace Braredex.Vikings.Server.API.Model
{
    /// <summary>
    /// Kind of a monster of the dictionary; Normal is zero.
    /// </summary>
    public enum MonsterKind
    {
        Normal = 0,
        Light,
        SulfRiderMonsterWithAdditionalRewards
    }
}
