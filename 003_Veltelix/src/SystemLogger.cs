using UnityEngine;

/// <summary>
/// Writes the client's system messages to the game log.
/// </summary>
public static class SystemLogger
{
	public static void LogMessage(string message)
	{
		Debug.Log(message);
	}
}
