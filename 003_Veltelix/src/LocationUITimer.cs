using Data;

/// <summary>
/// The time left on a gold mine or a revenge location, counted down each frame.
/// </summary>
public class LocationUITimer : LocationUIBase
{
	public UILabel Time;

	private LocationData _location;

	public void Init(LocationData location)
	{
		_location = location;
		Update();
	}

	private void Update()
	{
		if (_location == null || Time == null)
		{
			return;
		}
		int left = _location.GoldMineKbLeftTime;
		Time.text = left > 0 ? Helper.SecondsToString(left, " ") : string.Empty;
	}

	public override void ClearData()
	{
		_location = null;
		if (Time != null)
		{
			Time.text = string.Empty;
		}
	}
}
