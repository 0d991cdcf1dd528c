/*
 * Waits for the Firebase dependency check and then for the game to start, and only after that
 * hooks the FCM token and message events, once per component. A received token is saved to
 * PlayerPrefs before the push manager is told to update. Incoming messages are only logged.
 */
using System;
using System.Collections;
using Firebase;
using Firebase.Messaging;
using UnityEngine;

public class FirebasePushNotifications : MonoBehaviour
{
    private bool _alreadySubscribedToFCM;

    public IEnumerator Start()
    {
        FirebaseHelper.RequestStatusAsync();
        // Polls once per frame until the helper reports a status, so Status is never read before
        // it has been received.
        while (!FirebaseHelper.IsStatusReceived)
        {
            yield return null;
        }
        if (FirebaseHelper.Status != DependencyStatus.Available)
        {
            Debug.LogWarning("Google Play services unavailable. Cannot start FCM");
            yield break;
        }

        while (!CoreBase.Game || !CoreBase.Game.IsStarted)
        {
            yield return null;
        }

        EnsureSubscribedToFCM();
    }

    private void CityLoadedHandler()
    {
        if (TutorialManager.Instance.ForceTutorialFinished)
            EnsureSubscribedToFCM();
        else
            TutorialManager.TutorialFinished += EnsureSubscribedToFCM;
    }

    private void EnsureSubscribedToFCM()
    {
        // Unhooks itself first, so a TutorialFinished subscription made in CityLoadedHandler fires
        // at most once. The flag below keeps repeated calls from adding duplicate FCM handlers.
        TutorialManager.TutorialFinished -= EnsureSubscribedToFCM;

        if (_alreadySubscribedToFCM)
            return;

        FirebaseMessaging.TokenReceived += OnTokenReceived;
        FirebaseMessaging.MessageReceived += OnMessageReceived;
        _alreadySubscribedToFCM = true;
    }

    public void OnTokenReceived(object sender, TokenReceivedEventArgs token)
    {
        CoreBase.LogWarning("Received Registration Token: " + token.Token);

        PlayerPrefs.SetString("fcm-token", token.Token);
        PlayerPrefs.Save();

        PushNotificationManager.UpdateToken();
    }

    public void OnMessageReceived(object sender, MessageReceivedEventArgs e)
    {
        try
        {
            CoreBase.LogWarning("Received a new message from: " + e.Message.From);
        }
        catch (Exception)
        {
        }
    }
}
