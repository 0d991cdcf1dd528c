using Braredex.Vikings.Server.API.Dictionary;

namespace Veltelix
{
    /// <summary>
    /// The game's tab of the boosts of one subcategory.
    /// </summary>
    public class BoostCategoryGroupTab : global::BoostCategoryGroupTab
    {
        public BoostCategoryGroupTab(BoostSubcategory subCategory)
            : base(subCategory)
        {
        }
    }
}
