/*
 * Market content with no top border, a VBorderSpacingControl(15) as the ranks separator and a
 * SpacingControl(13, 8) as the search separator.
 */
namespace Veltelix
{
    public class MarketContent : global::MarketContent
    {
        #region Methods
        protected override void AddTopBorder()
        {
        }

        protected override void AddRanksSeparator()
        {
            AddChild(new VBorderSpacingControl(15));
        }

        protected override void AddSearchSeparator()
        {
            AddChild(new SpacingControl(13, 8));
        }
        #endregion
    }
}
