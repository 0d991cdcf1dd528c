// Stand-in for the Firebase SDK (app, messaging, analytics): the dependency check answers available, no token or
// message ever arrives.
using System;
using System.Threading.Tasks;

namespace Firebase
{
	public enum DependencyStatus
	{
		Available,
		UnavilableMissing,
		UnavailableUpdaterequired,
		UnavailableOther
	}

	public sealed class FirebaseApp
	{
		/// <summary>A finished task: there is nothing to install on this platform.</summary>
		public static Task<DependencyStatus> CheckAndFixDependenciesAsync()
		{
			return Task.FromResult(DependencyStatus.Available);
		}
	}
}

namespace Firebase.Messaging
{
	public sealed class FirebaseMessage
	{
		public string From { get; private set; }
	}

	public sealed class TokenReceivedEventArgs : EventArgs
	{
		public string Token { get; private set; }

		public TokenReceivedEventArgs(string token)
		{
			Token = token;
		}
	}

	public sealed class MessageReceivedEventArgs : EventArgs
	{
		public FirebaseMessage Message { get; private set; }

		public MessageReceivedEventArgs(FirebaseMessage message)
		{
			Message = message;
		}
	}

	/// <summary>No push service is reachable: the events are kept but never raised.</summary>
	public static class FirebaseMessaging
	{
		public static event EventHandler<TokenReceivedEventArgs> TokenReceived;
		public static event EventHandler<MessageReceivedEventArgs> MessageReceived;
	}
}

namespace Firebase.Analytics
{
	/// <summary>The analytics module the client imports; the client calls none of it and nothing is sent.</summary>
	public static class FirebaseAnalytics
	{
	}
}
