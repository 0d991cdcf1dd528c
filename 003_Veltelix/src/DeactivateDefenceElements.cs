/*
 * Bindable content for the defence-deactivation prompt. It exposes EZData properties for the
 * texts, button layout, countdown and boost icon. CreateControls fills them from the Data keys
 * "text", "yesText", "noText" and "noAction", and from the user's WeAreFriends boost. It then
 * starts a coroutine on PanelManager that refreshes the remaining time once per second, and Clean
 * stops it. The Yes and No clicks play a sound and invoke the actions stored in Data.
 */
using System;
using System.Collections;
using EZData;
using Braredex.Vikings.Server.API.Dictionary;
using UnityEngine;

public class DeactivateDefenceElements : DynamicControl
{
    /// <summary>
    /// Kept so Clean can stop this exact enumerator. It runs on PanelManager.Instance, not on this
    /// control, so it must be stopped explicitly.
    /// </summary>
    private IEnumerator _updateCoroutine;

    public DeactivateDefenceElements() : base("DeactivateDefence/DeactivateDefence")
    {
    }

    public Property<string> TextProperty
    {
        get { return _privateTextProperty; }
    }

    private readonly Property<string> _privateTextProperty = new Property<string>();

    public string InformationText
    {
        get { return TextProperty.GetValue(); }
        set { TextProperty.SetValue(value); }
    }

    public Property<Vector3> InformationTextLocalPositionProperty
    {
        get { return _privateInformationTextLocalPositionProperty; }
    }

    private readonly Property<Vector3> _privateInformationTextLocalPositionProperty = new Property<Vector3>();

    public Vector3 InformationTextLocalPosition
    {
        get { return InformationTextLocalPositionProperty.GetValue(); }
        set { InformationTextLocalPositionProperty.SetValue(value); }
    }

    public Property<string> InformationText2Property
    {
        get { return _privateInformationText2Property; }
    }

    private readonly Property<string> _privateInformationText2Property = new Property<string>();

    public string InformationText2
    {
        get { return InformationText2Property.GetValue(); }
        set { InformationText2Property.SetValue(value); }
    }

    public Property<string> YesButtonTextProperty
    {
        get { return _privateYesButtonTextProperty; }
    }

    private readonly Property<string> _privateYesButtonTextProperty = new Property<string>();

    public string YesButtonText
    {
        get { return YesButtonTextProperty.GetValue(); }
        set { YesButtonTextProperty.SetValue(value); }
    }

    public Property<string> NoButtonTextProperty
    {
        get { return _privateNoButtonTextProperty; }
    }

    private readonly Property<string> _privateNoButtonTextProperty = new Property<string>();

    public string NoButtonText
    {
        get { return NoButtonTextProperty.GetValue(); }
        set { NoButtonTextProperty.SetValue(value); }
    }

    public Property<bool> NoButtonVisibleProperty
    {
        get { return _privateNoButtonVisibleProperty; }
    }

    private readonly Property<bool> _privateNoButtonVisibleProperty = new Property<bool>();

    public bool NoButtonVisible
    {
        get { return NoButtonVisibleProperty.GetValue(); }
        set { NoButtonVisibleProperty.SetValue(value); }
    }

    public Property<Vector3> YesButtonPositionProperty
    {
        get { return _privateYesButtonPositionProperty; }
    }

    private readonly Property<Vector3> _privateYesButtonPositionProperty = new Property<Vector3>();

    public Vector3 YesButtonPosition
    {
        get { return YesButtonPositionProperty.GetValue(); }
        set { YesButtonPositionProperty.SetValue(value); }
    }

    public Property<string> TimeTextProperty
    {
        get { return _privateTimeTextProperty; }
    }

    private readonly Property<string> _privateTimeTextProperty = new Property<string>();

    public string TimeText
    {
        get { return TimeTextProperty.GetValue(); }
        set { TimeTextProperty.SetValue(value); }
    }

    public Property<string> TimeToEndTextProperty
    {
        get { return _privateTimeToEndTextProperty; }
    }

    private readonly Property<string> _privateTimeToEndTextProperty = new Property<string>();

    public string TimeToEndText
    {
        get { return TimeToEndTextProperty.GetValue(); }
        set { TimeToEndTextProperty.SetValue(value); }
    }

    public Property<Texture2D> ImageProperty
    {
        get { return _privateImageProperty; }
    }

