using System;
using System.Collections.Generic;
using Data;

/// <summary>
/// Keeps the players the user has blacklisted (User.BlacklistUsers) and looks up a player's
/// information, once per player.
/// </summary>
public class BlacklistManager : BaseManager
{
	readonly Dictionary<int, UserData> _cachedUsers = new Dictionary<int, UserData>();
	readonly Dictionary<int, Action<UserData>> _callbacks = new Dictionary<int, Action<UserData>>();

	public BlacklistManager()
	{
		CoreBase.Server.BlackList.BlacklistUpdateEvent += BlacklistUpdateHandler;
		CoreBase.Server.BlackList.BlacklistInfoEvent += BlacklistInfoHandler;
		CoreBase.Game.GameStopped += GameStoppedHandler;
	}

	/// <summary>
	/// A known player is answered at once; otherwise the server is asked and the callback runs
	/// when the answer comes.
	/// </summary>
	public void GetUserInfo(int userId, Action<UserData> callback)
	{
		UserData user;
		if (_cachedUsers.TryGetValue(userId, out user))
		{
			callback(user);
			return;
		}

		_callbacks[userId] = callback;
		CoreBase.Server.BlackList.LoadBlackuser(userId);
	}

	/// <summary>
	/// Another login asks afresh.
	/// </summary>
	void GameStoppedHandler()
	{
		_cachedUsers.Clear();
		_callbacks.Clear();
	}

	void BlacklistInfoHandler(UserData data)
	{
		_cachedUsers[data.Id] = data;
		Action<UserData> callback;
		if (_callbacks.TryGetValue(data.Id, out callback))
		{
			_callbacks.Remove(data.Id);
			callback(data);
		}
	}

	void BlacklistUpdateHandler(UpdateTypes type, BlacklistUserEventData data)
	{
		if (type == UpdateTypes.Refresh)
			User.BlacklistUsers.Clear();

		foreach (var user in data.List)
		{
			if (type == UpdateTypes.Remove)
				User.BlacklistUsers.Remove(user.Id);
			else
				User.BlacklistUsers[user.Id] = user;
		}
	}
}
