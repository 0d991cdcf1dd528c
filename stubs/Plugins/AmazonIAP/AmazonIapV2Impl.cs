// Stand-in for Amazon in-app purchasing (com.amazon.device.iap.cpt): a store that knows no product and where
// nothing is paid. Every SKU asked for is unavailable, and a purchase of one answers INVALID_SKU, as the store
// answers for an SKU it does not sell, unless a test itself calls SetPurchase first.
using System;
using System.Collections.Generic;
using System.Linq;
using SimpleJson;
using UnityEngine;

namespace com.amazon.device.iap.cpt
{
	public class SkuInput
	{
		public string Sku;
	}

	public class SkusInput
	{
		public List<string> Skus;
	}

	public class ResetInput
	{
		public bool Reset;
	}

	public class NotifyFulfillmentInput
	{
		public string ReceiptId;
		public string FulfillmentResult;
	}

	public class RequestOutput
	{
		public string RequestId;
	}

	public class ProductData
	{
		public string Sku;
		public string Price;
	}

	public class PurchaseReceipt
	{
		public string ReceiptId;
		public string Sku;
		public string ProductType;
	}

	public class AmazonUserData
	{
		public string UserId;
		public string Marketplace;
	}

	public abstract class AmazonResponse
	{
		public string RequestId;
		public string Status;

		public string ToJson()
		{
			var json = new JSONClass();
			json["requestId"] = RequestId;
			json["status"] = Status;
			Fill(json);
			return json.ToString();
		}

		protected virtual void Fill(JSONClass json)
		{
		}

		protected static JSONClass UserJson(AmazonUserData user)
		{
			var json = new JSONClass();
			if (user != null)
			{
				json["userId"] = user.UserId;
				json["marketplace"] = user.Marketplace;
			}
			return json;
		}

		protected static JSONClass ReceiptJson(PurchaseReceipt receipt)
		{
			var json = new JSONClass();
			json["receiptId"] = receipt.ReceiptId;
			json["sku"] = receipt.Sku;
			json["productType"] = receipt.ProductType;
			return json;
		}
	}

	public class GetProductDataResponse : AmazonResponse
	{
		public Dictionary<string, ProductData> ProductDataMap = new Dictionary<string, ProductData>();
		public List<string> UnavailableSkus = new List<string>();

		protected override void Fill(JSONClass json)
		{
			var unavailable = new JSONArray();
			foreach (string sku in UnavailableSkus)
			{
				unavailable.Add(sku);
			}
			json["unavailableSkus"] = unavailable;
		}
	}

	public class GetPurchaseUpdatesResponse : AmazonResponse
	{
		public AmazonUserData AmazonUserData;
		public List<PurchaseReceipt> Receipts = new List<PurchaseReceipt>();
		public bool HasMore;

		protected override void Fill(JSONClass json)
		{
			json["amazonUserData"] = UserJson(AmazonUserData);
			var receipts = new JSONArray();
			foreach (PurchaseReceipt receipt in Receipts)
			{
				receipts.Add(ReceiptJson(receipt));
			}
			json["receipts"] = receipts;
		}
	}

	public class PurchaseResponse : AmazonResponse
	{
		public AmazonUserData AmazonUserData;
		public PurchaseReceipt PurchaseReceipt;

		protected override void Fill(JSONClass json)
		{
			json["amazonUserData"] = UserJson(AmazonUserData);
			if (PurchaseReceipt != null)
			{
				json["purchaseReceipt"] = ReceiptJson(PurchaseReceipt);
			}
		}
	}

	public class GetUserDataResponse : AmazonResponse
	{
		public AmazonUserData AmazonUserData;

		protected override void Fill(JSONClass json)
		{
			json["amazonUserData"] = UserJson(AmazonUserData);
		}
	}

	public delegate void GetProductDataResponseDelegate(GetProductDataResponse response);
	public delegate void GetPurchaseUpdatesResponseDelegate(GetPurchaseUpdatesResponse response);
	public delegate void PurchaseResponseDelegate(PurchaseResponse response);
	public delegate void GetUserDataResponseDelegate(GetUserDataResponse response);

	/// <summary>
	/// Answers each request on the next frame, as the store's callbacks come later than the call. Nothing is
	/// paid: a purchase answers INVALID_SKU, the catalogue knows no product, and the purchase updates list only what
	/// a test's own SetPurchase call granted and nothing has fulfilled yet.
	/// </summary>
	public class AmazonIapV2Impl
	{
		static AmazonIapV2Impl _instance;

		public static AmazonIapV2Impl Instance
		{
			get { return _instance ?? (_instance = new AmazonIapV2Impl()); }
		}

		event GetProductDataResponseDelegate _productData;
		event GetPurchaseUpdatesResponseDelegate _purchaseUpdates;
		event PurchaseResponseDelegate _purchase;
		event GetUserDataResponseDelegate _userData;

