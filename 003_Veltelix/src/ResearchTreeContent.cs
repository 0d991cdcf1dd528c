/*
 * Loads the tree prefab of one research class and forwards its node taps through Clicked; Clean
 * detaches that handler before the base cleanup runs.
 */
using Braredex.Vikings.Server.API.Dictionary;

/// <summary>
/// The tree of one research class; Clicked reports the research tapped.
/// </summary>
public class ResearchTreeContent : DynamicControl
{
	protected ResearchTreeItem<ResearchType> _tree;

	public ResearchTreeContent(ResearchClass researchClass)
		: base("EmptyControl")
	{
		ResearchClass = researchClass;
		IsFlexibleWidth = IsFlexibleHeight = true;
	}

	public event ParameterHandler<ResearchType> Clicked;

	public ResearchClass ResearchClass { get; private set; }

	protected override void CreateControls()
	{
		base.CreateControls();
		// The prefab path is built from the enum name, so each ResearchClass value needs a prefab
		// named Research/Research followed by that name.
		_tree = new ResearchTreeItem<ResearchType>("Research/Research" + ResearchClass);
		_tree.Clicked += TreeClickedHandler;
		AddChild(_tree);
	}

	public override void Clean()
	{
		if (_tree != null)
			_tree.Clicked -= TreeClickedHandler;
		base.Clean();
	}

	private void TreeClickedHandler(ResearchType type)
	{
		if (Clicked != null)
			Clicked(type);
	}
}
