/*
 * Bridges the Android soft keyboard into KeyboardWrapper: Awake fetches the current Unity activity
 * and starts a visibility poll, Show, Hide and KeyboardHeight call Java methods on that activity,
 * and the callbacks turn incoming string data into the base class's events. Most of the callbacks
 * drop input while IsVisible is false; ComposingTextEvent does not.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

public class AndroidKeyboardWrapper : KeyboardWrapper {

	private static AndroidJavaObject _activity;
    
    void Awake()
	{
		// Find the activity object
		AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		_activity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");

        StartCoroutine(UpdateVisibleCoroutine());
	}

	public override void Show(KeyboardType type)
	{
        // State is set before the Java call, so VisibleChanged subscribers run before the native
        // keyboard is asked to open.
        Type = type;
        IsVisible = true;
		_activity.Call("showKeyboard", (int)type);
	}

	public override void Hide()
	{
        IsVisible = false;
		_activity.Call("hideKeyboard");
    }

    public override int KeyboardHeight
    {
        // A hidden keyboard reports 0 without calling into Java.
        get { return IsVisible ? _activity.Call<int>("getKeyboardHeight") : 0; }
    }

    // Callbacks

	void KeyEvent(string data)
	{
        Debug.Log("KeyEvent: " + data);

        if (!IsVisible)
        {
            return;
        }

        // Data is a decimal key code: "65" fires code 65 with the string "A". Non-numeric data
        // makes int.Parse throw.
        int keyCode = int.Parse(data);
        FireKeyPressed(keyCode, ((char)keyCode).ToString());
    }

	void CharsEvent(string data)
	{
        Debug.Log(string.Format("CharsEvent: len={0}, chars={1}", data.Length, data));

        if (!IsVisible)
        {
            return;
        }

        // Clears the shared builder first so earlier text does not carry over; the event still
        // fires with code 0 when every character was filtered out, passing an empty string.
        _stringBuilder.Remove(0, _stringBuilder.Length);

        for (int i = 0; i < data.Length; ++i)
        {
            char c = data[i];

            Debug.Log("CharsEvent.char: " + i + ": " + Convert.ToInt32(c).ToString("x4"));

            if (!IsAcceptableChar(c))
            {
                continue;
            }

            _stringBuilder.Append(c);
        }

        FireKeyPressed(0, _stringBuilder.ToString());
    }

    void BackspaceEvent(string data)
	{
        Debug.Log("BackspaceEvent: " + data);

        if (!IsVisible)
        {
            return;
        }

        FireBackspacePressed(int.Parse(data));
    }

    void DeleteEvent(string data)
	{
        Debug.Log("DeleteEvent: " + data);

        if (!IsVisible)
        {
            return;
        }

        FireDeletePressed(int.Parse(data));
    }

    void ComposingTextEvent(string data)
    {
        Debug.Log("ComposingTextEvent: " + data);
        FireComposingText(data);
    }

    private IEnumerator UpdateVisibleCoroutine()
    {
        while (true)
        {
            yield return new WaitForSeconds(0.2f);

            // Polls only while visible, so this loop can notice the keyboard closing on the Java
            // side but never sets it visible again.
            if (!IsVisible || _activity == null)
            {
                continue;
            }

            IsVisible = _activity.Call<bool>("isKeyboardVisible");
        }
    }
}
