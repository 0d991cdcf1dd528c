/*
 * Keeps eight per-category notification switches in PlayerPrefs, and sends the device's push token
 * to the game server only when the token-related state has changed. The static constructor loads
 * each switch, and each property setter writes back only on a real change. UpdateToken builds a
 * fingerprint from the token, user, language and UTC offset, and compares it with the fingerprint
 * saved after the last completed server update. TokenUpdatedHandler stores the new fingerprint
 * once the server raises TokenUpdated.
 */
using System;
using UnityEngine;

public static class PushNotificationManager {
	private const string IS_CITY_EVENTS_KEY 	    = "Vikings.Notification_CityEvents";
	private const string IS_BOOSTS_KEY 			  	= "Vikings.Notification_Boosts";
	private const string IS_MAIL_KEY 			    = "Vikings.Notification_Mail";
	private const string IS_MILITARY_KEY 		    = "Vikings.Notification_Military";
	private const string IS_COMPETITIONS_KEY 	    = "Vikings.Notification_Competitions";
	private const string IS_ALLIANCE_NEWS_KEY 	    = "Vikings.Notification_AllianceNews";
	private const string IS_ALLIANCE_HELP_KEY 	    = "Vikings.Notification_AllianceHelp";
	private const string IS_DEVELOPERS_NEWS_KEY     = "Vikings.Notification_DevelopersNews";
    
    /// <summary>
    /// The token under this key is written by other code; here it is only read.
    /// </summary>
    private const string TOKEN_KEY                  = "fcm-token";
    /// <summary>
    /// Holds the fingerprint built by GetCurrentTokenState, not the raw token.
    /// </summary>
    private const string PREVIOUS_TOKEN_KEY         = "prev-fcm-token";
   
	private static bool _isCityEventsOn;
	private static bool _isBoostsOn;
	private static bool _isMailOn;
	private static bool _isMilitaryOn;
	private static bool _isCompetitionsOn;
	private static bool _isAllianceNewsOn;
	private static bool _isAllianceHelpOn;
	private static bool _isDevelopersNewsOn;

	static PushNotificationManager() {
        // A missing key defaults to 1, so it reads as on, and Convert.ToBoolean treats any nonzero
        // value as true. The backing fields start false, so a true value goes through the setter
        // and is written to PlayerPrefs at once, while a false value is not rewritten.
        IsCityEventsOn     = Convert.ToBoolean(PlayerPrefs.GetInt(IS_CITY_EVENTS_KEY, 1));
        IsBoostsOn         = Convert.ToBoolean(PlayerPrefs.GetInt(IS_BOOSTS_KEY, 1));
        IsMailOn           = Convert.ToBoolean(PlayerPrefs.GetInt(IS_MAIL_KEY, 1));
        IsMilitaryOn       = Convert.ToBoolean(PlayerPrefs.GetInt(IS_MILITARY_KEY, 1));
        IsCompetitionsOn   = Convert.ToBoolean(PlayerPrefs.GetInt(IS_COMPETITIONS_KEY, 1));
        IsAllianceNewsOn   = Convert.ToBoolean(PlayerPrefs.GetInt(IS_ALLIANCE_NEWS_KEY, 1));
        IsAllianceHelpOn   = Convert.ToBoolean(PlayerPrefs.GetInt(IS_ALLIANCE_HELP_KEY, 1));
        IsDevelopersNewsOn = Convert.ToBoolean(PlayerPrefs.GetInt(IS_DEVELOPERS_NEWS_KEY, 1));
    }

	public static bool IsCityEventsOn {
        get { return _isCityEventsOn; }
		set {
			// The equality guard skips redundant writes; the setters never call PlayerPrefs.Save,
			// so the value reaches disk only when Unity saves or something else calls Save.
			if (_isCityEventsOn != value) {
				_isCityEventsOn = value;
				PlayerPrefs.SetInt(IS_CITY_EVENTS_KEY, _isCityEventsOn ? 1 : 0);
			}
		}
	}

	public static bool IsBoostsOn {
        get { return _isBoostsOn; }
		set {
			if (_isBoostsOn != value) {
				_isBoostsOn = value;
				PlayerPrefs.SetInt(IS_BOOSTS_KEY, _isBoostsOn ? 1 : 0);
			}
		}
	}

