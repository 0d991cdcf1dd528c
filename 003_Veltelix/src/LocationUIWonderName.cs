using Data;

/// <summary>
/// The name of the player and alliance holding a wonder or the throne.
/// </summary>
public class LocationUIWonderName : LocationUIName
{
}
