/*
 * Adds 15 and 11 units of border spacing around boost shop content and picks the item control for
 * each item. Items marked bank-only become BankOnlyItem, and all others become BuyableBoostItem.
 */
namespace Veltelix
{
    public class BoostShopPanelContentHelper : IBoostShopPanelContentHelper
    {
		public BoostShopPanelContentHelper()
        {
        }

        public void AddTopBorder(DynamicControl layout)
        {
			layout.AddChild(new VBorderSpacingControl(15));
        }

        public void AddBottomBorder(DynamicControl layout)
        {
			layout.AddChild(new VBorderSpacingControl(11));
        }

        public BuyableItem CreateBuyableItem(DictionaryInfo.Item itemData)
        {
            if (itemData.IsUseOnlyBank)
                return new BankOnlyItem();

            return new BuyableBoostItem();
        }
    }
}
