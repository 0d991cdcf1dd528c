using Braredex.Vikings.Server.API.Dictionary;

/// <summary>
/// The research tab of the alliance college: the Economy and Combat trees in tabs of their own,
/// then the research chosen (Data.AllianceResearchType opens that research at once). Back closes
/// the research to its tree.
/// </summary>
public class AllianceResearchContent : BuildingContentControl
{
	protected TabControl _trees;
	protected ResearchItemContent _item;

	public AllianceResearchContent()
		: base("EmptyControlWithBackground")
	{
	}

	protected override void CreateControls()
	{
		base.CreateControls();
		_trees = AddChild(new TabControl());
		AddTree(ResearchClass.Economy, TabButtonIcons.Resources);
		AddTree(ResearchClass.Combat, TabButtonIcons.Military);
		if (Data.AllianceResearchType != AllianceResearchType.None)
			OpenResearch(Data.AllianceResearchType);
	}

	private void AddTree(ResearchClass researchClass, string icon)
	{
		var tree = IoCSetup.Resolve<AllianceResearchTreeContent>(researchClass);
		tree.Clicked += OpenResearch;
		_trees.AddTab(tree, icon);
	}

	public void OpenResearch(AllianceResearchType researchType)
	{
		CloseView(ref _item);
		_trees.Visible = false;
		_item = AddChild(IoCSetup.Resolve<ResearchItemContent>(researchType));
	}

	public override bool Back()
	{
		if (_item == null)
			return false;
		CloseView(ref _item);
		_trees.Visible = true;
		return true;
	}
}
