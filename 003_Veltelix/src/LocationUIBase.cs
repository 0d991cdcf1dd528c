using UnityEngine;

/// <summary>
/// A label that a world map location shows over the map (name, level, timer, bookmark…). It lives
/// under the labels panel of LocationUIController and follows its location on the screen.
/// </summary>
public class LocationUIBase : MonoBehaviour
{
	private static Camera _camera;

	/// <summary>
	/// Called when the label goes back into its pool.
	/// </summary>
	public virtual void ClearData()
	{
	}

	public void UpdatePosition(Vector3 screenPosition)
	{
		if (!_camera)
		{
			_camera = UICamera.list[0].GetComponent<Camera>();
		}

		var position = LocationUIController.Panel.worldToLocal.MultiplyPoint3x4(_camera.ScreenToWorldPoint(screenPosition));
		position.z = 0;
		transform.localPosition = position;
	}
}
