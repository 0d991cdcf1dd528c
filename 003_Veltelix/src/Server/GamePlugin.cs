/*
 * Connects the game client to the socket server in both directions. The constructor registers
 * handlers for incoming event codes on the ServerController. Each handler either turns the JSON
 * payload into a typed data object or passes the raw SocketEventData on, and raises its C# event
 * only when something is subscribed. Outgoing methods build requests with RequestBuilder and send
 * them with Send or SendAndWait, while Ping writes a raw JSON string straight to the connected
 * socket. State shared with the rest of the game lives in CoreBase: the user's promo presents,
 * settings, params, balancer credentials and the socket itself.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Data;
using HSServer;
using SimpleJson;
using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;

namespace Server
{
    public class GamePlugin : BasePlugin
    {
        /// <summary>
        /// Short wire codes of the form prefix.suffix. The constructor registers handlers for
        /// twelve of them, and the request methods below use others as outgoing event names.
        /// </summary>
        public const string GAME_START = "gam.stt";
        public const string SERVER_TIME = "srv.tim";
        public const string SUCCESS_CHANGES = "act.gch";
        public const string DAILY_BONUS_UPDATED = "lct.add";
        public const string REQUEST_DAILY_BONUS = "act.lcr";
        public const string DAILY_BONUS_ADDED = "lcp.rew";
        public const string ENGINEERING_WORKS_GIFT_ADDED = "ept.add";
        public const string ENGINEERING_WORKS_ALERT = "mnt.swu";
        public const string DAILY_LOGIN_BONUS_GET_AWARD = "act.dlo";
        public const string DAILY_BONUS_GET_AWARD = "act.lca";
        public const string CHECK_MONEY = "act.pmn";
        public const string TUTORIAL_STEP = "tut.upd";
        public const string TUTORIAL_STEP_ACTION = "act.tut";
        public const string RATING_UPDATE = "rtn.upd";
        public const string RATING_GET_LIST_TOURNAMENT = "act.rtw";
        public const string RATING_GET_LIST_WINNERS = "act.rtn";
        public const string RATING_GET_LIST_TOTAL = "act.rtt";
        public const string RATING_GET_LIST_ALLIANCE = "act.rat";
        public const string RATING_LIST_TOURNAMENT = "rtn.rtw";
        public const string RATING_LIST_WINNERS = "rtn.rtn";
        public const string RATING_LIST_TOTAL = "rtn.rtt";
        public const string RATING_LIST_ALLIANCE = "rtn.alt";
        public const string SHOW_NEWS = "usr.nws";
        public const string NEWS_READ_IDS_BEFORE = "usr.rns";
        public const string NEWS_READ = "act.nws";
        public const string ALLOW_REINFORCE = "act.rcp";
        public const string ALLOW_REINFORCE_UPDATE = "rac.upd";
        public const string FACEBOOK_SIGNED_REQUEST = "act.fbp";
        public const string SERVER_PING = "usr.png";
        public const string USER_SESSION = "usr.sid";
        public const string USER_SESSIONS_COUNT = "usr.vsc";
        public const string DAILY_LOGIN_BONUS_ADD = "dlo.add";
        public const string STUDY_LOCATION_POINT = "std.pnt";
        public const string GAME_STEP_STATISTIC = "bot.gsp";
        public const string VISIBLE_PROPOSAL_STATISTIC = "bot.pvd";
        public const string SEND_PROMO_CODE = "act.prm";
        public const string GET_PROMO_AWARD = "prm.suc";
        public const string ENGINEERING_WORKS_GIFT_CLAIM = "act.ept";
        public const string SAVE_USER_SETTINGS = "act.ust";
        public const string SET_TERMS_OF_USE_VERSION = "act.tou";
        public const string USER_AUTHENTICATE = "usr.atn";

        /// <summary>
        /// Listeners are bound once, at construction, so an event arriving before a GamePlugin
        /// exists has no handler from this class.
        /// </summary>
        public GamePlugin(ServerController server)
        {
            server.AddServerEventListener(GAME_START, GameStartedHandler);
            server.AddServerEventListener(DAILY_BONUS_UPDATED, DailyBonusUpdatedHandler);
            server.AddServerEventListener(DAILY_BONUS_ADDED, DailyBonusBonusAddedHandler);
            server.AddServerEventListener(DAILY_BONUS_GET_AWARD, DailyBonusGetAwardHandler);
            server.AddServerEventListener(USER_SESSION, UserSessionHandler);
            server.AddServerEventListener(STUDY_LOCATION_POINT, StudyLocationPointHandler);
            server.AddServerEventListener(DAILY_LOGIN_BONUS_ADD, DailyLoginBonusAddHandler);
            server.AddServerEventListener(USER_SESSIONS_COUNT, UserSessionsCountHandler);
            server.AddServerEventListener(SERVER_TIME, ServerTimeHandler);
            server.AddServerEventListener(GET_PROMO_AWARD, GetPromoAward);
            server.AddServerEventListener(ENGINEERING_WORKS_GIFT_ADDED, EngineeringWorksGiftAddedHandler);
            server.AddServerEventListener(ENGINEERING_WORKS_ALERT, EngineeringWorksAlertHandler);
        }

        /// <summary>
        /// Every handler below checks its event for null before raising it, so an incoming message
        /// with no subscriber is dropped without error.
        /// </summary>
        public event EmptyHandler GameStarted;
        public event ParameterHandler<DailyBonusData> DailyBonusUpdated;
        public event ParameterHandler<SocketEventData> UserSession;
        public event ParameterHandler<DailyBonusPresentData> DailyBonusAdded;
        public event ParameterHandler<SocketEventData> UserSessionsCountRecieved;
        public event ParameterHandler<Point> StudyLocationPointRecieved;
        public event ParameterHandler<int> DailyLoginBonusAdded;
        public event Parameter2Handler<int, int> ServerTimeRecieved;
        public event ParameterHandler<SocketEventData> PromoRewardRecieved;
        public event ParameterHandler<EngineeringWorksGiftData> EngineeringWorksGiftAdded;
        public event ParameterHandler<EngineeringWorksData> EngineeringWorksAlert;

        /// <summary>
        /// Wraps the payload in EngineeringWorksData only when a subscriber exists, so nothing is
        /// parsed otherwise.
        /// </summary>
        private void EngineeringWorksAlertHandler(SocketEventData data)
        {
            if (EngineeringWorksAlert != null)
            {
                EngineeringWorksAlert(new EngineeringWorksData(data.Data));
            }
        }

        private void EngineeringWorksGiftAddedHandler(SocketEventData data)
        {
            if (EngineeringWorksGiftAdded != null)
            {
                EngineeringWorksGiftAdded.Invoke(new EngineeringWorksGiftData(data.Data));
            }
        }

        /// <summary>
        /// Passes ReceiveTime along with the payload so DailyBonusData can relate its values to the
        /// moment the message arrived rather than the moment it is handled.
        /// </summary>
        private void DailyBonusUpdatedHandler(SocketEventData data)
        {
            if (DailyBonusUpdated != null)
            {
                DailyBonusUpdated(new DailyBonusData(data.Data, data.ReceiveTime));
            }
        }

        private void DailyBonusBonusAddedHandler(SocketEventData data)
        {
            if (DailyBonusAdded != null)
            {
                DailyBonusAdded(new DailyBonusPresentData(data.Data));
            }
        }

        /// <summary>
        /// Unlike the other handlers this one is public and always updates user state before
        /// notifying. The presents list is cleared first, so it holds only the presents from the
        /// latest award message.
        /// </summary>
        public void GetPromoAward(SocketEventData data)
        {
            CoreBase.Game.User.PromoAwardPresents.Clear();

            // When "prs" yields no array, the list stays empty, but subscribers are still notified
            // below with the raw event data.
            JSONArray presentsArray = data.Data["prs"].AsArray;

            if (presentsArray != null)
            {
                foreach (JSONNode presentNode in presentsArray)
                {
                    CoreBase.Game.User.PromoAwardPresents.Add(new PresentData(presentNode));
                }
            }

            if (PromoRewardRecieved != null)
            {
                PromoRewardRecieved(data);
            }
        }

        /// <summary>
        /// Reads server time "t" and season time "st" as integers.
        /// </summary>
        private void ServerTimeHandler(SocketEventData data)
        {
            int time = data.Data["t"].AsInt;
            int seasonTime = data.Data["st"].AsInt;

            // The gap between arrival and handling is added to the server time to make up for that
            // delay. For example, t = 1000 handled 2.7 s after arrival gives 1000 + (int)2.7 =
            // 1002, because the cast truncates. Season time is passed through unadjusted.
            TimeSpan responseTime = (DateTime.Now - data.ReceiveTime);

            if (ServerTimeRecieved != null)
            {
                ServerTimeRecieved(time + (int)responseTime.TotalSeconds, seasonTime);
            }
        }

        private void DailyLoginBonusAddHandler(SocketEventData data)
        {
            if (DailyLoginBonusAdded != null)
            {
                // The bonus id arrives as "bid" and is forwarded as a bare int.
                DailyLoginBonusAdded(data.Data["bid"].AsInt);
            }
        }

        private void GameStartedHandler(SocketEventData data)
        {
            if (GameStarted != null)
            {
                GameStarted();
            }
        }

        private void DailyBonusGetAwardHandler(SocketEventData data)
        {
        }

        private void UserSessionHandler(SocketEventData data)
        {
            if (UserSession != null)
            {
                UserSession(data);
            }
        }

        private void StudyLocationPointHandler(SocketEventData data)
        {
            if (StudyLocationPointRecieved != null)
            {
                // Only x and y come from the server; z is fixed at 0.
                StudyLocationPointRecieved(new Point(data.Data["x"].AsInt, data.Data["y"].AsInt, 0));
            }
        }

        private void UserSessionsCountHandler(SocketEventData data)
        {
            if (UserSessionsCountRecieved != null)
            {
                UserSessionsCountRecieved(data);
            }
        }

        /// <summary>
        /// Returns silently when there is no socket or no connected connection, so it can be called
        /// at any time.
        /// </summary>
        public void Ping()
        {
            if (CoreBase.Socket == null)
            {
                return;
            }

            HSConnection connection = CoreBase.Socket.ConnectedSocket;

            if (connection == null)
            {
                return;
            }

            // The message is built by string concatenation as a one-element array with
            // single-quoted JSON. It goes straight to the connection, skipping RequestBuilder and
            // Send.
            CoreBase.Server.SendMessage(connection, "[{'e':'" + SERVER_PING + "'}]");
        }

        /// <summary>
        /// The statistics and gift-claim requests use Send, while the player-action requests
        /// further down use SendAndWait.
        /// </summary>
        public void SendGameStep(int value)
        {
            Send(RequestBuilder.Build(GAME_STEP_STATISTIC).AddParam("gsp", value));
        }

        public void SendVisibleOffer(int value)
        {
            Send(RequestBuilder.Build(VISIBLE_PROPOSAL_STATISTIC).AddParam("pid", value));
        }

        public void SendEngineeringWorksGiftClaim(int timerId)
        {
            // The timer id identifies which engineering-works gift is being claimed.
            Send(RequestBuilder.Build(ENGINEERING_WORKS_GIFT_CLAIM).AddParam("tid", timerId));
        }

        public void SendPromoCode(string value)
        {
            SendAndWait(RequestBuilder.Build(SEND_PROMO_CODE).AddParam("p", value));
        }

        public void RequestDailyBonus(CityType type)
        {
            // CityType is sent as its integer value under "cid".
            SendAndWait(RequestBuilder.Build(REQUEST_DAILY_BONUS).AddParam("cid", (int)type));
        }

        public void DailyBonusGetAward(CityType type, int key)
        {
            // Sends the city as "cid" and the caller's key as "lti" in one request.
            SendAndWait(RequestBuilder.Build(DAILY_BONUS_GET_AWARD).AddParam("cid", (int)type).AddParam("lti", key));
        }

        public void DailyLognBonusGetAward()
        {
            SendAndWait(RequestBuilder.Build(DAILY_LOGIN_BONUS_GET_AWARD));
        }

        public void RequestChanges()
        {
            SendAndWait(RequestBuilder.Build(SUCCESS_CHANGES));
        }

        public void SaveSettings()
        {
            // The settings are serialised with GetData at call time, so they must be updated
            // before this is called.
            SendAndWait(RequestBuilder.Build(SAVE_USER_SETTINGS).AddParam("us", CoreBase.Game.Settings.GetData()));
        }

        public void SetTermsOfUseVersion(int version)
        {
            SendAndWait(RequestBuilder.Build(SET_TERMS_OF_USE_VERSION).AddParam("v", version));
        }

        /// <summary>
        /// Builds the login payload by hand as a JSONClass instead of through RequestBuilder.Build,
        /// then sends it addressed to the core world.
        /// </summary>
        public void Authenticate()
        {
            string useragent = string.Empty;
            // The user agent comes from the Java system property http.agent on Android; on any
            // other platform "ua" is sent as an empty string.
            if (Application.platform == RuntimePlatform.Android)
            {
                AndroidJavaObject systemObject = new AndroidJavaObject("java.lang.System");
                useragent = systemObject.CallStatic<string>("getProperty", "http.agent");
            }

            JSONClass data = new JSONClass();
            data["e"] = USER_AUTHENTICATE;
            data["ua"] = useragent;

            string referrer = string.Empty;
            // The activity lookup runs only on Android, so in the editor and other players the
            // referrer stays empty and "r" is left out.
            AndroidJavaClass jc = Application.platform != RuntimePlatform.Android ? null : new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            if (jc != null)
            {
                AndroidJavaObject activity = jc.GetStatic<AndroidJavaObject>("currentActivity");
                referrer = activity.CallStatic<string>("get_Referrer");
            }

            CoreBase.Log("Core.Params.Refferer = " + referrer);
            if (!string.IsNullOrEmpty(referrer))
            {
                data["r"] = referrer;
            }

            // User id and token come from the balancer data, so that data must be loaded before
            // Authenticate runs.
            data["uid"] = CoreBase.Game.BalancerData.UserId;
            data["tn"] = CoreBase.Game.BalancerData.Token;
            data["d"] = CoreBase.Game.Dictionary.Version;
            data["nid"] = "AN";
            data["loc"] = DataHelper.GetLanguage();
            data["dli"] = SystemInfo.deviceUniqueIdentifier;
            // When the tracker instance does not exist, the advertising id is sent empty instead
            // of failing.
            data["dai"] = BackofficeTracker.instance != null ? BackofficeTracker.instance.AdvertisingId : string.Empty;
            data["pv"] = SystemInfo.operatingSystem;
            // Trim removes surrounding whitespace from the reported device model.
            data["dn"] = SystemInfo.deviceModel.Trim();
            data["dc"] = LanguageInitializer.systemLanguage();

            string packageName = string.Empty;
            packageName = "com.braredex.vikings";
            data["cn"] = packageName;
            data["cv"] = CoreBase.Params.VersionValue;

            // The "zzz" format gives the local offset with its sign, so a +03:00 zone is sent as
            // "UTC+03:00".
            data["tmz"] = string.Format("UTC{0}", System.DateTimeOffset.Now.ToString("zzz"));

            string filter = "com.google";
            // Account names are looked up with the "com.google" filter and sent as "gpa".
            data["gpa"] = BackofficeTracker.GetAndroidAccounts(filter);

            // The terms-of-use version is included only when TermsOfUseShowingType lacks the
            // AfterStart flag. With AfterStart set, "tou" is left out and SetTermsOfUseVersion can
            // report it later.
            if (!Helper.HasFlag(CoreBase.Params.TermsOfUseShowingType, TermsOfUseShowingType.AfterStart))
            {
                data["tou"] = CoreBase.Params.TermsOfUseVersion;
            }

            // The prebuilt JSON is wrapped as a request and tagged with the core world id cast to
            // PluginID. It goes out with Send, not SendAndWait.
            Send(RequestBuilder.BuildFromJSON(data).SetPlaginID((PluginID)WorldId.Core));
        }
    }
}
