/*
 * Static entry points for asking whether the app may show notifications and for opening its
 * settings page, forwarded to a component instance that registers itself in Awake. The work goes
 * through Unity's Android Java bridge. Each call fetches the current activity from UnityPlayer,
 * calls into Java, and disposes the bridge objects afterwards.
 */
using System;
using UnityEngine;

public class PushNotificationsHelper : MonoBehaviour
{
    /// <summary>
    /// Holds the most recently awakened instance; both static methods log an error and do nothing
    /// while it is null.
    /// </summary>
    private static PushNotificationsHelper _instance;

    private static bool IsExistsInScene
    {
        get
        {
            bool isExists = _instance != null;
            if (!isExists)
            {
                CoreBase.LogError("Instance not found. Add PushNotificationsHelper component to scene");
            }
            return isExists;
        }
    }

    private void Awake()
    {
        _instance = this;
    }

    /// <summary>
    /// When no instance exists, the callback is never invoked, so a caller waiting on it gets no
    /// answer.
    /// </summary>
    public static void RequestIsNotificationsEnabled(Action<bool> resultCallback)
    {
        if (!IsExistsInScene)
        {
            return;
        }

        _instance.RequestIsNotificationsEnabledImpl(resultCallback);
    }

    public static void OpenNotificationSettingsPage()
    {
        if (!IsExistsInScene)
        {
            return;
        }

        _instance.OpenNotificationSettingsPageImpl();
    }

    private void RequestIsNotificationsEnabledImpl(Action<bool> resultCallback)
    {
        if (resultCallback == null)
        {
            return;
        }

        AndroidJavaClass player = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject activity = player.GetStatic<AndroidJavaObject>("currentActivity");

        AndroidJavaClass manager = new AndroidJavaClass("android.support.v4.app.NotificationManagerCompat");
        AndroidJavaObject manager2 = manager.CallStatic<AndroidJavaObject>("from", activity);

        // The callback runs synchronously, before the Java references below are disposed.
        resultCallback(manager2.Call<bool>("areNotificationsEnabled"));

        manager2.Dispose();
        manager.Dispose();
        activity.Dispose();
        player.Dispose();
    }

    private void OpenNotificationSettingsPageImpl()
    {
        AndroidJavaClass player = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject activity = player.GetStatic<AndroidJavaObject>("currentActivity");

        var packageName = activity.Call<string>("getPackageName");

        AndroidJavaClass uriClass = new AndroidJavaClass("android.net.Uri");
        // Builds a package: URI naming this app, which the details-settings intent needs in order
        // to open this app's own page.
        AndroidJavaObject uri = uriClass.CallStatic<AndroidJavaObject>("fromParts", "package", packageName, null);

        AndroidJavaObject intent = new AndroidJavaObject("android.content.Intent",
            "android.settings.APPLICATION_DETAILS_SETTINGS", uri);

        activity.Call("startActivity", intent);
        intent.Dispose();
        uri.Dispose();
        uriClass.Dispose();
        activity.Dispose();
        player.Dispose();
    }
}
