/// <summary>
/// The four slots of the armor craft screen that take a material.
/// </summary>
public enum MaterialSlot
{
	One,
	Two,
	There,
	Four,
}
