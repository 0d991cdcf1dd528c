/*
 * Connects the game server's bank with the Amazon in-app purchase plugin. Init hooks server events
 * and SubscribeEvents hooks Amazon callbacks. When the server sends its product list, the
 * ProductId-to-SKU map is rebuilt, stored transactions are reloaded, and Amazon is asked for
 * prices and pending receipts. Buy records a pending transaction before asking Amazon to purchase.
 * Amazon's reply attaches a receipt and forwards it to the server for confirmation, and the
 * server's completion event removes the record and reports the receipt to Amazon as fulfilled. The
 * pending list is written to PlayerPrefs after every change, so unconfirmed purchases survive a
 * restart.
 */
using com.amazon.device.iap.cpt;
using UnityEngine;
using System.Collections.Generic;
using System;
using Data;

/// <summary>
/// Class is using for "InAppBilling" class
/// </summary>
public class AmazonBilling : IBilling
{
  /// <summary>
  /// The whole pending-transaction list is stored as one JSON string under this key itself, not
  /// under one key per transaction.
  /// </summary>
  private const string PREFS_TRANSACTIONS_PREFIX = "AMAZON_BILLING_";

  private readonly string STATUS_SUCCESSFUL = "SUCCESSFUL";
  private readonly string STATUS_NOT_SUPPORTED = "NOT_SUPPORTED";
  private readonly string STATUS_FAILED = "FAILED";
  private readonly string STATUS_INVALID_SKU = "INVALID_SKU";
  private readonly string STATUS_ALREADY_PURCHASED = "ALREADY_PURCHASED";
  private readonly string FULFILLED = "FULFILLED";
  private readonly string UNAVAILABLE = "UNAVAILABLE";
  private readonly string PRODUCT_TYPE_CONSUMABLE = "CONSUMABLE";
  private readonly string PRODUCT_TYPE_ENTITLED = "ENTITLED";
  private readonly string PRODUCT_TYPE_SUBSCRIPTION = "SUBSCRIPTION";

  /// <summary>
  /// Maps server ProductId to Amazon SKU (the server's ProductKey); it is rebuilt on every product
  /// list, and Buy cannot run before it has been filled.
  /// </summary>
  private Dictionary<string, string> productsDictionary = new Dictionary<string, string>();
  /// <summary>
  /// Maps SKU to the localized price string from the last successful product-data response; a SKU
  /// missing here gives Buy a null LocalPrice.
  /// </summary>
  private Dictionary<string, string> productsLocalPricesDictionary = new Dictionary<string, string>();
  /// <summary>
  /// Holds purchases that were started but not yet completed by the server, oldest first;
  /// OnPurchaseResponse relies on the newest one being the purchase in flight.
  /// </summary>
  private List<TransactionData> _transactions = new List<TransactionData>();

  /// <summary>
  /// Describes one pending purchase; ReceiptId and UserId stay empty until Amazon answers, and the
  /// whole object is serialized to PlayerPrefs.
  /// </summary>
  public class TransactionData
  {
    public string Sku;
    public int ProposalId;
    public string TransactionId;
    public string SessionId;
    public string ReceiptId;
    public string UserId;
    public string LocalPrice;    
  }

  #region IBILLING

  public event EmptyHandler OnPriceLoad;

  public event EmptyHandler OnBuyResponse;

  /// <summary>
  /// Hooks only server events here; Amazon callbacks come from SubscribeEvents, and Dispose undoes
  /// just these two handlers.
  /// </summary>
  public void Init()
  {
    CoreBase.LogVerbose("amazon iap init");
    CoreBase.Server.Bank.PurchaseCompleted += BankOnPurchaseCompleted;
    CoreBase.Server.Bank.ProductList += BankOnProductList;
  }

