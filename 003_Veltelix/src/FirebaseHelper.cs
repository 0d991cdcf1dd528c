/*
 * Works out once whether Firebase can be used and exposes the result as static flags plus a
 * DependencyStatus. On Android it first skips devices whose build manufacturer matches a fixed
 * value, then creates a Java helper whose listener reports service availability. An available
 * result, or any non-Android platform, leads to Firebase's own dependency check. Callers poll
 * IsStatusReceived before reading Status.
 */
using System;
using Firebase;
using Firebase.Analytics;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class FirebaseHelper
{
    /// <summary>
    /// Holds the Java helper created on Android, so the reference outlives RequestStatusAsync.
    /// </summary>
    private static IDisposable _googleServicesHelper;

    public static bool IsStatusReceived { get; private set; }
    public static bool IsStatusRequesting { get; private set; }
    public static DependencyStatus Status { get; private set; }

    public static void RequestStatusAsync() {
        // Calls made while a check is running, or after a result has arrived, do nothing; no
        // member here clears IsStatusReceived, so the request runs at most once.
        if (IsStatusReceived || IsStatusRequesting) return;

        IsStatusRequesting = true;

        if (Application.platform == RuntimePlatform.Android) {
            using (var androidBuildClass = new AndroidJavaClass("android.os.Build")) {
                if (androidBuildClass.GetStatic<string>("MANUFACTURER") == "Amazon") {
                    Debug.LogWarning("FirebaseHelper: skip firebase init - amazon device detected");
                    FinalizeRequestWithStatus(DependencyStatus.UnavilableMissing);
                    return;
                }
            }

            using (var unityPlayerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer")) {
                using (var activityObj = unityPlayerClass.GetStatic<AndroidJavaObject>("currentActivity")) {
                    // The listener passed here is how the Android path reaches
                    // CheckFirebaseDependecies or a failure status.
                    _googleServicesHelper = new AndroidJavaObject(
                        "com.braredex.unityactivitywrapper.GoogleServicesHelper",
                        activityObj, new AvailabilityListener()
                    );
                }
            }
        }
        else CheckFirebaseDependecies();
    }

    private static void FinalizeRequestWithStatus(DependencyStatus status) {
        Status = status;
        IsStatusReceived = true;
        IsStatusRequesting = false;
    }


    private static void CheckFirebaseDependecies()
    {
        try
        {
            FirebaseApp.CheckAndFixDependenciesAsync().ContinueWith(task =>
            {
                // The status is recorded when the check's task finishes, not when this method
                // returns.
                var status = task.Result;
                FinalizeRequestWithStatus(status);

                if (status == DependencyStatus.Available) {
                    Debug.Log("FirebaseHelper: Firebase available");
                }
                else {
                    Debug.LogError("FirebaseHelper: Firebase unavailable, status = " + status);
                }
            });
        }
        catch (Exception e) {
            FinalizeRequestWithStatus(DependencyStatus.UnavailableOther);
            Debug.LogError("FirebaseHelper: FirebaseApp.CheckAndFixDependenciesAsync exception = " + e);
        }
    }

    public class AvailabilityListener : AndroidJavaProxy
    {
        /// <summary>
        /// The interface name must match the Java side, and AvailabilityHandler is bound by its
        /// method name.
        /// </summary>
        public AvailabilityListener() : base("com.braredex.unityactivitywrapper.GoogleServicesHelper$AvailabilityListener") { }

        public void AvailabilityHandler(bool isAvailable) {
            if (!isAvailable) {
                Debug.LogError("FirebaseHelper: google play services unavailable");
                FinalizeRequestWithStatus(DependencyStatus.UnavailableUpdaterequired);
                return;
            }

            CheckFirebaseDependecies();
        }
    }
}
