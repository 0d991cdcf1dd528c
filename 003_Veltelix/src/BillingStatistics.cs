using Braredex.Vikings.Server.API;

/// <summary>
/// Remembers what led the player to the bank (a trigger and the ids of what he wanted) and reports
/// it with the purchase's transaction id when the bank opens.
/// </summary>
public static class BillingStatistics
{
	private static TriggerType _triggerType;
	private static string[] _triggerIds = new string[0];

	public static void SetTriggerType(TriggerType type, params string[] ids)
	{
		_triggerType = type;
		_triggerIds = ids ?? new string[0];
	}

	/// <summary>
	/// Reports the trigger last set, under a new transaction id, and clears it.
	/// </summary>
	public static void DepositTriggerEvent()
	{
		DepositTriggerEvent(_triggerType, _triggerIds, 0);
		_triggerType = default(TriggerType);
		_triggerIds = new string[0];
	}

	public static void DepositTriggerEvent(TriggerType type, string[] ids, int proposalId)
	{
		InAppBilling.GenerateNewTransactionId();
		CoreBase.Server.Bank.DepositTrigger(InAppBilling.TransactionId, (int)type, ids, proposalId);
	}
}
