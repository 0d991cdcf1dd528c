/// <summary>
/// Base for panels whose caption is the localized protection type for the slotId data value.
/// </summary>
public abstract class HumanInventoryPanel : CaptionPanel
{
	protected HumanInventoryPanel()
	{
	}

	protected override void CreateControls()
	{
		base.CreateControls();
		Caption = Helper.GetLocalizedProtectionType(Data.Get<int>("slotId"));
	}
}
