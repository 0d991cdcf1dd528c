/*
 * Adds a SpacingControl(15, 270) to the layout in the horizontal spacing hook for fragment
 * elements.
 */
namespace Veltelix
{
    public class FragmentElementsBlock : global::FragmentElementsBlock
    {
        #region Methods

        protected override void CreateHorizontalSpacing(HorizontalLayout layout)
        {
            layout.AddChild(new SpacingControl(15, 270));
        }

        #endregion
    }
}
