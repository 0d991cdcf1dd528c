using Data;

/// <summary>
/// The name of an alliance city with its alliance's tag.
/// </summary>
public class LocationUIAllianceCityName : LocationUIBase
{
	public UILabel Name;

	public void Init(LocationData location)
	{
		if (Name == null)
		{
			return;
		}
		var alliance = location != null && location.User != null ? location.User.Alliance : null;
		Name.text = alliance != null ? string.Format("[{0}] {1}", alliance.Tag, location.Name) : (location != null ? location.Name : string.Empty);
	}

	public override void ClearData()
	{
		if (Name != null)
		{
			Name.text = string.Empty;
		}
	}
}
