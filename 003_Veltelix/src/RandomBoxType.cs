/// <summary>
/// What an opened random box gave: items or fragments.
/// </summary>
public enum RandomBoxType
{
	Item,
	Fragment,
}
