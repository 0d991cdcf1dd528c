using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The game behind CoreBase.Game: the player's state, the game dictionary, the managers that keep
/// them in step with the server, and whether the game runs. The login and the managers are in
/// the Game.*.cs files beside this one.
/// </summary>
public partial class Game : MonoBehaviour
{
	public const string LoginIdKey = "LoginId";
	public const string FacebookTokenKey = "FacebookToken";
	private const string LastUserIdKey = "LastUserId";

	/// <summary>
	/// PlayerPrefs keys kept for one user only.
	/// </summary>
	private static readonly List<string> _prefsKeysToReset = new List<string>();

	private double _serverTime;
	private float _serverTimeReceivedAt;

	/// <summary>
	/// Set while the application quits, so nothing starts new animations on objects going away.
	/// </summary>
	public static bool ClosingGame { get; private set; }

	/// <summary>
	/// Set once the managers are in place, well before the login.
	/// </summary>
	public bool IsReady { get; private set; }

	/// <summary>
	/// Set from gam.stt until the game stops.
	/// </summary>
	public bool IsStarted { get; private set; }

	/// <summary>
	/// Set by a fast stop, which keeps the views for a quick return.
	/// </summary>
	public bool IsFast { get; private set; }

	/// <summary>
	/// Server warning codes that are expected and shown to no one.
	/// </summary>
	public readonly HashSet<int> WarningsToIgnore = new HashSet<int>();

	public event EmptyHandler GameStarted;

	public event EmptyHandler GameStopped;

	/// <summary>
	/// Server time in seconds: the last srv.tim value plus the time since it came.
	/// </summary>
	public double ServerTime
	{
		get { return _serverTime + (Time.realtimeSinceStartup - _serverTimeReceivedAt); }
	}

	/// <summary>
	/// A PlayerPrefs key kept for one user only: it is deleted when another user logs in.
	/// </summary>
	public static void RegisterPrefsKeyToResetOnUserChanged(string key)
	{
		if (!_prefsKeysToReset.Contains(key))
		{
			_prefsKeysToReset.Add(key);
		}
	}

	public void CreateManagers()
	{
		SubscribeServer();

		CreateUserManager();
		CreateAllianceManager();
		CreateCityManager();
		CreateUnitsManager();
		CreateUnitsImproveManager();
		CreateKingdomManager();
		CreateCompetitionsManager();
		CreateCounselorManager();
		CreateCraftManager();
		CreateTaskManager();
		CreateMailManager();
		CreateContactsManager();
		CreateVipStatusManager();
		CreateDailyBonusManager();

		CreateBuildingManager();
		CreateResearchManager();
		CreateItemManager();
		CreateHeroManager();
		CreateMarchManager();
		CreateEnemyManager();
		CreateAssaultManager();
		CreateAllianceCityManager();
		CreateAllianceCityBuildingManager();
		CreateAllianceCityRecipeManager();
		CreateAllianceCityConversionManager();
		CreateAllianceResearchManager();
		CreateAcesManager();
		CreateBankManager();
		CreateChatManager();
		CreateNewsManager();
		CreateQuestManager();
		CreatePopupManager();
		CreateSocialManager();
		CreateBlacklistManager();
		CreateFacebookManager();

		IsReady = true;
	}

	partial void SubscribeServer();
	partial void CreateUserManager();
	partial void CreateCityManager();
	partial void CreateUnitsManager();
	partial void CreateUnitsImproveManager();
	partial void CreateKingdomManager();
	partial void CreateCompetitionsManager();
	partial void CreateCounselorManager();
	partial void CreateCraftManager();
	partial void CreateTaskManager();
	partial void CreateMailManager();
	partial void CreateContactsManager();
	partial void CreateVipStatusManager();
	partial void CreateDailyBonusManager();
	partial void CreateBuildingManager();
	partial void CreateResearchManager();
	partial void CreateItemManager();
	partial void CreateHeroManager();
	partial void CreateMarchManager();
	partial void CreateEnemyManager();
	partial void CreateAssaultManager();
	partial void CreateAllianceManager();
	partial void CreateAllianceCityManager();
	partial void CreateAllianceCityBuildingManager();
	partial void CreateAllianceCityRecipeManager();
	partial void CreateAllianceCityConversionManager();
	partial void CreateAllianceResearchManager();
	partial void CreateAcesManager();
	partial void CreateBankManager();
	partial void CreateChatManager();
	partial void CreateNewsManager();
	partial void CreateQuestManager();
	partial void CreatePopupManager();
	partial void CreateSocialManager();
	partial void CreateBlacklistManager();
	partial void CreateFacebookManager();

	/// <summary>
	/// Keeps the login id (and the Facebook link) for the next start.
	/// </summary>
	public void SaveProfile()
	{
		PlayerPrefs.SetString(LoginIdKey, CoreBase.Params.LoginId ?? string.Empty);
		PlayerPrefs.SetString(FacebookTokenKey, CoreBase.Params.FacebookToken ?? string.Empty);
		PlayerPrefs.Save();
	}

	private void SetServerTime(int time, int seasonTime)
	{
		_serverTime = time;
		_serverTimeReceivedAt = Time.realtimeSinceStartup;
	}

	private void FireGameStarted()
	{
		IsStarted = true;
		if (GameStarted != null)
		{
			GameStarted();
		}
	}

	private void FireGameStopped()
	{
		if (GameStopped != null)
		{
			GameStopped();
		}
	}

	private void OnApplicationQuit()
	{
		ClosingGame = true;
	}
}