  // Send request to process a user's transaction
  public void Buy(string item, int proposalId, string transactionId, string price, string currency) 
  {
    CoreBase.LogVerbose("amazon iap buy item:" + item + " proposal:" + proposalId);
    // Throws KeyNotFoundException when item is not a ProductId from the last server product list.
    string sku = productsDictionary[item];
    // get Amazon's local price for product
    string localPrice;
    productsLocalPricesDictionary.TryGetValue(sku, out localPrice);

    // The record is added and saved before the Amazon request, so if the app stops mid-purchase,
    // OnGetPurchaseUpdatesResponse can still match it later by SKU.
    AddTransaction(sku, transactionId, CoreBase.Game.SessionId, proposalId, localPrice);
    AmazonIapV2Impl.Instance.Purchase(new SkuInput() { Sku = sku });
    // Cleared again by OnPurchaseResponse or by BankOnPurchaseCompleted.
    InAppBilling.instance.IsProcessing = true;
  }

  public void SubscribeEvents()
  {
    CoreBase.LogVerbose("AmazonBilling.SubscribeEvents");
    AmazonIapV2Impl.Instance.AddGetProductDataResponseListener(OnGetProductDataResponse);
    AmazonIapV2Impl.Instance.AddGetPurchaseUpdatesResponseListener(OnGetPurchaseUpdatesResponse);
    AmazonIapV2Impl.Instance.AddPurchaseResponseListener(OnPurchaseResponse);
    AmazonIapV2Impl.Instance.AddGetUserDataResponseListener(OnGetUserDataResponse);
  }

  public void UnsubscribeEvents()
  {
    CoreBase.LogVerbose("AmazonBilling.UnsubscribeEvents");
    AmazonIapV2Impl.Instance.RemoveGetProductDataResponseListener(OnGetProductDataResponse);
    AmazonIapV2Impl.Instance.RemoveGetPurchaseUpdatesResponseListener(OnGetPurchaseUpdatesResponse);
    AmazonIapV2Impl.Instance.RemovePurchaseResponseListener(OnPurchaseResponse);
    AmazonIapV2Impl.Instance.RemoveGetUserDataResponseListener(OnGetUserDataResponse);
  }

  public void TestBuy(int proposalId, string transactionId) 
  {
    CoreBase.LogVerbose("amazon iap test buy: proposal:" + proposalId);
    CoreBase.Server.Bank.TestPurchase(proposalId, transactionId);
  }

  public void Dispose()
  {
    CoreBase.Server.Bank.PurchaseCompleted -= BankOnPurchaseCompleted;
    CoreBase.Server.Bank.ProductList -= BankOnProductList;
  }

#endregion

  #region AMAZON EVENTS

  private void OnGetProductDataResponse
    (GetProductDataResponse response)
  {
    CoreBase.LogVerbose("amazon iap OnGetProductDataResponse:" + response.ToJson());
    if (response.Status != STATUS_SUCCESSFUL)
    {
      return;
    }
    // Prices are rebuilt from scratch; a product that Amazon did not return keeps its previous
    // ProductPrice but gets no entry here.
    productsLocalPricesDictionary.Clear();
    // sync our dictionary with Amazon's items catalog
    foreach (Data.ProductData productData in CoreBase.Game.User.BankProduct)
    {
      com.amazon.device.iap.cpt.ProductData result = null;
      // The lookup key is the server's ProductKey, which is also the SKU used by Buy.
      if (!response.ProductDataMap.TryGetValue(productData.ProductKey, out result))
      {
        continue;
      }
      productData.ProductPrice = result.Price;
      productsLocalPricesDictionary.Add(result.Sku, result.Price);
    }
    // send events to InAppBilling class
    if (OnPriceLoad != null)
    {
      OnPriceLoad();
    }
  }

