using UnityEngine;

/// <summary>
/// The NGUI root of the scene: its camera, the object that runs UI coroutines, and gui, the root
/// Ui context with every panel. gui is built when the root wakes; the start runs its staged Init
/// before the login, as the scene's load would.
/// </summary>
public class Ngui : MonoBehaviour
{
	public static Ngui Instance { get; private set; }

	public static Camera Camera { get; private set; }

	public static Ui gui { get; private set; }

	void Awake()
	{
		Instance = this;
		Camera = GetComponentInChildren<Camera>();
		if (Camera == null)
			Camera = Camera.main;
		gui = new Ui();
	}
}
