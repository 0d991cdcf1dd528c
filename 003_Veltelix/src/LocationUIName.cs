using Data;
using UnityEngine;

/// <summary>
/// The owner's name over a city, with the alliance tag and its back and decor.
/// </summary>
public class LocationUIName : LocationUIBase
{
	public UILabel Name;
	public UIWidget AllyBack;
	public UIWidget AllyDecor;

	public void Init(IUser user, AllianceData alliance)
	{
		bool hasAlliance = alliance != null && alliance.Id != 0;
		if (Name != null)
		{
			string name = user != null ? user.Name : string.Empty;
			Name.text = hasAlliance ? string.Format("[{0}] {1}", alliance.Tag, name) : name;
		}
		if (AllyBack != null)
		{
			AllyBack.gameObject.SetActive(hasAlliance);
		}
		if (AllyDecor != null)
		{
			AllyDecor.gameObject.SetActive(hasAlliance);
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
