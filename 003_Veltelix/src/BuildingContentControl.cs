/// <summary>
/// Base of a tab content of the building panel. Back lets the content close an inner view first;
/// false hands the back action to the panel.
/// </summary>
public class BuildingContentControl : DynamicControl, IRequireBack
{
	public BuildingContentControl(string prefabName = null)
		: base(prefabName)
	{
		IsFlexibleWidth = IsFlexibleHeight = true;
	}

	/// <summary>
	/// The building panel hosting this content, or null while it is not placed in one.
	/// </summary>
	protected BuildingPanel BuildingPanel { get { return ParentPanel as BuildingPanel; } }

	public virtual bool Back()
	{
		return false;
	}

	/// <summary>
	/// Takes an inner view out of the content and cleans it; a view not open is left alone.
	/// </summary>
	protected void CloseView<T>(ref T view) where T : DynamicControl
	{
		if (view == null)
			return;
		RemoveChild(view);
		view.Clean();
		view = null;
	}
}
