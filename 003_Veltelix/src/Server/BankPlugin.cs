/*
 * Connects the client's bank and in-app purchase flow to the server. The constructor routes seven
 * server pushes to C# events, each raised only when it has subscribers; some pass the raw
 * SocketEventData, others a parsed object or a single integer. The public methods build requests
 * that confirm store purchases and report bank analytics, and many stamp them with cts, the
 * current UTC time in milliseconds since the Unix epoch as text. TransactionResult takes the offer
 * id, currency and price from InAppBilling's last-offer fields, so it reports whatever offer that
 * class stored last.
 */
#region using directives

using System;
using System.Linq;
using UnityEngine;
using System.Security.Cryptography;
using Server;
using SimpleJson;

#endregion

namespace Server
{
    public class BankPlugin : BasePlugin
    {
        #region Constants

        public const string BANK_ADD = "bnk.add";
        public const string BANK_UPDATE = "bnk.upd";
        public const string SHOW_PROPOSAL = "bnk.shw";
        public const string PURCHASE = "act.gpp";
        public const string PURCHASE_AMAZON_V2 = "act.azp";
        public const string PURCHASE_V2 = "act.gpp2";
        public const string PURCHASE_IOS = "act.asp";
        public const string PURCHASE_IOS_V2 = "act.asp2";
        public const string PURCHASE_IOS_V3 = "act.asp3";
        public const string PURCHASE_IOS_V4 = "act.asp4";
        public const string PURCHASE_IOS_UNKNOWN = "act.unk";
        public const string PURCHASE_COMPLETE = "pmn.suc";
        public const string PRODUCT_LIST = "prd.add";
        public const string CONSUME_PURCHASE_SUCCESS = "pmn.sio";
        public const string CONSUME_PURCHASE_FAILED = "pmn.fio";

        public const string DEPOSIT_TRIGGER = "bit.ddt";
        public const string BANK_WINDOW = "bit.dbw";
        public const string SEND_TRANSACTION = "bit.dst";
        public const string SEND_TRANSACTION_V2 = "bit.dst2";
        public const string TRANSACTION_RESULT = "bit.dtr";
        public const string TRANSACTION_RESULT_V2 = "bit.dtr2";

        public const string REFRESH_OFFERS = "act.rfp";
        public const string AMAZON_TEST_PURCHASE = "adm.ztp";
        public const string ANDROID_TEST_PURCHASE = "adm.gtp";
        public const string IOS_TEST_PURCHASE = "adm.atp";

        public const string GP_FREE_OFFER = "act.fpp";

        #endregion

        #region Constructor

        public BankPlugin(ServerController server)
        {
            server.AddServerEventListener(BANK_ADD, this.BankAddHandler);
            server.AddServerEventListener(BANK_UPDATE, this.BankUpdateHandler);
            server.AddServerEventListener(SHOW_PROPOSAL, this.ShowProposalHandler);
            // pmn.suc goes to PurchaseHandler, which forwards the raw SocketEventData, so
            // subscribers parse the payload themselves.
            server.AddServerEventListener(PURCHASE_COMPLETE, this.PurchaseHandler);
            server.AddServerEventListener(PRODUCT_LIST, this.ProductListHandler);
            server.AddServerEventListener(CONSUME_PURCHASE_SUCCESS, this.ConsumeSuccessHandler);
            server.AddServerEventListener(CONSUME_PURCHASE_FAILED, this.ConsumeFailedHandler);
        }

        #endregion

        #region Event Handlers

        public event ParameterHandler<Data.BankEventData> Added;

        public event ParameterHandler<Data.BankEventData> Changed;

        public event ParameterHandler<int> ShowProposal;

        public event ParameterHandler<SocketEventData> PurchaseCompleted;

        public event ParameterHandler<Data.BankProductEventData> ProductList;

        public event ParameterHandler<int> ConsumeFailed;

        public event ParameterHandler<SocketEventData> ConsumeSuccess;
        #endregion

        #region Event Invotkers

        /// <summary>
        /// Like PurchaseHandler, this forwards the whole push without parsing.
        /// </summary>
        private void ConsumeSuccessHandler(SocketEventData data)
        {
            if (this.ConsumeSuccess != null)
            {
                this.ConsumeSuccess(data);
            }
        }

