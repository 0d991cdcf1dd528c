using System.Collections.Generic;
using Braredex.Vikings.Server.API;

namespace Social
{
	/// <summary>
	/// The sign-in services an account links to, and the sign-in that gives the service's token:
	/// Facebook through FacebookManager; the others have no sign-in on this device, so they fail.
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
	}
}