		readonly Dictionary<string, PurchaseReceipt> _granted = new Dictionary<string, PurchaseReceipt>();
		readonly List<PurchaseReceipt> _unfulfilled = new List<PurchaseReceipt>();
		readonly Queue<Action> _answers = new Queue<Action>();
		AmazonUserData _user;
		int _requests;
		Dispatcher _dispatcher;

		/// <summary>
		/// For a test only: the next purchase of the sku succeeds with this receipt for this user, and stays
		/// in the purchase updates until NotifyFulfillment names the receipt.
		/// </summary>
		public void SetPurchase(string sku, string receiptId, string userId, string marketplace)
		{
			_granted[sku] = new PurchaseReceipt { Sku = sku, ReceiptId = receiptId, ProductType = "CONSUMABLE" };
			_user = new AmazonUserData { UserId = userId, Marketplace = marketplace };
		}

		/// <summary>Delivers the answers still waiting (the next frame does it too).</summary>
		public void DeliverAnswers()
		{
			while (_answers.Count > 0)
			{
				_answers.Dequeue()();
			}
		}

		public RequestOutput Purchase(SkuInput input)
		{
			// No purchase screen appears here, unlike the Amazon store, which shows its own
			// purchase dialog before it answers.
			var response = new PurchaseResponse { RequestId = NextRequestId(), Status = "INVALID_SKU", AmazonUserData = _user };
			PurchaseReceipt receipt;
			if (input != null && input.Sku != null && _granted.TryGetValue(input.Sku, out receipt))
			{
				_granted.Remove(input.Sku);
				_unfulfilled.Add(receipt);
				response.Status = "SUCCESSFUL";
				response.PurchaseReceipt = receipt;
			}
			return Answer(response.RequestId, () => { if (_purchase != null) _purchase(response); });
		}

		public RequestOutput GetProductData(SkusInput input)
		{
			var response = new GetProductDataResponse { RequestId = NextRequestId(), Status = "SUCCESSFUL" };
			// ProductDataMap stays empty in this stub, while the Amazon store fills it with the
			// price and details of each SKU it sells.
			if (input != null && input.Skus != null)
			{
				response.UnavailableSkus.AddRange(input.Skus);
			}
			return Answer(response.RequestId, () => { if (_productData != null) _productData(response); });
		}

		public RequestOutput GetPurchaseUpdates(ResetInput input)
		{
			// input.Reset is ignored in this stub, so every call lists the same unfulfilled
			// receipts. On Amazon, Reset set to true asks for the whole purchase history from the
			// start.
			var response = new GetPurchaseUpdatesResponse { RequestId = NextRequestId(), Status = "SUCCESSFUL", AmazonUserData = _user ?? new AmazonUserData() };
			response.Receipts.AddRange(_unfulfilled);
			return Answer(response.RequestId, () => { if (_purchaseUpdates != null) _purchaseUpdates(response); });
		}

		public void NotifyFulfillment(NotifyFulfillmentInput input)
		{
			if (input != null)
			{
				// FulfillmentResult is ignored in this stub: FULFILLED and UNAVAILABLE alike drop
				// the receipt, and nothing is reported to a store, as the Amazon call reports it.
				_unfulfilled.RemoveAll(r => r.ReceiptId == input.ReceiptId);
			}
		}

		public void AddGetProductDataResponseListener(GetProductDataResponseDelegate listener) { _productData += listener; }
		public void RemoveGetProductDataResponseListener(GetProductDataResponseDelegate listener) { _productData -= listener; }
		public void AddGetPurchaseUpdatesResponseListener(GetPurchaseUpdatesResponseDelegate listener) { _purchaseUpdates += listener; }
		public void RemoveGetPurchaseUpdatesResponseListener(GetPurchaseUpdatesResponseDelegate listener) { _purchaseUpdates -= listener; }
		public void AddPurchaseResponseListener(PurchaseResponseDelegate listener) { _purchase += listener; }
		public void RemovePurchaseResponseListener(PurchaseResponseDelegate listener) { _purchase -= listener; }
		/// <summary>
		/// No request in this stub raises _userData, so a user-data listener never hears anything.
		/// Amazon's own class offers a GetUserData call that answers these listeners.
		/// </summary>
		public void AddGetUserDataResponseListener(GetUserDataResponseDelegate listener) { _userData += listener; }
		public void RemoveGetUserDataResponseListener(GetUserDataResponseDelegate listener) { _userData -= listener; }

		string NextRequestId()
		{
			return (++_requests).ToString();
		}

		RequestOutput Answer(string requestId, Action answer)
		{
			_answers.Enqueue(answer);
			if (_dispatcher == null)
			{
				var go = new GameObject("AmazonIapV2Impl");
				UnityEngine.Object.DontDestroyOnLoad(go);
				_dispatcher = go.AddComponent<Dispatcher>();
			}
			return new RequestOutput { RequestId = requestId };
		}

		/// <summary>Hands the waiting answers over once a frame.</summary>
		class Dispatcher : MonoBehaviour
		{
			void Update()
			{
				Instance.DeliverAnswers();
			}
		}
	}
}
