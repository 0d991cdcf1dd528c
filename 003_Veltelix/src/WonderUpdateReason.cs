/// <summary>
/// Why the server sent a wonder update ("rid"): its defending units changed, or a dispatch to it.
/// </summary>
public enum WonderUpdateReason
{
	Units = 0,
	Dispatch = 1,
}
