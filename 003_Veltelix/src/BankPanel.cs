using System.Collections.Generic;
using System.Linq;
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

	/// <summary>
	/// The transaction id of the window's opening, which its close reports too (a purchase renews InAppBilling's).
	/// </summary>
	private string _windowTransactionId;

	protected override void CreateControls()
	{
		base.CreateControls();
		Caption = Language.Bank_Dialog.Win_Name;
		RequiredMoney = Data.Get<int>("requiredMoney");
		_scroll = AddChild(new Scroll());
		FillOffers();
		CoreBase.Game.BankManager.Changed += FillOffers;
		// The bank's window is reported under the transaction id of its opening, with the top offer.
		OfferItem top = _scroll.GetChilds<OfferItem>(false).FirstOrDefault();
		_windowTransactionId = InAppBilling.TransactionId;
		CoreBase.Server.Bank.BankWindow(_windowTransactionId, top == null ? string.Empty : top.Proposal.ProposalId.ToString(), 0,
			PlayerLocation, WindowOpenAction, Data.Get<int>("refreshClicksCount"), OffersJson());
	}

	public override void Clean()
	{
		CoreBase.Game.BankManager.Changed -= FillOffers;
		if (_scroll != null)
		{
			CoreBase.Server.Bank.BankWindowClose(_windowTransactionId, PlayerLocation, WindowCloseAction,
				Data.Get<int>("refreshClicksCount"), OffersJson());
		}
		base.Clean();
	}

	/// <summary>
	/// bit.dbw's action: the window opened or closed.
	/// </summary>
	private const int WindowOpenAction = 1;
	private const int WindowCloseAction = 2;

	private static string PlayerLocation
	{
		get { return ViewSwitcher.Instance.CurrentViewType.ToString(); }
	}

	/// <summary>
	/// The offers shown, with their places in the list, named as the transaction names them.
	/// </summary>
	private SimpleJson.JSONArray OffersJson()
	{
		var offers = new SimpleJson.JSONArray();
		foreach (OfferItem item in _scroll.GetChilds<OfferItem>(false))
		{
			var offer = new SimpleJson.JSONClass();
			offer.Add("oid", item.Proposal.ProposalId);
			offer.Add("opn", item.Position);
			offers.Add(offer);
		}
		return offers;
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