        private void ConsumeFailedHandler(SocketEventData data)
        {
            if (this.ConsumeFailed != null)
            {
                // Only the st integer of the failure push reaches subscribers.
                this.ConsumeFailed(data.GetInt("st"));
            }
        }

        private void BankAddHandler(SocketEventData data)
        {
            if (this.Added != null)
            {
                // Add and update pushes both become BankEventData built from the whole push, so
                // Added and Changed subscribers get the same shape.
                this.Added(new Data.BankEventData(data));
            }
        }

        private void BankUpdateHandler(SocketEventData data)
        {
            if (this.Changed != null)
            {
                this.Changed(new Data.BankEventData(data));
            }
        }

        private void ShowProposalHandler(SocketEventData data)
        {
            if (this.ShowProposal != null)
            {
                // Only the ppi value, read as an integer, reaches subscribers.
                this.ShowProposal(data.Data["ppi"].AsInt);
            }
        }

        private void PurchaseHandler(SocketEventData data)
        {
            if (this.PurchaseCompleted != null)
            {
                this.PurchaseCompleted(data);
            }
        }

        private void ProductListHandler(SocketEventData data)
        {
            if (this.ProductList != null)
            {
                // The product push is parsed into BankProductEventData before subscribers see it.
                this.ProductList(new Data.BankProductEventData(data));
            }
        }
        #endregion


        public void RefreshOffers()
        {
            this.SendAndWait(RequestBuilder.Build(REFRESH_OFFERS));
        }

        #region public methods

