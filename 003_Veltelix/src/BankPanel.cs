using System.Collections.Generic;
using Braredex.Vikings.Server.API.Dictionary;
using EZData;

/// <summary>
/// The bank: the refresh control, then the offers of the bank manager, best first; Buy sends the
/// offer to the store through InAppBilling. PanelData "requiredMoney" is the gold the opener lacks
/// and "withoutRegular" leaves out the regular offers.
/// </summary>
public class BankPanel : CaptionPanel
{
	protected Scroll _scroll;

	public int RequiredMoney { get; private set; }

	protected override void CreateControls()
	{
		base.CreateControls();
		Caption = Language.Bank_Dialog.Win_Name;
		RequiredMoney = Data.Get<int>("requiredMoney");
		_scroll = AddChild(new Scroll());
		FillOffers();
		CoreBase.Game.BankManager.Changed += FillOffers;
	}

	public override void Clean()
	{
		CoreBase.Game.BankManager.Changed -= FillOffers;
		base.Clean();
	}

	protected void FillOffers()
	{
		if (_scroll == null)
			return;
		_scroll.CleanChilds();
		_scroll.AddChild(IoCSetup.Resolve<BankRefreshOffersControl>());
		bool withoutRegular = Data.Get<bool>("withoutRegular");
		int position = 0;
		foreach (ProposalData proposal in CoreBase.Game.BankManager.NewSortedProposals)
		{
			if (withoutRegular && proposal.Type == ProposalType.Regular)
				continue;
			_scroll.AddChild(new OfferItem(proposal, position++));
		}
		_scroll.Update();
	}

	/// <summary>
	/// One offer of the bank: its gold, price and the button that buys it or shows its details.
	/// </summary>
	public class OfferItem : DynamicControl
	{
		private readonly Property<string> _privateMoneyProperty = new Property<string>();
		private readonly Property<string> _privatePriceProperty = new Property<string>();

		public OfferItem(ProposalData proposal, int position) : base("BankPanel/BankOfferItem")
		{
			Proposal = proposal;
			Position = position;
		}

		public ProposalData Proposal { get; private set; }

		public int Position { get; private set; }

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

		protected override void UpdateControls()
		{
			base.UpdateControls();
			Money = Helper.FormatNumberWithSeparator(Proposal.FullMoney, ",", false);
			Price = Proposal.ProposalPrice.ToString(System.Globalization.CultureInfo.InvariantCulture);
		}

		public void BuyClick()
		{
			InAppBilling.instance.Buy(Proposal, Position);
		}

		public void DetailsClick()
		{
			PanelManager.OpenPreferedBankProposal(Proposal);
		}
	}
}
