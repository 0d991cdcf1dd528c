/*
 * Content for one unit type: a GymTreeHeader followed by a GymTreeItem tree. The tree's Clicked
 * improve id is forwarded through this control's own Clicked event. The handler is subscribed when
 * the tree is created and removed in Clean before the base cleanup. VisibleChanged mirrors Visible
 * onto the tree's game object.
 */
using Braredex.Vikings.Server.API.Dictionary;

public class GymTreeContent : DynamicControl
{
    protected GymTreeItem _improveTree;

    protected GymTreeContent(UnitType unitType, string prefab = "EmptyControlWithBackground") : base(prefab)
    {
        UnitType = unitType;
    }
    
    public event ParameterHandler<int> Clicked;

    public UnitType UnitType { get; private set; }

    public override void Clean()
    {
        if (_improveTree != null)
            _improveTree.Clicked -= ClickedHandler;
        base.Clean();
    }

    protected virtual void CreateContent()
    {
        AddChild(IoCSetup.Resolve<GymTreeHeader>(UnitType));
        CreateImproveTree();
    }

    protected void CreateImproveTree()
    {
        _improveTree = new GymTreeItem(UnitType, "Improve/ImproveTier");
        _improveTree.Clicked += ClickedHandler;
        AddChild(_improveTree);
    }

    protected override void CreateControls()
    {
        base.CreateControls();

        IsFlexibleHeight = IsFlexibleWidth = true;
        CreateContent();
    }

    /// <summary>
    /// Forwards the improve id only when someone is subscribed.
    /// </summary>
    protected void ClickedHandler(int improveId)
    {
        if (Clicked != null)
        {
            Clicked(improveId);
        }
    }

    protected override void VisibleChanged()
    {
        base.VisibleChanged();
        // Skipped when the tree or its game object does not exist yet.
        if (_improveTree == null || _improveTree.Instance == null)
            return;
        _improveTree.Instance.SetActive(Visible);
    }
}
