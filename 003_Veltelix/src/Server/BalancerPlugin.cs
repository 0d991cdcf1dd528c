/*
 * Drives the exchange with the login balancer: a login-id check and an authentication request,
 * both bound to CoreBase.Socket.BalancerSocket. Each request method runs the same guards on
 * Params, the dictionary and the socket, reporting a failed load and returning false at the first
 * missing one; true only means the request was handed to Send. Results come back asynchronously as
 * usr.cue and scl.atn pushes, which the constructor routes to LoginIdChecked and LoginSuccess.
 * Both requests take their id from GetLoginId.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

namespace Server
{
	public class BalancerPlugin : BasePlugin
	{
		public const string CHECK_LOGIN_ID = "abc.cue";

        private const string BalancerLoginSuccess = "scl.atn";
		private const string LOGIN_ID_CHEKCED = "usr.cue";

		public delegate void LoginSuccessHandler (Data.BalancerLoginData data);

		public event LoginSuccessHandler LoginSuccess;

		public event ParameterHandler<Data.UserCheckedData> LoginIdChecked;

		public BalancerPlugin (ServerController server)
		{
            server.AddServerEventListener(BalancerLoginSuccess, BalancerLoginSuccessHandler);
			server.AddServerEventListener (LOGIN_ID_CHEKCED, LoginIdCheckedHandler);
		}

		private void BalancerLoginSuccessHandler (SocketEventData data)
		{
			if (LoginSuccess != null) {
				LoginSuccess (new Data.BalancerLoginData (data));
			}
		}

		private void LoginIdCheckedHandler (SocketEventData data)
		{
			if (LoginIdChecked != null) {
				LoginIdChecked (new Data.UserCheckedData (data));
			}
		}

		public bool CheckLoginId ()
		{
			CoreBase.Log ("CheckLoginId on login server");

			// The guards run in this order because later steps read Params.IsDebug, and GetLoginId
			// reads Params without a check of its own.
			if (CoreBase.Params == null) {
				CoreBase.LogError ("CheckLoginId: Params is null");
				
				BackofficeTracker.FirebaseTrackLoadEvent ("075", "login_failed", "CheckLoginId: Params is null", string.Empty);
				return false;
			}

			if (CoreBase.Game.Dictionary == null) {
				CoreBase.LogError ("CheckLoginId: Dictionary is null");
				
				BackofficeTracker.FirebaseTrackLoadEvent ("075", "login_failed", "CheckLoginId: Dictionary is null", string.Empty);
				return false;
			}

			if (CoreBase.Socket == null) {
				CoreBase.LogError ("CheckLoginId: Socket is null");
				
				BackofficeTracker.FirebaseTrackLoadEvent ("075", "login_failed", "CheckLoginId: Socket is null", string.Empty);
				return false;
			}

			if (CoreBase.Params.IsDebug) {
				Ngui.gui.LoadScreenPanel.DebugText = "4.1. CheckLoginId on login server";
			}

			// The answer arrives as the usr.cue push handled by LoginIdCheckedHandler, not as a
			// return value.
			Send (RequestBuilder.Build (CHECK_LOGIN_ID).AddParam ("lid", GetLoginId ()).SetSocket (CoreBase.Socket.BalancerSocket));
			return true;
		}

		public bool Authenticate ()
		{
			CoreBase.Log ("Authenticating on login server");

			if (CoreBase.Params == null) {
				CoreBase.LogError ("Authenticate: Params is null");
				
				BackofficeTracker.FirebaseTrackLoadEvent ("075", "login_failed", "Authenticate: Params is null", string.Empty);
				return false;
			}

			if (CoreBase.Game.Dictionary == null) {
				CoreBase.LogError ("Authenticate: Dictionary is null");
				
				BackofficeTracker.FirebaseTrackLoadEvent ("075", "login_failed", "Authenticate: Dictionary is null", string.Empty);
				return false;
			}

			if (CoreBase.Socket == null) {
				CoreBase.LogError ("Authenticate: Socket is null");
				
				BackofficeTracker.FirebaseTrackLoadEvent ("075", "login_failed", "Authenticate: Socket is null", string.Empty);
				return false;
			}

			if (CoreBase.Params.IsDebug) {
				Ngui.gui.LoadScreenPanel.DebugText = "5. Authenticating on login server";
			}

			string loginId = GetLoginId ();
			// The token hashes the text "1_" + id + "_1" with Helper.MD5; for the id 42 that text
			// is "1_42_1".
			string loginToken = Helper.MD5 ("1_" + loginId + "_1");

            var loginParams = new SimpleJson.JSONClass();
            int platform = 10;

            // e carries scl.atn, the same event name the constructor listens on for LoginSuccess.
            loginParams["e"] = BalancerLoginSuccess;
            loginParams["v"] = 1;
            loginParams["nid"] = "AN";
            // Reading Version here is why the dictionary is checked above.
            loginParams["d"] = CoreBase.Game.Dictionary.Version;
            loginParams["lid"] = loginId;
            loginParams["tn"] = loginToken;
            loginParams["sx"] = 1;
            // Both u and dai fall back to an empty string when no tracker instance exists.
            loginParams["u"] = BackofficeTracker.instance != null ? BackofficeTracker.instance.AdvertisingId : string.Empty;
            loginParams["inr"] = "";
            loginParams["loc"] = DataHelper.GetLanguage();
            loginParams["dli"] = SystemInfo.deviceUniqueIdentifier;
            loginParams["pv"] = SystemInfo.operatingSystem;
            loginParams["dn"] = SystemInfo.deviceModel;
            loginParams["dai"] = BackofficeTracker.instance != null ? BackofficeTracker.instance.AdvertisingId : string.Empty;
            loginParams ["dc"] = LanguageInitializer.systemLanguage ();
            string bundleName = "";
            bundleName = "com.braredex.vikings";
            loginParams["cn"] = bundleName;
			loginParams ["cv"] = CoreBase.Params.VersionValue;

			string accountType = "com.google";
			loginParams["gpa"] = BackofficeTracker.GetAndroidAccounts(accountType);
            loginParams["rv"] = 1;
            loginParams["rh"] = NativeExtension.GetRegistrationData(loginId, platform);

            // Built from the whole JSON object instead of Build(name), so the event name travels
            // as the e field set above.
            Send(RequestBuilder.BuildFromJSON(loginParams).SetSocket(CoreBase.Socket.BalancerSocket));

			return true;
		}

		private string GetLoginId ()
		{
			// Only in the editor and without DebugFacebook can a stored EditorUserId replace the
			// configured id; an empty or missing pref falls back to Params.LoginId.
			if (Application.isEditor && !CoreBase.Params.DebugFacebook) {
				// if debug id set equal editor user Id
				string playerPrefsUserId = PlayerPrefs.GetString ("EditorUserId", string.Empty);
				string loginId = !string.IsNullOrEmpty (playerPrefsUserId) ? playerPrefsUserId : CoreBase.Params.LoginId;
				return loginId;
			}

			return CoreBase.Params.LoginId;
		}
	}
}
