/*
 * Builds one alliance research tree, economy or combat, as a child control and forwards its item
 * clicks as this control's Clicked event. CreateControls runs the subclass's TopSpacing first and
 * then CreateContent, so the spacing sits above the tree. Clean and VisibleChanged both act on the
 * same _researchContent, which stays null if the class is unknown.
 */
using Braredex.Vikings.Server.API.Dictionary;
using UnityEngine;

public abstract class AllianceResearchTreeContent : DynamicControl
{
    /// <summary>
    /// Null until CreateContent runs, and it stays null for a research class other than Economy or
    /// Combat.
    /// </summary>
    protected ResearchTreeItem<AllianceResearchType> _researchContent;

    protected AllianceResearchTreeContent(ResearchClass researchClass, string prefab) : base(prefab)
    {
        ResearchClass = researchClass;
    }

    public event ParameterHandler<AllianceResearchType> Clicked;

    public ResearchClass ResearchClass { get; private set; }

    /// <summary>
    /// Detaches the click handler before base cleanup, so a cleaned control no longer raises
    /// Clicked.
    /// </summary>
    public override void Clean()
    {
        if (_researchContent != null)
        {
            _researchContent.Clicked -= ClickedHandler;
        }

        base.Clean();
    }

    /// <summary>
    /// Only Economy and Combat have a tree prefab. Any other class logs an error and adds no child,
    /// and the null check below then skips wiring.
    /// </summary>
    protected virtual void CreateContent()
    {
        switch (ResearchClass)
        {
            case ResearchClass.Economy:
                _researchContent = new ResearchTreeItem<AllianceResearchType>("Research/Alliance/ResearchEconomy");
                break;

            case ResearchClass.Combat:
                _researchContent = new ResearchTreeItem<AllianceResearchType>("Research/Alliance/ResearchForces");
                break;

            default:
                CoreBase.LogError("UNKNOWN RESEARCH CLASS: " + ResearchClass);
                break;
        }

        if (_researchContent != null)
        {
            _researchContent.Clicked += ClickedHandler;
            this.AddChild(_researchContent);
        }
    }

    protected override void CreateControls()
    {
        base.CreateControls();
        IsFlexibleHeight = IsFlexibleWidth = true;

        TopSpacing();
        CreateContent();
    }

    protected abstract void TopSpacing();

    protected void ClickedHandler(AllianceResearchType researchType)
    {
        Clicked?.Invoke(researchType);
    }

    /// <summary>
    /// Mirrors Visible onto the tree's game object. It returns early while the tree or its instance
    /// does not exist yet, for example before CreateContent or when the class was unknown.
    /// </summary>
    protected override void VisibleChanged()
    {
        base.VisibleChanged();
        if (_researchContent == null || _researchContent.Instance == null)
            return;
        _researchContent.Instance.SetActive(Visible);
    }
}
