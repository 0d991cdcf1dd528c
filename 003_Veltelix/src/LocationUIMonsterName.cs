using Data;

/// <summary>
/// The name of a monster or lair location.
/// </summary>
public class LocationUIMonsterName : LocationUIBase
{
	public UILabel Name;

	public void Init(LocationData location)
	{
		if (Name != null)
		{
			Name.text = location != null ? location.Name : string.Empty;
		}
	}

	public override void ClearData()
	{
		if (Name != null)
		{
			Name.text = string.Empty;
		}
	}
}
