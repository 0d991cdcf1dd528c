/// <summary>
/// What happened to the item an update event carries; plugins raise their change events with it and
/// managers and screens switch on it.
/// </summary>
public enum UpdateTypes
{
	None,
	Add,
	Update,
	Remove,
	Refresh,
	Create,
	Set,
	Full
}
