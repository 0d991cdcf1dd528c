using System.Collections.Generic;
using Braredex.Vikings.Server.API;
using UnityEngine.SocialPlatforms;

namespace Social
{
	/// <summary>
	/// The sign-in services an account links to, and the sign-in that gives the service's token:
	/// Facebook through FacebookManager, Google Play Games and Game Center through their social platforms.
	/// </summary>
	public static class SocialServices
	{
		public static readonly BindingService[] All = { BindingService.Facebook, BindingService.GooglePlayGames, BindingService.GameCenter };

		public static bool IsLinked(BindingService service)
		{
			var state = CoreBase.Game.SocialManager.State;
			if (state == null)
				return false;
			switch (service)
			{
				case BindingService.Facebook: return state.IsFacebook;
				case BindingService.GooglePlayGames: return state.IsPlayGames;
				case BindingService.GameCenter: return state.IsGameCenter;
				default: return false;
			}
		}

		/// <summary>
		/// Signs in to the service; success gets the data the server checks the account with,
		/// failure opens the error dialog.
		/// </summary>
		public static void SignIn(BindingService service, ParameterHandler<Dictionary<string, string>> success)
		{
			if (service == BindingService.GooglePlayGames || service == BindingService.GameCenter)
			{
				ISocialPlatform platform = service == BindingService.GameCenter
					? new UnityEngine.SocialPlatforms.GameCenter.GameCenterPlatform()
					: (ISocialPlatform)GooglePlayGames.PlayGamesPlatform.Instance;
				platform.localUser.Authenticate(signedIn =>
				{
					if (signedIn)
						success(new Dictionary<string, string> { { "token", platform.localUser.id } });
					else
						PanelManager.OpenSocialErrorDialog();
				});
				return;
			}
			if (service != BindingService.Facebook)
			{
				PanelManager.OpenSocialErrorDialog();
				return;
			}
			var manager = CoreBase.Game.FacebookManager;
			EmptyHandler loggedIn = null;
			ParameterHandler<Facebook.Unity.ILoginResult> failed = null;
			loggedIn = () =>
			{
				manager.FbLoggedIn -= loggedIn;
				manager.FbNotLoggedIn -= failed;
				success(new Dictionary<string, string> { { "token", CoreBase.Params.FacebookToken } });
			};
			failed = result =>
			{
				manager.FbLoggedIn -= loggedIn;
				manager.FbNotLoggedIn -= failed;
				PanelManager.OpenSocialErrorDialog();
			};
			manager.FbLoggedIn += loggedIn;
			manager.FbNotLoggedIn += failed;
			manager.Login();
		}

		/// <summary>
		/// Sends the restore (to the game server or the balancer) and waits for its answer: found gets the account
		/// the service's player is linked to; the server's unknown-user warning (nothing is linked) opens the warning
		/// dialog, and the game goes on as it was.
		/// </summary>
		public static void Restore(BindingService service, Dictionary<string, string> data, bool toGameServer,
			ParameterHandler<global::Data.Social.UserData> found)
		{
			const int notFound = Vikings.Framework.Constants.WarningUserNotFound;
			ParameterHandler<global::Data.Social.UserData> user = null;
			ParameterHandler<int> error = null;
			EmptyHandler stop = () =>
			{
				CoreBase.Game.WarningsToIgnore.Remove(notFound);
				CoreBase.Server.Social.UserEvent -= user;
				CoreBase.Server.Error.Error -= error;
			};
			user = account =>
			{
				stop();
				if (found != null)
					found(account);
			};
			error = code =>
			{
				if (code != notFound)
					return;
				stop();
				PanelManager.OpenWarningDialog((string)Language.Message.Warnings[notFound - 1000]);
			};
			// While the restore waits, the warning is its own, not a failed login.
			CoreBase.Game.WarningsToIgnore.Add(notFound);
			CoreBase.Server.Social.UserEvent += user;
			CoreBase.Server.Error.Error += error;
			CoreBase.Server.Social.Restore(service, data, toGameServer);
		}
	}
}
