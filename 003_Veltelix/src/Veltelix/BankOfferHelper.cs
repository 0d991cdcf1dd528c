/*
 * Provides layout and text hooks for bank offer items: a fixed child offset of 384, 8 units of
 * spacing between parts, and none before or after them.
 */
using Data;

namespace Veltelix
{
    public class BankOfferHelper : IBankOfferHelper
    {
        public BankOfferHelper()
        {
        }

        public int ChildPositionOffset
        {
            get { return 384; }
        }

        public void AddPreSpacing(DynamicControl layout)
        {

        }

        public void AddMidSpacing(DynamicControl layout)
        {
            layout.AddChild(new SpacingControl(8));
        }

        public void AddPostSpacing(DynamicControl layout)
        {

        }

        public string GetAdditionalPercentageValue(ProposalData data)
        {
            // The money amount goes in the highlighted colour, followed by the percentage in
            // parentheses, and both use group separators.
            return string.Format("[FFBD30]{0}[-] ({1})", Helper.FormatNumberWithSeparator(data.AdditionalPercentageMoney), Helper.FormatPercent(Helper.FormatNumberWithSeparator(data.AdditionalPercentage)));
        }

        public string GetAdditionalGoldValue(ProposalData data)
        {
            // Zero or negative bonuses give an empty string.
            return data.AdditionalMoney > 0 ? "+" + Helper.FormatNumberWithSeparator(data.AdditionalMoney) : string.Empty;
        }
    }
}