  /// get all available purchases for account
  private void OnGetPurchaseUpdatesResponse
    (GetPurchaseUpdatesResponse response)
  {
    CoreBase.LogVerbose("amazon iap OnGetPurchaseUpdatesResponse:" + response.ToJson());
    if (response.Status != STATUS_SUCCESSFUL)
    {
      return;
    }
    foreach (var purchaseItem in response.Receipts)
    {
      // Only consumables are reconciled; entitlements and subscriptions are skipped.
      if (purchaseItem.ProductType != PRODUCT_TYPE_CONSUMABLE)
      {
        continue;
      }
      // find if transaction already exist
      TransactionData transaction = FindTransactionByReceipt(purchaseItem.ReceiptId);     
      if (transaction == null)
      {
        // try to find transaction by sku and save ReceiptId
        transaction = FindTransactionBySku(purchaseItem.Sku, true);
      }
      // transaction exist so we allready bought this item, confirm purchase
      if (transaction != null)
      {
        // Stores the receipt so that the server's completion event can later find and remove this
        // record by receipt.
        transaction.ReceiptId = purchaseItem.ReceiptId;
        SaveTransactions();
        CoreBase.Server.Bank.ConfirmPurchaseAmazon(purchaseItem.ReceiptId, 
          response.AmazonUserData.UserId, 
          transaction.TransactionId, 
          transaction.SessionId, 
          transaction.ProposalId, 
          transaction.LocalPrice, 
          response.AmazonUserData.Marketplace, 
          false);
      }
      else
      {
        // no transaction was found so purchase this item to our account
        CoreBase.Server.Bank.ConfirmPurchaseAmazon(purchaseItem.ReceiptId, 
          response.AmazonUserData.UserId, 
          string.Empty, 
          string.Empty, 
          0, 
          string.Empty, 
          response.AmazonUserData.Marketplace, 
          true);
      }
    }
  }

   /// Amazon response with results of transation
  private void OnPurchaseResponse
    (PurchaseResponse response)
  {
    CoreBase.LogVerbose("amazon iap OnPurchaseResponse:" + response.ToJson());
    // Processing ends on any Amazon reply, successful or not, and listeners are told before the
    // transaction is examined.
    InAppBilling.instance.IsProcessing = false;
    if (OnBuyResponse != null)
    {
      OnBuyResponse();
    }

    // Assumes the reply belongs to the most recently added transaction; with an empty list the
    // reply is only logged.
    TransactionData transaction = GetLastTransaction();
    if (transaction == null)
    {
      CoreBase.LogWarning("AmazonBilling.OnPurchaseResponse: empty last transaction");
      return;
    }
    // Transaction failed
    if (response.Status != STATUS_SUCCESSFUL)
    {
      RemoveTransaction(transaction);
      // Close transaction on our server
      CoreBase.Server.Bank.TransactionResult(transaction.TransactionId, (response.Status == STATUS_FAILED)?3:5); 
      return;
    }
    transaction.ReceiptId = response.PurchaseReceipt.ReceiptId;
    transaction.UserId = response.AmazonUserData.UserId;
    // Saved before confirming, so the receipt stays stored even if the server never answers.
    SaveTransactions();

    CoreBase.Server.Bank.ConfirmPurchaseAmazon(transaction.ReceiptId, 
      transaction.UserId, 
      transaction.TransactionId, 
      transaction.SessionId, 
      transaction.ProposalId, 
      transaction.LocalPrice, 
      response.AmazonUserData.Marketplace,
      false);
  }

  private void OnGetUserDataResponse(GetUserDataResponse response)
  {
    CoreBase.LogVerbose("amazon iap OnGetUserDataResponse:" + response.ToJson());

    if (response.Status != STATUS_SUCCESSFUL)
    {
      return;
    }
  }

#endregion

  #region EVENTS FROM SERVER

  private void BankOnProductList(BankProductEventData socketEventData)
  {
    CoreBase.LogVerbose("amazon iap BankOnProductList: {0}", socketEventData.Products.Count);
    // sync product keys and ids
    productsDictionary.Clear();
    int iCnt = socketEventData.Products.Count;
    for (int i = 0; i < iCnt; i++)
    {
      // Add throws ArgumentException if the server sends the same ProductId twice.
      productsDictionary.Add(socketEventData.Products[i].ProductId, socketEventData.Products[i].ProductKey);
    }

    // Replaces the in-memory list with the stored one, when there is one, before pending receipts
    // are requested, so those receipts can be matched to saved records.
    LoadTransactions();
    // Get prices
    AmazonIapV2Impl.Instance.GetProductData(new SkusInput() { Skus = new List<string>(productsDictionary.Values) });
    // Get pending transactions 
    AmazonIapV2Impl.Instance.GetPurchaseUpdates(new ResetInput() { Reset = true });
  }

