/// <summary>
/// A research tree drawn by its prefab; each node's binding reports a tap through Select, which
/// raises Clicked with the node's research.
/// </summary>
public class ResearchTreeItem<T> : DynamicControl
{
	public ResearchTreeItem(string prefabName)
		: base(prefabName)
	{
	}

	public event ParameterHandler<T> Clicked;

	public void Select(T research)
	{
		if (Clicked != null)
			Clicked(research);
	}
}
