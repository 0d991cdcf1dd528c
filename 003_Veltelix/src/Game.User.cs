using UnityEngine;

public partial class Game
{
	/// <summary>
	/// The player; a new one comes with each balancer login.
	/// </summary>
	public User User { get; private set; }

	/// <summary>
	/// A new user for a new login; the keys registered for the previous user go.
	/// </summary>
	private void SetUser(User user)
	{
		User = user;
		if (PlayerPrefs.GetInt(LastUserIdKey, user.Id) != user.Id)
		{
			foreach (string key in _prefsKeysToReset)
			{
				PlayerPrefs.DeleteKey(key);
			}
		}
		PlayerPrefs.SetInt(LastUserIdKey, user.Id);
	}
}
