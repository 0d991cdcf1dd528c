using Braredex.Vikings.Server.API.Dictionary;

/// <summary>
/// The improvement tab of the gym: the troop types, then the tree of the type chosen, then the
/// improvement chosen. Back steps out one level.
/// </summary>
public class GymContent : BuildingContentControl
{
	protected GymUnitTypeListContent _typeList;
	protected GymTreeContent _tree;
	protected GymItemContent _item;

	public GymContent()
		: base("EmptyControlWithBackground")
	{
	}

	protected override void CreateControls()
	{
		base.CreateControls();
		_typeList = AddChild(IoCSetup.Resolve<GymUnitTypeListContent>());
		_typeList.Clicked += OpenTree;
		// Opened for one improvement (Data "unitImproveId"), its tree and page open at once.
		DictionaryInfo.UnitImprove improve;
		if (CoreBase.Game.Dictionary.UnitImproves.TryGetValue(Data.Get<int>("unitImproveId"), out improve))
		{
			OpenTree(improve.UnitType);
			OpenItem(improve.Id);
		}
	}

	public void OpenTree(UnitType unitType)
	{
		CloseTree();
		_typeList.Visible = false;
		_tree = AddChild(IoCSetup.Resolve<GymTreeContent>(unitType));
		_tree.Clicked += OpenItem;
	}

	public void OpenItem(int improveId)
	{
		CloseView(ref _item);
		if (_tree != null)
			_tree.Visible = false;
		_item = AddChild(IoCSetup.Resolve<GymItemContent>(improveId));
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
			_typeList.Visible = true;
			return true;
		}
		return false;
	}

	private void CloseTree()
	{
		CloseView(ref _item);
		CloseView(ref _tree);
	}
}
