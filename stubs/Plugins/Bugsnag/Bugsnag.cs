// Stand-in for the Bugsnag crash reporter: nothing is sent anywhere; a notified exception goes to the log.
using System;
using UnityEngine;

public static class Bugsnag
{
	public static void Notify(Exception exception)
	{
		Debug.LogWarning("Bugsnag: " + exception);
	}
}
