/// <summary>
/// Common base of the vertical and horizontal layout controls.
/// </summary>
public class BaseLayout : DynamicControl
{
	public BaseLayout(string prefabName)
		: base(prefabName)
	{
	}
}
