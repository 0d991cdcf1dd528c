namespace Braredex.Vikings.Server.API.Dictionary
{
    /// <summary>
    /// What a points popup was given for. Undefined is 0; the clan city cannon's shot comes as the
    /// popup of its success (PopupMessageType.CannonShotSuccess), not as a construction's (1).
    /// </summary>
    public enum PointsType
    {
        Undefined,
        RegaliaWallClaim = (int)PopupMessageType.CannonShotSuccess
    }
}
