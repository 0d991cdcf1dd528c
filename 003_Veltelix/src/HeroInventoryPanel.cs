/// <summary>
/// The hero's armors for one slot, opened from the hero screen.
/// </summary>
public class HeroInventoryPanel : HumanInventoryPanel
{
	protected override void CreateControls()
	{
		base.CreateControls();
		AddChild(IoCSetup.Resolve<HumanInventoryContent>());
	}
}
