using Data;

/// <summary>
/// Keeps the daily bonus chest of the player (its timer) and the daily login bonus, fed by the
/// GamePlugin's daily bonus events. The copy in Assets/Scripts/Managers is the older form that
/// the older chest block uses.
/// </summary>
public class DailyBonusManager : BaseManager
{
	public DailyBonusManager()
	{
		CoreBase.Server.Game.DailyBonusUpdated += DailyBonusUpdatedHandler;
		CoreBase.Server.Game.DailyBonusAdded += DailyBonusAddedHandler;
		CoreBase.Server.Game.DailyLoginBonusAdded += DailyLoginBonusAddedHandler;
	}

	/// <summary>
	/// The chest's timer changed; gets the new one.
	/// </summary>
	public event ParameterHandler<DailyBonusData> DailyBonusUpdated;

	/// <summary>
	/// The chest was opened; gets what it held.
	/// </summary>
	public event ParameterHandler<DailyBonusPresentData> DailyBonusAdded;

	public event ParameterHandler<int> DailyLoginBonusAdded;

	public event ParameterHandler<int> DailyLoginBonusGetted;

	public DailyBonusData DailyBonus { get; private set; }

	/// <summary>
	/// The login bonus waiting to be taken, or -1 once taken.
	/// </summary>
	public int DailyLoginBonusID { get; private set; }

	/// <summary>
	/// Takes the login bonus; listeners get its id before it becomes -1.
	/// </summary>
	public void GetDailyLoginBonus()
	{
		CoreBase.Server.Game.DailyLognBonusGetAward();
		if (DailyLoginBonusGetted != null)
			DailyLoginBonusGetted(DailyLoginBonusID);
		DailyLoginBonusID = -1;
	}

	void DailyBonusUpdatedHandler(DailyBonusData data)
	{
		if (DailyBonus != null)
			RemoveTimer(DailyBonus);
		DailyBonus = data;
		AddTimer(data);
		if (DailyBonusUpdated != null)
			DailyBonusUpdated(data);
	}

	void DailyBonusAddedHandler(DailyBonusPresentData data)
	{
		if (DailyBonusAdded != null)
			DailyBonusAdded(data);
	}

	void DailyLoginBonusAddedHandler(int id)
	{
		DailyLoginBonusID = id;
		if (DailyLoginBonusAdded != null)
			DailyLoginBonusAdded(id);
	}
}
