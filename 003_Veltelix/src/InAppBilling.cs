using System;

/// <summary>
/// The client's purchasing: one store billing (AmazonBilling) made on first use, the transaction id
/// that ties the bank's analytics events to a purchase, and the offer last sent to the store.
/// Whether anything was paid is the store's answer and the server's confirmation; the client
/// grants nothing itself.
/// </summary>
public class InAppBilling
{
	private static InAppBilling _instance;

	private readonly IBilling _billing;

	public static InAppBilling instance
	{
		get { return _instance ?? (_instance = new InAppBilling()); }
	}

	public static string TransactionId { get; private set; }

	public static string LastOfferID { get; private set; }

	public static string LastOfferCurrency { get; private set; }

	public static string LastOfferPrice { get; private set; }

	public bool IsProcessing { get; set; }

	public bool PriceLoaded { get; private set; }

	private InAppBilling()
	{
		GenerateNewTransactionId();
		_billing = new AmazonBilling();
		_billing.OnPriceLoad += PriceLoadHandler;
		_billing.Init();
		_billing.SubscribeEvents();
	}

	public static void GenerateNewTransactionId()
	{
		TransactionId = Guid.NewGuid().ToString("N");
	}

	/// <summary>
	/// Sends the offer to the store. Nothing is sent while another purchase is open or before the
	/// store's prices are known (the store knows only the products it priced).
	/// </summary>
	public bool Buy(ProposalData proposal, int position = 0)
	{
		if (IsProcessing || !PriceLoaded)
			return false;
		LastOfferID = proposal.ProposalId.ToString();
		LastOfferPrice = proposal.ProposalPrice.ToString(System.Globalization.CultureInfo.InvariantCulture);
		LastOfferCurrency = string.Empty;
		CoreBase.Server.Bank.SendTransaction(TransactionId, LastOfferID, position);
		_billing.Buy(proposal.ProductId, proposal.ProposalId, TransactionId, LastOfferPrice, LastOfferCurrency);
		// The next purchase is a transaction of its own.
		GenerateNewTransactionId();
		return true;
	}

	private void PriceLoadHandler()
	{
		PriceLoaded = true;
	}
}
