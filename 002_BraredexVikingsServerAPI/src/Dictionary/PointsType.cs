namespace Braredex.Vikings.Server.API.Dictionary
{
    /// <summary>
    /// What a points popup was given for. Undefined is 0.
    /// </summary>
    public enum PointsType
    {
        Undefined,
        RegaliaWallClaim
    }
}
