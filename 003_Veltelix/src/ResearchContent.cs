/*
 * Stacks three views, the class list, one class tree and one research item, keeping only the
 * deepest visible. OpenClass and OpenResearch add a view and hide the one below, Back removes the
 * top one and shows the one beneath, and ClassSelected and ResearchSelected hand each new view to
 * listeners.
 */
using Braredex.Vikings.Server.API.Dictionary;

/// <summary>
/// The research tab of the academy: the research classes, then the tree of the class chosen, then
/// the research chosen (Data.ResearchType opens that research at once). Back steps out one level.
/// </summary>
public class ResearchContent : BuildingContentControl
{
	protected ResearchClassListContent _classList;
	protected ResearchTreeContent _tree;
	protected ResearchItemContent _item;

	public ResearchContent()
		: base("EmptyControlWithBackground")
	{
	}

	public event ParameterHandler<ResearchTreeContent> ClassSelected;

	public event ParameterHandler<ResearchItemContent> ResearchSelected;

	protected override void CreateControls()
	{
		base.CreateControls();
		_classList = AddChild(new ResearchClassListContent());
		_classList.ClassClicked += OpenClass;
		// A preset research jumps through its class straight to the item; a type missing from the
		// dictionary leaves only the class list.
		if (Data.ResearchType != ResearchType.None)
		{
			DictionaryInfo.Research research;
			if (CoreBase.Game.Dictionary.Research.TryGetValue(Data.ResearchType, out research))
			{
				OpenClass(research.Class);
				OpenResearch(Data.ResearchType);
			}
		}
	}

	public void OpenClass(ResearchClass researchClass)
	{
		// Closing the tree also closes any open item, so a class always opens on a fresh tree.
		CloseTree();
		_classList.Visible = false;
		_tree = AddChild(new ResearchTreeContent(researchClass));
		_tree.Clicked += OpenResearch;
		if (ClassSelected != null)
			ClassSelected(_tree);
	}

	public void OpenResearch(ResearchType researchType)
	{
		// The previous item is closed before the new one is added, so at most one item exists.
		CloseView(ref _item);
		// Data.ResearchType follows the open research and stays set after Back closes the item.
		Data.ResearchType = researchType;
		if (_tree != null)
			_tree.Visible = false;
		// Resolved through IoC with the research type as its argument.
		_item = AddChild(IoCSetup.Resolve<ResearchItemContent>(researchType));
		if (ResearchSelected != null)
			ResearchSelected(_item);
	}

	public override bool Back()
	{
		if (_item != null)
		{
			CloseView(ref _item);
			if (_tree != null)
				_tree.Visible = true;
			return true;
		}
		if (_tree != null)
		{
			CloseTree();
			_classList.Visible = true;
			return true;
		}
		// Returns false at the class list, where nothing is left to close.
		return false;
	}

	private void CloseTree()
	{
		CloseView(ref _item);
		CloseView(ref _tree);
	}
}
