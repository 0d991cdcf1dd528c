using System;

/// <summary>
/// A store's in-app purchasing as InAppBilling drives it: prices come in with OnPriceLoad, a
/// purchase answers with OnBuyResponse, and the server confirms what the store granted.
/// </summary>
public interface IBilling : IDisposable
{
	event EmptyHandler OnPriceLoad;

	event EmptyHandler OnBuyResponse;

	void Init();

	void Buy(string item, int proposalId, string transactionId, string price, string currency);

	void SubscribeEvents();

	void UnsubscribeEvents();

	void TestBuy(int proposalId, string transactionId);
}