    private readonly Property<Texture2D> _privateImageProperty = new Property<Texture2D>();

    public Texture2D Image
    {
        get { return ImageProperty.GetValue(); }
        set { ImageProperty.SetValue(value); }
    }

    /// <summary>
    /// Does nothing, not even the sound, when Data has no "yesAction". This control does not close
    /// anything, so closing is left to the action.
    /// </summary>
    public void YesClick()
    {
        Action yesAction = Data.Get<Action>("yesAction");
        if (yesAction != null)
        {
            SoundManager.Instance.PlaySoundByName("click_base", string.Empty);
            yesAction();
        }
    }

    /// <summary>
    /// Same pattern as YesClick, using "noAction" and the window-close sound.
    /// </summary>
    public void NoClick()
    {
        Action noAction = Data.Get<Action>("noAction");
        if (noAction != null)
        {
            SoundManager.Instance.PlaySoundByName("window_close", string.Empty);
            noAction();
        }
    }

    /// <summary>
    /// Used when the No button is shown; the Yes button moves 125 units left to make room. The
    /// center position is used when Yes stands alone. Subclasses can override both.
    /// </summary>
    protected virtual Vector3 YesButtonPositionLeft
    {
        get { return new Vector3(-125, -5, 0); }
    }

    protected virtual Vector3 YesButtonPositionCenter
    {
        get { return new Vector3(0, -5, 0); }
    }

    protected override void CreateControls()
    {
        base.CreateControls();

        Data.BoostData boost;
        // TryGetValue leaves boost null when the user has no WeAreFriends boost, so TimeText is
        // not set here in that case.
        CoreBase.Game.User.Boosts.TryGetValue(BoostType.WeAreFriends, out boost);

        InformationText = Data.Get<string>("text");
        InformationText2 = Language.Message.IfYouWillSpyOrAttackEffectOfPeaceTreatyWillEndYouSureYouWantToContinue;
        if (boost != null)
        {
            TimeText = Helper.SecondsToString(boost.RemainingTime, " ");
        }
        TimeToEndText = Language.Message.TimeOfOperationOfPeaceTreaty;
        YesButtonText = Data.Get<string>("yesText");

        // Whether the No button appears depends only on the presence of "noAction". A missing or
        // empty "noText" falls back to Language.Common.Bank.
        Action noAction = Data.Get<Action>("noAction");
        if (noAction != null)
        {
            NoButtonVisible = true;
            NoButtonText = Data.Get<string>("noText");
            NoButtonText = string.IsNullOrEmpty(NoButtonText) ? Language.Common.Bank : NoButtonText;
            YesButtonPosition = YesButtonPositionLeft;
        }
        else
        {
            NoButtonVisible = false;
            YesButtonPosition = YesButtonPositionCenter;
        }

        var iconPath = CoreBase.Game.Dictionary.BoostTypes[BoostType.WeAreFriends].IconPath;
        SetImage(ImageProperty, iconPath, false);

        // The coroutine is hosted by PanelManager.Instance and keeps running until Clean stops it.
        _updateCoroutine = UpdateCoroutine();
        PanelManager.Instance.StartCoroutine(_updateCoroutine);
    }

    public override void Clean()
    {
        base.Clean();
        if (_updateCoroutine != null)
        {
            PanelManager.Instance.StopCoroutine(_updateCoroutine);
        }
        _updateCoroutine = null;
    }

    IEnumerator UpdateCoroutine()
    {
        // The first yield delays the first refresh by one frame, since CreateControls has already
        // set TimeText.
        yield return null;

        // Endless loop; it ends only through StopCoroutine in Clean.
        while (true)
        {
            UpdateData();

            yield return new WaitForSeconds(1);
        }
    }

    /// <summary>
    /// Virtual refresh step. If the boost is gone it returns without changes, so the last shown
    /// time stays on screen.
    /// </summary>
    protected virtual void UpdateData()
    {
        Data.BoostData boost;
        if (!CoreBase.Game.User.Boosts.TryGetValue(BoostType.WeAreFriends, out boost))
        {
            return;
        }
        Debug.Log(boost.Time.ToString());
        TimeText = Helper.SecondsToString(boost.RemainingTime, " ");
    }

    /// <summary>
    /// Called by DeactivateDefenceDialog when its caption is closed. It only goes back one panel
    /// and invokes neither Data action.
    /// </summary>
    public void DefaultClick()
    {
        PanelManager.Back();
    }
}