	public static bool IsMailOn {
        get { return _isMailOn; }
		set {
			if (_isMailOn != value) {
				_isMailOn = value;
				PlayerPrefs.SetInt(IS_MAIL_KEY, _isMailOn ? 1 : 0);
			}
		}
	}

	public static bool IsMilitaryOn {
        get { return _isMilitaryOn; }
		set {
			if (_isMilitaryOn != value) {
				_isMilitaryOn = value;
				PlayerPrefs.SetInt(IS_MILITARY_KEY, _isMilitaryOn ? 1 : 0);
			}
		}
	}

	public static bool IsCompetitionsOn {
        get { return _isCompetitionsOn; }
		set {
			if (_isCompetitionsOn != value) {
				_isCompetitionsOn = value;
				PlayerPrefs.SetInt(IS_COMPETITIONS_KEY, _isCompetitionsOn ? 1 : 0);
			}
		}
	}

	public static bool IsAllianceNewsOn {
        get { return _isAllianceNewsOn; }
		set {
			if (_isAllianceNewsOn != value) {
				_isAllianceNewsOn = value;
				PlayerPrefs.SetInt(IS_ALLIANCE_NEWS_KEY, _isAllianceNewsOn ? 1 : 0);
			}
		}
	}

	public static bool IsAllianceHelpOn {
        get { return _isAllianceHelpOn; }
		set {
			if (_isAllianceHelpOn != value) {
				_isAllianceHelpOn = value;
				PlayerPrefs.SetInt(IS_ALLIANCE_HELP_KEY, _isAllianceHelpOn ? 1 : 0);
			}
		}
	}

	public static bool IsDevelopersNewsOn {
        get { return _isDevelopersNewsOn; }
		set {
			if (_isDevelopersNewsOn != value) {
				_isDevelopersNewsOn = value;
				PlayerPrefs.SetInt(IS_DEVELOPERS_NEWS_KEY, _isDevelopersNewsOn ? 1 : 0);
			}
		}
	}

    public static void UpdateToken() {
        // The guards run in this order because GetCurrentTokenState dereferences
        // CoreBase.Game.User.
        if (CoreBase.Game == null) {
            return;
        }
        
        if (!CoreBase.Game.IsStarted) {
            return;
        }
        
        string token = PlayerPrefs.GetString(TOKEN_KEY);
        
        if (string.IsNullOrEmpty(token)) {
            return;
        }

        // Both flags are fixed at true, so the check below depends only on the fingerprint.
        bool enabled = true;
        bool previousEnabled = true;

        CoreBase.Log("NotificationManager.UpdateToken: enabled={0}, token={1}", enabled, token);

        string previousToken = PlayerPrefs.GetString(PREVIOUS_TOKEN_KEY);
        string currentToken = GetCurrentTokenState();

        // For example, if the language changes while the token stays the same, the fingerprint
        // differs and the token is sent again.
        if (previousToken == currentToken && previousEnabled == enabled) {
            CoreBase.Log("NotificationManager.UpdateToken: skip updating due same token");
            return;
        }
        
        // Subscribing before the request means the handler still runs if the server raises
        // TokenUpdated during the call itself.
        CoreBase.Server.PushNotification.TokenUpdated += TokenUpdatedHandler;
        CoreBase.Server.PushNotification.UpdateToken(token, enabled);
    }
    
    private static void TokenUpdatedHandler() {
        // The handler unsubscribes itself, so each subscription handles a single completion.
        CoreBase.Server.PushNotification.TokenUpdated -= TokenUpdatedHandler;

        string currentToken = GetCurrentTokenState();
        PlayerPrefs.SetString(PREVIOUS_TOKEN_KEY, currentToken);

        // The explicit Save keeps the fingerprint across restarts, so an unchanged state is not
        // sent again on the next launch.
        PlayerPrefs.Save();
    }
    
    /// <summary>
    /// The parts are joined with no separator, and the TimeSpan offset appears in its string form,
    /// such as "03:00:00".
    /// </summary>
    private static string GetCurrentTokenState() {
        User user = CoreBase.Game.User;
        return PlayerPrefs.GetString(TOKEN_KEY) +
               user.Id +
               user.Name +
               LanguageInitializer.currentLang +
               TimeZone.CurrentTimeZone.GetUtcOffset(DateTime.Now);
    }
}
