using EZData;

/// <summary>
/// What is still missing for the next step: a caption and one item per unmet requirement, stacked
/// under it. Subclasses check the state in their hooks and fill it with FillRequirements.
/// </summary>
public class RequirementBlock : BaseBlock
{
    private readonly Property<string> _privateRequirementsTextProperty = new Property<string>();

    public RequirementBlock(string prefabName = null) : base(string.IsNullOrEmpty(prefabName) ? "Blocks/Requirement" : prefabName)
    {
        _layoutType = LayoutType.Vertical;
    }

    public Property<string> RequirementsTextProperty { get { return _privateRequirementsTextProperty; } }
    public string RequirementsText
    {
        get { return RequirementsTextProperty.GetValue(); }
        set { RequirementsTextProperty.SetValue(value); }
    }

    /// <summary>
    /// Adds an item for each requirement of the condition.
    /// </summary>
    protected void FillRequirements(DictionaryInfo.Condition condition)
    {
        if (condition == null)
        {
            return;
        }
        foreach (DictionaryInfo.RequirementBase requirement in condition.Requirements)
        {
            AddChild(new RequirementBlockItem(requirement));
        }
    }
}
