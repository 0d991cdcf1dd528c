/*
 * A single button for the sentinel search list. The constructor stores the callback and sound flag
 * and sets the bound label and enabled state, falling back to the default button prefab when the
 * prefab argument is null or empty. OnButtonClick ignores clicks while Enabled is false; otherwise
 * it plays the click sound if asked to and then runs the callback.
 */
using System;

public class SentinelButton : DynamicControl
{
    private readonly Action _callBack;
    private readonly bool _withSound;

    public SentinelButton(Action callBack, string name, bool isEnabled, string prefab = "", bool withSound = false)
        : base(string.IsNullOrEmpty(prefab) ? "BuildingsPanel/Sentinel/SearchTab/Item/Buttons/SentinelButton" : prefab)
    {
        _callBack = callBack;
        _withSound = withSound;

        ButtonText = name;
        Enabled = isEnabled;
    }

    private readonly EZData.Property<string> _privateButtonTextProperty =
        new EZData.Property<string>();
    public EZData.Property<string> ButtonTextProperty
    {
        get
        {
            return _privateButtonTextProperty;
        }
    }
    public string ButtonText
    {
        get
        {
            return ButtonTextProperty.GetValue();
        }
        set
        {
            ButtonTextProperty.SetValue(value);
        }
    }

    private readonly EZData.Property<bool> _privateEnabledProperty =
        new EZData.Property<bool>();
    public EZData.Property<bool> EnabledProperty
    {
        get
        {
            return _privateEnabledProperty;
        }
    }
    public bool Enabled
    {
        get
        {
            return EnabledProperty.GetValue();
        }
        set
        {
            EnabledProperty.SetValue(value);
        }
    }

    public void OnButtonClick()
    {
        if (!Enabled)
        {
            return;
        }

        if (_withSound)
        {
            SoundManager.Instance.PlaySoundByName(
                "click_base", string.Empty, null);
        }
        // Precondition: the callBack passed to the constructor is not null, since it is called
        // here without a check.
        _callBack();
    }
}
