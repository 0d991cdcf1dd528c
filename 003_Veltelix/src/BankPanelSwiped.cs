/*
 * Builds the detailed panel of one bank offer. At creation it reads the offer from the panel data
 * and fills the gold and price bindings once. It then lists, in a scroll, an extra-gold block
 * followed by each present of the offer. The buy button hands that same offer to InAppBilling.
 */
using Data;
using EZData;

namespace BankPanelSwiped
{
	/// <summary>
	/// One offer (PanelData "proposal"): its gold, the presents it adds and the button that buys it.
	/// </summary>
	public class BankDetailedOfferPanel : CaptionPanel
	{
		private readonly Property<string> _privateMoneyProperty = new Property<string>();
		private readonly Property<string> _privatePriceProperty = new Property<string>();

		public ProposalData Proposal { get; private set; }

		public Property<string> MoneyProperty { get { return _privateMoneyProperty; } }

		public string Money
		{
			get { return MoneyProperty.GetValue(); }
			set { MoneyProperty.SetValue(value); }
		}

		public Property<string> PriceProperty { get { return _privatePriceProperty; } }

		public string Price
		{
			get { return PriceProperty.GetValue(); }
			set { PriceProperty.SetValue(value); }
		}

		protected override void CreateControls()
		{
			base.CreateControls();
			Proposal = Data.Get<ProposalData>("proposal");
			Caption = Language.Bank_Dialog.Connected_Win_Name_LucrativeOffer;
			Money = Helper.FormatNumberWithSeparator(Proposal.FullMoney, ",", false);
			// The invariant culture keeps the price's number format independent of the device
			// locale.
			Price = Proposal.ProposalPrice.ToString(System.Globalization.CultureInfo.InvariantCulture);
			var scroll = AddChild(new Scroll());
			// The block is added only for a positive AdditionalMoney; zero or less adds no block.
			if (Proposal.AdditionalMoney > 0)
			{
				scroll.AddChild(new BankAdditionalGoldBlock(Proposal.AdditionalMoney));
			}
			foreach (PresentData present in Proposal.Presents.List)
			{
				scroll.AddChild(new BankBonusItem(present, true));
			}
		}

		public void BuyClick()
		{
			InAppBilling.instance.Buy(Proposal);
		}
	}
}