        /// <summary>
        /// isFail does not stop the request; it is still sent, with fp set to that flag.
        /// </summary>
        public void ConfirmPurchaseAmazon(string receiptId, string userId, string internalTransactId, string sessionId, int proposalId, string localPrice, string marketPlace, bool isFail = false, int timerId = -1)
        {
            // cts is UtcNow minus the Unix epoch in whole milliseconds, sent as text: 2.5 seconds
            // after the epoch gives "2500".
            var request = RequestBuilder
                .Build(PURCHASE_AMAZON_V2)
                .AddParam("r", receiptId)
                .AddParam("aui", userId)
                .AddParam("iti", internalTransactId)
                .AddParam("sid", sessionId)
                .AddParam("pl", localPrice)
                .AddParam("cl", marketPlace)
                .AddParam("fp", isFail)
                .AddParam("cts", Convert.ToInt64((DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalMilliseconds).ToString());

            // pid and tid are sent only when positive, so the defaults 0 and -1 leave them out;
            // proposalId 7 with timerId -1 sends pid 7 and no tid.
            if (proposalId > 0)
                request.AddParam("pid", proposalId);

            if (timerId > 0)
                request.AddParam("tid", timerId);

            this.SendAndWait(request);
        }

        public void ConfirmPurchase(string sig, string receipt, string internalTransactId, string sessionId)
        {
            #region Parameters
            // The command ends up as PURCHASE_V2, act.gpp2, in every call.
            string purchaseCommand = string.Empty;
            purchaseCommand = PURCHASE_V2;
            #endregion

            // Unlike the Amazon path, no proposal or timer id is added here.
            var request = RequestBuilder.Build(purchaseCommand)
                .AddParam("r", receipt)
                .AddParam("iti", internalTransactId)
                .AddParam("sid", sessionId)
                .AddParam("cts", Convert.ToInt64((DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalMilliseconds).ToString());

            request.AddParam("sig", sig);

            this.SendAndWait(request);
        }

        public void TestPurchase(int proposalId, string internalTransactionId, int timerId = 0)
        {
            CoreBase.Log("TestPurchase");
        }

        #endregion

        #region Analytics

        public void DepositTrigger(string internalTransactionId, int triggerType, string[] triggerIds, int proposalId = 0)
        {
            // A null triggerIds becomes an empty array, so tti is sent empty, while {"a","b"}
            // joins to "a,b". pid is always sent, 0 by default, unlike in ConfirmPurchaseAmazon.
            this.SendAndWait(RequestBuilder.Build(DEPOSIT_TRIGGER)
                .AddParam("trt", triggerType)
                .AddParam("tti", string.Join(",", triggerIds == null ? new string[0] : triggerIds))
                .AddParam("iti", internalTransactionId)
                .AddParam("pid", proposalId)
                .AddParam("cts", Convert.ToInt64((DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalMilliseconds).ToString()));
        }

        public void BankWindow(string internalTransactionId, string offerId, int offerPosition, string playerLocation, int actionId, int refreshClicksCount, JSONArray jsonOffers)
        {
            // Sends the same bit.dbw event as BankWindowClose but also carries the chosen offer in
            // soi and its position in sop.
            this.SendAndWait(RequestBuilder.Build(BANK_WINDOW)
                .AddParam("soi", offerId)
                .AddParam("sop", offerPosition)
                .AddParam("iti", internalTransactionId)
                .AddParam("aid", actionId)
                .AddParam("pln", playerLocation)
                .AddParam("ucnt", refreshClicksCount)
                .AddParam("ofs", jsonOffers)
                .AddParam("cts", Convert.ToInt64((DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalMilliseconds).ToString()));
        }

        public void BankWindowClose(string internalTransactionId, string playerLocation, int actionId, int refreshClicksCount, JSONArray jsonOffers)
        {
            // Same event and fields as BankWindow except soi and sop.
            this.SendAndWait(RequestBuilder.Build(BANK_WINDOW)
                .AddParam("iti", internalTransactionId)
                .AddParam("aid", actionId)
                .AddParam("pln", playerLocation)
                .AddParam("ucnt", refreshClicksCount)
                .AddParam("ofs", jsonOffers)
                .AddParam("cts", Convert.ToInt64((DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalMilliseconds).ToString()));
        }

        public void SendTransaction(string internalTransactionId, string offerId, int offerPosition)
        {
            // This overload sends bit.dst with no price, currency or cts; the longer one sends
            // bit.dst2 with them.
            this.SendAndWait(RequestBuilder.Build(SEND_TRANSACTION)
                .AddParam("iti", internalTransactionId)
                .AddParam("oid", offerId)
                .AddParam("opn", offerPosition));
        }

        public void SendTransaction(string internalTransactionId, string offerId, int offerPosition, string price, string currency, string oldPrice)
        {
            // Price, currency and old price travel as the given strings, under p, c and po.
            this.SendAndWait(RequestBuilder.Build(SEND_TRANSACTION_V2)
                .AddParam("iti", internalTransactionId)
                .AddParam("oid", offerId)
                .AddParam("opn", offerPosition)
                .AddParam("c", currency)
                .AddParam("p", price)
                .AddParam("po", oldPrice)
                .AddParam("cts", Convert.ToInt64((DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalMilliseconds).ToString()));
        }

        public void TransactionResult(string internalTransactionId, int transactionStatus, string info = null)
        {
            // Logs the same InAppBilling values that are read again just below, at call time.
            CoreBase.LogWarning(string.Format(">>>>>>>>>>>>>>>>>>>>>>>Transaction result: iti:{0}, sts:{1}, oid:{2}, c:{3}, p:{4}", internalTransactionId, transactionStatus, InAppBilling.LastOfferID, InAppBilling.LastOfferCurrency, InAppBilling.LastOfferPrice));

            RequestBuilder tr = RequestBuilder.Build(TRANSACTION_RESULT_V2);
            tr.AddParam("iti", internalTransactionId);
            tr.AddParam("sts", transactionStatus);
            tr.AddParam("oid", InAppBilling.LastOfferID);
            tr.AddParam("c", InAppBilling.LastOfferCurrency);
            tr.AddParam("p", InAppBilling.LastOfferPrice);
            tr.AddParam("cts", Convert.ToInt64((DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalMilliseconds).ToString());
            // info is optional; a null or empty value leaves out i entirely.
            if (!string.IsNullOrEmpty(info))
            {
                tr.AddParam("i", info);
            }
            this.SendAndWait(tr);
        }

        public void FreeOfferTransaction(int proposelId)
        {
            RequestBuilder tr = RequestBuilder.Build(GP_FREE_OFFER);
            // The proposal id goes under pig, and no timestamp is added.
            tr.AddParam("pig", proposelId);
            this.SendAndWait(tr);
        }

        #endregion
    }
}
