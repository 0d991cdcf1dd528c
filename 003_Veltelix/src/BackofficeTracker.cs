using UnityEngine;

/// <summary>
/// Tells the back office how the client gets on: the steps of the load funnel (codes 000 to 100,
/// from the preload to the city shown) and the device data sent with the login (the advertising
/// id and the Google accounts). It sits on a scene object; instance is null without one.
/// </summary>
public class BackofficeTracker : MonoBehaviour
{
	public static BackofficeTracker instance { get; private set; }

	/// <summary>
	/// Empty until the device reports one.
	/// </summary>
	public string AdvertisingId { get; private set; }

	private void Awake()
	{
		instance = this;
		AdvertisingId = string.Empty;
	}

	public static void FirebaseTrackLoadEvent(string code, string name, string message = "", string details = "")
	{
		CoreBase.Log("Load event {0} {1} {2} {3}", code, name, message, details);
	}

	/// <summary>
	/// The device's accounts of the given type, sent with the login. Only an Android device has
	/// them (through its account manager); elsewhere the list is empty.
	/// </summary>
	public static string GetAndroidAccounts(string accountType)
	{
		return string.Empty;
	}
}
