// Stand-in for the Google Play Games plugin (GooglePlayGames): a sign-in asked for signs in the device's one Play Games
// player, with an id of the stand-in's own for the run.
using System;
using UnityEngine.SocialPlatforms;
using UnityEngine.SocialPlatforms.Impl;

namespace GooglePlayGames
{
	public class PlayGamesPlatform : ISocialPlatform
	{
		private static readonly PlayGamesPlatform _instance = new PlayGamesPlatform();

		/// <summary>The device's Play Games player: the same id on every sign-in of this run.</summary>
		private readonly ILocalUser _player = new LocalUser(Guid.NewGuid().ToString("N"));

		public static PlayGamesPlatform Instance
		{
			get { return _instance; }
		}

		public ILocalUser localUser
		{
			get { return _player; }
		}
	}
}
