using Data;

/// <summary>
/// The level of a monster or lair location.
/// </summary>
public class LocationUIMonsterLevel : LocationUIBase
{
	public UILabel Level;

	public void Init(int level, LocationData location)
	{
		if (Level != null)
		{
			Level.text = level.ToString();
		}
	}

	public override void ClearData()
	{
		if (Level != null)
		{
			Level.text = string.Empty;
		}
	}
}
