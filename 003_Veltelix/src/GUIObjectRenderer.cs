// Stand-in for the GUI object renderer (a renderer): it only records which 3D object is shown over the GUI.
/// <summary>
/// The 3D objects that can be shown over the GUI (the alliance flag, plain or HD).
/// </summary>
public enum GUIObjectType
{
	None,
	Flag,
	FlagHD
}

/// <summary>
/// Stand-in for the renderer that draws one 3D object over the GUI: it keeps which object is shown,
/// so callers can skip showing it twice; drawing is left to the engine.
/// </summary>
public static class GUIObjectRenderer
{
	public static GUIObjectType ActiveType { get; private set; }

	public static void ShowObject(GUIObjectType type)
	{
		ActiveType = type;
	}

	/// <summary>
	/// Hides the shown object if it is of the given type; None hides whatever is shown.
	/// </summary>
	public static void Hide(GUIObjectType type)
	{
		if (type == GUIObjectType.None || ActiveType == type)
			ActiveType = GUIObjectType.None;
	}
}
