/// <summary>
/// A tab button that marks a tab whose content runs a process (the hospital's healing).
/// </summary>
public class ProgressTabButton : TabButton
{
	public ProgressTabButton(string prefabName = null)
		: base(prefabName)
	{
	}
}
