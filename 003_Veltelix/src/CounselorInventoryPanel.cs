/// <summary>
/// A counselor's armors for one slot, opened from the council.
/// </summary>
public class CounselorInventoryPanel : HumanInventoryPanel
{
	protected override void CreateControls()
	{
		base.CreateControls();
		AddChild(IoCSetup.Resolve<HumanInventoryContent>());
	}
}
