/// <summary>
/// Abstract bindable model for the free skill points display: the points text, whether the block is
/// shown and whether its reset button is shown, with subclasses supplying the reset action.
/// SkillTreeItem watches IsVisibleProperty to adjust its tree spacing.
/// </summary>
public abstract class SkillTreePointsBlock : DynamicControl
{
	public EZData.Property<string> SkillPointsProperty
	{
		get;
	} = new EZData.Property<string>();

	public string SkillPoints
	{
		get
		{
			return SkillPointsProperty.GetValue();
		}
		set
		{
			SkillPointsProperty.SetValue(value);
		}
	}

	public EZData.Property<bool> IsVisibleProperty
	{
		get;
	} = new EZData.Property<bool>();

	public bool IsVisible
	{
		get
		{
			return IsVisibleProperty.GetValue();
		}
		set
		{
			IsVisibleProperty.SetValue(value);
		}
	}

	public EZData.Property<bool> IsResetButtonVisibleProperty
	{
		get;
	} = new EZData.Property<bool>();

	public bool IsResetButtonVisible
	{
		get
		{
			return IsResetButtonVisibleProperty.GetValue();
		}
		set
		{
			IsResetButtonVisibleProperty.SetValue(value);
		}
	}

	public abstract void ResetSkillsClick();

	public SkillTreePointsBlock(string prefabName)
		: base(prefabName)
	{
	}
}
