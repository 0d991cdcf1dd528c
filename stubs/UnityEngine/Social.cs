// Stands in for the Unity engine's social API (UnityEngine.SocialPlatforms) and its Game Center platform: a sign-in
// asked for signs in the device's one Game Center player, with an id of the stand-in's own for the run.
using System;

namespace UnityEngine.SocialPlatforms
{
	public interface IUserProfile
	{
		string id { get; }
	}

	public interface ILocalUser : IUserProfile
	{
		bool authenticated { get; }

		void Authenticate (Action<bool> callback);
	}

	public interface ISocialPlatform
	{
		ILocalUser localUser { get; }
	}
}

namespace UnityEngine.SocialPlatforms.Impl
{
	/// <summary>A platform's player on this device: his sign-in succeeds, with the id he was made with.</summary>
	public class LocalUser : ILocalUser
	{
		public LocalUser (string id) { this.id = id; }

		public string id { get; private set; }

		public bool authenticated { get; private set; }

		public void Authenticate (Action<bool> callback)
		{
			authenticated = true;
			callback?.Invoke (true);
		}
	}
}

namespace UnityEngine.SocialPlatforms.GameCenter
{
	public class GameCenterPlatform : ISocialPlatform
	{
		/// <summary>The device's Game Center player: the same id on every sign-in of this run.</summary>
		static readonly ILocalUser Player = new Impl.LocalUser (Guid.NewGuid ().ToString ("N"));

		public ILocalUser localUser { get { return Player; } }
	}
}
