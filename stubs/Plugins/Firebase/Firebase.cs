// Stand-in for the Firebase SDK (app, messaging, analytics): the dependency check answers available, the messaging
// gives a token of its own to whoever subscribes to it, a moment later, and no message ever arrives.
using System;
using System.Threading;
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

	/// <summary>
	/// The device's registration: one token for the run, handed to each handler a second after it subscribes, on
	/// the subscriber's thread, as the registration's answer comes. No push service is reachable, so no message is
	/// ever raised.
	/// </summary>
	public static class FirebaseMessaging
	{
		private static readonly string Token = Guid.NewGuid().ToString("N");

		public static event EventHandler<TokenReceivedEventArgs> TokenReceived
		{
			add
			{
				SynchronizationContext context = SynchronizationContext.Current ?? new SynchronizationContext();
				Task.Delay(1000).ContinueWith(task => context.Post(state => value(null, new TokenReceivedEventArgs(Token)), null));
			}
			remove { }
		}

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
