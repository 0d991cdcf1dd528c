namespace Veltelix
{
    /// <summary>
    /// The game's menu grid: 7-unit gaps at the row's start and between the entries.
    /// </summary>
    public class MainMenuBlock : global::MainMenuBlock
    {
        protected override void AddHorizontalSpacing(DynamicControl control)
        {
            control.AddChild(new SpacingControl(7, 0));
        }

        protected override void AddItemSpacing(DynamicControl control)
        {
            control.AddChild(new SpacingControl(7, 0));
        }
    }
}
