namespace Braredex.Vikings.Server.API.Dictionary
{
    /// <summary>
    /// Kind of a world location or of the locations an effect applies to (read from "mlk" and
    /// "locationKind"). Kind 2 is the counselor monster, answered by the active counselor.
    /// Undefined (zero) on an effect means every location.
    /// </summary>
    public enum LocationKind
    {
        Undefined = 0,
        Monster = 1,
        Counselor = 2,
        Bandits,
        AncientRuins,
        Spirit,
        NeutralInCity,
        None = Undefined,
        Default = Undefined,
        LocationKindHeroMonster = Monster,
        LocationKindCounselorMonster = Counselor
    }
}
