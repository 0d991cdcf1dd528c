using Data;

/// <summary>
/// The title of a wonder or the throne over its location.
/// </summary>
public class LocationUIWonderTitle : LocationUIMonsterName
{
}
