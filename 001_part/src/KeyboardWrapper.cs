/*
 * Abstract base for a platform soft-keyboard bridge: subclasses update IsVisible and Type and call
 * the protected Fire methods, which raise the public events for subscribers. Instance lazily
 * builds the platform subclass on its own GameObject and caches it.
 */
using System;
using System.Text;
using UnityEngine;

public abstract class KeyboardWrapper : MonoBehaviour
{
    private static KeyboardWrapper _instance;

    protected StringBuilder _stringBuilder = new StringBuilder();

    protected KeyboardWrapper() { }

    public event Parameter2Handler<int, string> KeyPressed;
    public event EmptyHandler BackspacePressed;
    public event EmptyHandler DeletePressed;
    public event ParameterHandler<bool> VisibleChanged;
    public event ParameterHandler<string> ComposingText;

    public static KeyboardWrapper Instance
    {
        get
        {
            if (_instance != null)
            {
                return _instance;
            }

            // Only Android gets an implementation; on any other platform Instance returns null,
            // and the null check above retries creation on every access.
            switch (Application.platform)
            {
                case RuntimePlatform.Android:
                    GameObject gameObject = new GameObject(typeof (KeyboardWrapper).Name);
                    // AddComponent runs the subclass's Awake, which fetches the Java activity
                    // before the instance is returned.
                    _instance = gameObject.AddComponent<AndroidKeyboardWrapper>();
                    break;
            }

            return _instance;
        }
    }

    private bool _isVisible;

    public bool IsVisible
    {
        get { return _isVisible; }
        protected set
        {
            // Equal values return early, so VisibleChanged fires only on a real change.
            if (_isVisible == value)
            {
                return;
            }
            _isVisible = value;
            if (VisibleChanged != null)
            {
                VisibleChanged(value);
            }
        }
    }

    public KeyboardType Type { get; protected set; }

    public abstract void Show(KeyboardType type);
    public abstract void Hide();

    public abstract int KeyboardHeight { get; }

    protected void FireKeyPressed(int keyCode, string chars)
    {
        if (KeyPressed != null)
        {
            KeyPressed(keyCode, chars);
        }
    }

    protected void FireBackspacePressed(int count)
    {
        if (BackspacePressed == null)
        {
            return;
        }

        // Raises the event count times: 3 gives three calls, zero or a negative count gives none.
        while (count-- > 0)
        {
            BackspacePressed();
        }
    }


    protected void FireDeletePressed(int count)
    {
        if (DeletePressed == null)
        {
            return;
        }

        while (count-- > 0)
        {
            DeletePressed();
        }
    }

    protected void FireComposingText(string text)
    {
        if (ComposingText != null)
        {
            ComposingText(text);
        }
    }

    protected virtual void Update()
    {
    }

    protected bool IsAcceptableChar(char c)
    {
        // Rejects the Unicode blocks Combining Diacritical Marks for Symbols (U+20D0 to U+20FF)
        // and Variation Selectors (U+FE00 to U+FE0F); e.g. U+FE0F is dropped while 'A' passes.
        if (c >= 0x20D0 && c <= 0x20FF)
        {
            return false;
        }

        if (c >= 0xFE00 && c <= 0xFE0F)
        {
            return false;
        }

        return true;
    }
}
