using UnityEngine;

/// <summary>
/// The NGUI root of the scene: its camera, the object that runs UI coroutines, and gui, the root
/// Ui context with every panel. gui stays null until Start has built it, then Start runs the
/// panels' staged Init.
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
	}

	void Start()
	{
		gui = new Ui();
		StartCoroutine(gui.Init());
	}
}
