/// <summary>
/// Spacing hooks of the common building content; the game's version fills in the gaps it wants.
/// </summary>
public class CommonBuildingContentHelper
{
	public virtual void BeforeScrollSpacing(DynamicControl control)
	{
	}

	public virtual void AfterScrollSpacing(DynamicControl control)
	{
	}

	public virtual void AfterDescriptionSpacing(DynamicControl control)
	{
	}

	public virtual void AfterRequirementsSpacing(DynamicControl control)
	{
	}
}
