// Stand-in for the Facebook SDK (Facebook.Unity): a login asked for signs in one player of this device, with an access
// token of the stand-in's own, kept until the game logs out.
using System;
using System.Collections.Generic;

namespace Facebook.Unity
{
	public delegate void FacebookDelegate<T>(T result);

	public interface ILoginResult
	{
		string Error { get; }

		AccessToken AccessToken { get; }
	}

	public class AccessToken
	{
		public AccessToken(string tokenString, string userId)
		{
			TokenString = tokenString;
			UserId = userId;
		}

		public static AccessToken CurrentAccessToken { get; internal set; }

		public string TokenString { get; private set; }

		public string UserId { get; private set; }
	}

	public static class FB
	{
		/// <summary>The device's Facebook player: the same token on every login of this run.</summary>
		private static readonly AccessToken Player = new AccessToken(Guid.NewGuid().ToString("N"), "1");

		public static bool IsLoggedIn
		{
			get { return AccessToken.CurrentAccessToken != null; }
		}

		public static void LogInWithReadPermissions(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
		{
			AccessToken.CurrentAccessToken = Player;
			if (callback != null)
				callback(new LoginResult(Player));
		}

		public static void LogOut()
		{
			AccessToken.CurrentAccessToken = null;
		}

		private class LoginResult : ILoginResult
		{
			public LoginResult(AccessToken token)
			{
				AccessToken = token;
			}

			public string Error
			{
				get { return null; }
			}

			public AccessToken AccessToken { get; private set; }
		}
	}
}

namespace Facebook.MiniJSON
{
	/// <summary>The SDK's JSON helper the client imports; the client calls none of it (it uses SimpleJson).</summary>
	public static class Json
	{
	}
}
