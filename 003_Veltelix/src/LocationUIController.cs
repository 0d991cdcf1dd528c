using UnityEngine;

/// <summary>
/// Holds the NGUI panel that the world map's location labels are drawn on.
/// </summary>
public class LocationUIController : MonoBehaviour
{
	private static UIPanel _panel;

	public static UIPanel Panel
	{
		get
		{
			if (!_panel)
			{
				_panel = new GameObject("LocationUIController").AddComponent<UIPanel>();
			}
			return _panel;
		}
	}

	private void Awake()
	{
		_panel = GetComponent<UIPanel>() ?? gameObject.AddComponent<UIPanel>();
	}
}