  /// Server response with results of transation
  private void BankOnPurchaseCompleted
    (Server.SocketEventData socketEventData)
  {
    CoreBase.LogVerbose("amazon iap BankOnPurchaseCompleted");
    // The server sends an array under "pmn", and each node carries a receipt id under "r".
    var xData = socketEventData.GetArray("pmn");
    foreach (SimpleJson.JSONNode jsonNode in xData)
    {
      var item = jsonNode;
      string receiptId = item["r"].Value;
      // remove from transactions list
      TransactionData transaction = FindTransactionByReceipt(receiptId);
      // A receipt with no local record is still reported to Amazon as fulfilled below.
      if (transaction != null)
      {
        RemoveTransaction(transaction);
      }
      // Tell Amazon that the entitlement has been 
      // delivered to the user
      AmazonIapV2Impl.Instance.NotifyFulfillment(new NotifyFulfillmentInput() { ReceiptId = receiptId, FulfillmentResult = FULFILLED });
    }

    // Cleared once for the whole batch, even when the batch is empty.
    InAppBilling.instance.IsProcessing = false;
  }

  #endregion

  #region Transactions

  private void LoadTransactions()
  {
    string json = PlayerPrefs.GetString(PREFS_TRANSACTIONS_PREFIX, string.Empty);
    if (string.IsNullOrEmpty(json))
    {
      return;
    }
    // Replaces rather than merges any transactions already held in memory.
    _transactions = JSONSerializer.DeserializeFromJsonString<List<TransactionData>>(json);
  }

  private void SaveTransactions()
  {
    string json = JSONSerializer.SerializeToJsonString(_transactions);
    PlayerPrefs.SetString(PREFS_TRANSACTIONS_PREFIX, json);
    PlayerPrefs.Save();
  }

  private void AddTransaction(string sku, string transactionId, string sessionId, int proposalId, string localPrice)
  {
    TransactionData transaction = new TransactionData();
    transaction.Sku = sku;
    transaction.TransactionId = transactionId;
    transaction.SessionId = sessionId;
    transaction.ProposalId = proposalId;
    transaction.LocalPrice = localPrice;
    _transactions.Add(transaction);
    SaveTransactions();
  }

  /// <summary>
  /// Searches from the oldest record and returns the first match; a null receiptId matches a record
  /// whose receipt is still unset.
  /// </summary>
  private TransactionData FindTransactionByReceipt(string receiptId)
  {
    for (int i = 0; i < _transactions.Count; i++)
    {
      TransactionData transaction = _transactions[i];
      if (transaction.ReceiptId == receiptId)
      {
        return transaction;
      }
    }
    return null;
  }

  /// <summary>
  /// Scans from newest to oldest, so with two pending buys of one SKU the later one is chosen; with
  /// requireEmptyReceipt set, records that already hold a receipt are skipped.
  /// </summary>
  private TransactionData FindTransactionBySku(string sku, bool requireEmptyReceipt)
  {
    int index = _transactions.Count;
    while (index > 0)
    {
      TransactionData transaction = _transactions[--index];
      if (requireEmptyReceipt == true && string.IsNullOrEmpty(transaction.ReceiptId) == false)
      {
        continue;
      }
      if (transaction.Sku == sku)
      {
        return transaction;
      }
    }
    return null;
  }

  private TransactionData GetLastTransaction()
  {
    // Returns null when the list is empty.
    return _transactions.Count > 0 ? _transactions[_transactions.Count - 1] : null;
  }

  private void RemoveTransaction(TransactionData transaction)
  {
    // Saved immediately so that the removal survives a restart.
    _transactions.Remove(transaction);
    SaveTransactions();
  }

  #endregion
 
}
