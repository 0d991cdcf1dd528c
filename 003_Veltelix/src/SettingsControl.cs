/*
 * Backs the settings panel by copying the current graphics, sound, map and language state into
 * bindable EZData properties, and by pushing each toggle change straight back to the object that
 * owns that setting. CreateControls seeds the eight bool properties from CityView_v2,
 * KingdomView_v2 and SoundManager. It also fills every text property: two come from
 * LanguageInitializer and the rest from the Language tables. The eight toggle handlers and the two
 * button handlers each play the shared "click_base" sound, and the buttons open other panels
 * through PanelManager. PreferableSize measures the notification caption each time it is read and
 * passes that height to the size controller before returning the base size.
 */
using EZData;
using UnityEngine;

/// <summary>
/// The bool properties are written only in CreateControls. The click handlers write to the
/// singletons and never to these properties, so the two stay in step after a toggle only if the
/// toggle's own binding updates the property.
/// </summary>
public class SettingsControl : DynamicControl
{
    /// <summary>
    /// Last measured height of the notification caption, truncated to an int and cached by
    /// PreferableSize. No other code in this class reads it.
    /// </summary>
    private int _messageHeight;

    /// <summary>
    /// Backing Property objects, each created once per control. The matching ...Property getter
    /// returns the object itself, and the plain getter/setter pair reads and writes through it.
    /// </summary>
    private readonly Property<bool> _privateIsMusicOnProperty = new Property<bool>();

    private readonly Property<bool> _privateIsSoundOnProperty = new Property<bool>();

    private readonly Property<bool> _privateIsPanelHideModeOnProperty = new Property<bool>();

    private readonly Property<bool> _privateIsAnimationOnProperty = new Property<bool>();

    private readonly Property<bool> _privateIsDynamicShadowsProperty = new Property<bool>();

    private readonly Property<bool> _privateIsEffectsOnProperty = new Property<bool>();

    private readonly Property<bool> _privateIsWaterOnProperty = new Property<bool>();

    private readonly Property<bool> _privateAnimatedMarchViewProperty = new Property<bool>();

    /// <summary>
    /// Backing stores for titles, captions and button labels. CreateControls fills every one of
    /// them; nothing else in this class writes them.
    /// </summary>
    private readonly Property<string> _privateGraphicsTitelTextProperty = new Property<string>();

    private readonly Property<string> _privateAnimationCaptionTextProperty = new Property<string>();

    private readonly Property<string> _privateDynamicShadowsCaptionTextProperty = new Property<string>();

    private readonly Property<string> _privateEffectsCaptionTextProperty = new Property<string>();

    private readonly Property<string> _privateWaterCaptionTextProperty = new Property<string>();

    private readonly Property<string> _privateAnimatedMarchViewTextProperty = new Property<string>();

    private readonly Property<string> _privateSoundAndMusicTitelTextProperty = new Property<string>();

    private readonly Property<string> _privateSoundCaptionTextProperty = new Property<string>();

    private readonly Property<string> _privateMusicCaptionTextProperty = new Property<string>();

    private readonly Property<string> _privateWorldMapTitleTextProperty = new Property<string>();

    private readonly Property<string> _privatePanelHideCaptionTextProperty = new Property<string>();

    private readonly Property<string> _privateLanguageTitelTextProperty = new Property<string>();

    private readonly Property<string> _privateLanguageCaptionTextProperty = new Property<string>();

    private readonly Property<string> _privateLanguageButtonLabelTextProperty = new Property<string>();

    private readonly Property<string> _privateNotificationsTitleTextProperty = new Property<string>();

    private readonly Property<string> _privateNotificationCaptionTextProperty = new Property<string>();

    private readonly Property<string> _privateChangeNotificationsButtonTextProperty = new Property<string>();

    /// <summary>
    /// Holds whatever LanguageInitializer.getLanguageIcons returns for the current language, kept
    /// as a string.
    /// </summary>
    private readonly Property<string> _privateLanguageIconProperty = new Property<string>();

    /// <summary>
    /// Returns the Property object itself, so callers can bind to it. IsMusicOn below is the
    /// plain-value view of the same object.
    /// </summary>
    public Property<bool> IsMusicOnProperty
    {
        get
        {
            return this._privateIsMusicOnProperty;
        }
    }

    /// <summary>
    /// Reading or setting this value is the same as calling GetValue or SetValue on
    /// IsMusicOnProperty.
    /// </summary>
    public bool IsMusicOn
    {
        get
        {
            return this.IsMusicOnProperty.GetValue();
        }
        set
        {
            this.IsMusicOnProperty.SetValue(value);
        }
    }

    public Property<bool> IsSoundOnProperty
    {
        get
        {
            return this._privateIsSoundOnProperty;
        }
    }

    public bool IsSoundOn
    {
        get
        {
            return this.IsSoundOnProperty.GetValue();
        }
        set
        {
            this.IsSoundOnProperty.SetValue(value);
        }
    }

    /// <summary>
    /// Mirrors KingdomView_v2.AutomaticPanelHide, not a CityView_v2 setting. ClickPanelHide is its
    /// handler.
    /// </summary>
    public Property<bool> IsPanelHideModeOnProperty
    {
        get
        {
            return this._privateIsPanelHideModeOnProperty;
        }
    }

    public bool IsPanelHideModeOn
    {
        get
        {
            return this.IsPanelHideModeOnProperty.GetValue();
        }
        set
        {
            this.IsPanelHideModeOnProperty.SetValue(value);
        }
    }

    public Property<bool> IsAnimationOnProperty
    {
        get
        {
            return this._privateIsAnimationOnProperty;
        }
    }

    public bool IsAnimationOn
    {
        get
        {
            return this.IsAnimationOnProperty.GetValue();
        }
        set
        {
            this.IsAnimationOnProperty.SetValue(value);
        }
    }

    /// <summary>
    /// Mirrors CityView_v2.DynamicShadows when the controls are created. ClickShadows is its
    /// handler.
    /// </summary>
    public Property<bool> IsDynamicShadowsProperty
    {
        get
        {
            return this._privateIsDynamicShadowsProperty;
        }
    }

    public bool IsDynamicShadows
    {
        get
        {
            return this.IsDynamicShadowsProperty.GetValue();
        }
        set
        {
            this.IsDynamicShadowsProperty.SetValue(value);
        }
    }

    public Property<bool> IsEffectsOnProperty
    {
        get
        {
            return this._privateIsEffectsOnProperty;
        }
    }

    public bool IsEffectsOn
    {
        get
        {
            return this.IsEffectsOnProperty.GetValue();
        }
        set
        {
            this.IsEffectsOnProperty.SetValue(value);
        }
    }

    public Property<bool> IsWaterOnProperty
    {
        get
        {
            return this._privateIsWaterOnProperty;
        }
    }

    public bool IsWaterOn
    {
        get
        {
            return this.IsWaterOnProperty.GetValue();
        }
        set
        {
            this.IsWaterOnProperty.SetValue(value);
        }
    }

    /// <summary>
    /// Mirrors KingdomView_v2.AnimatedMarchView; ClickAnimatedMarchView writes the setting back.
    /// </summary>
    public Property<bool> AnimatedMarchViewProperty
    {
        get
        {
            return this._privateAnimatedMarchViewProperty;
        }
    }

    public bool AnimatedMarchView
    {
        get
        {
            return this.AnimatedMarchViewProperty.GetValue();
        }
        set
        {
            this.AnimatedMarchViewProperty.SetValue(value);
        }
    }

    public Property<string> GraphicsTitelTextProperty
    {
        get
        {
            return this._privateGraphicsTitelTextProperty;
        }
    }

    public string GraphicsTitelText
    {
        get
        {
            return this.GraphicsTitelTextProperty.GetValue();
        }
        set
        {
            this.GraphicsTitelTextProperty.SetValue(value);
        }
    }

    public Property<string> AnimationCaptionTextProperty
    {
        get
        {
            return this._privateAnimationCaptionTextProperty;
        }
    }

    public string AnimationCaptionText
    {
        get
        {
            return this.AnimationCaptionTextProperty.GetValue();
        }
        set
        {
            this.AnimationCaptionTextProperty.SetValue(value);
        }
    }

    public Property<string> DynamicShadowsCaptionTextProperty
    {
        get
        {
            return this._privateDynamicShadowsCaptionTextProperty;
        }
    }

    public string DynamicShadowsCaptionText
    {
        get
        {
            return this.DynamicShadowsCaptionTextProperty.GetValue();
        }
        set
        {
            this.DynamicShadowsCaptionTextProperty.SetValue(value);
        }
    }

    public Property<string> EffectsCaptionTextProperty
    {
        get
        {
            return this._privateEffectsCaptionTextProperty;
        }
    }

    public string EffectsCaptionText
    {
        get
        {
            return this.EffectsCaptionTextProperty.GetValue();
        }
        set
        {
            this.EffectsCaptionTextProperty.SetValue(value);
        }
    }

    public Property<string> WaterCaptionTextProperty
    {
        get
        {
            return this._privateWaterCaptionTextProperty;
        }
    }

    public string WaterCaptionText
    {
        get
        {
            return this.WaterCaptionTextProperty.GetValue();
        }
        set
        {
            this.WaterCaptionTextProperty.SetValue(value);
        }
    }

    public Property<string> AnimatedMarchViewTextProperty
    {
        get
        {
            return this._privateAnimatedMarchViewTextProperty;
        }
    }

    public string AnimatedMarchViewText
    {
        get
        {
            return this.AnimatedMarchViewTextProperty.GetValue();
        }
        set
        {
            this.AnimatedMarchViewTextProperty.SetValue(value);
        }
    }

    public Property<string> SoundAndMusicTitelTextProperty
    {
        get
        {
            return this._privateSoundAndMusicTitelTextProperty;
        }
    }

    public string SoundAndMusicTitelText
    {
        get
        {
            return this.SoundAndMusicTitelTextProperty.GetValue();
        }
        set
        {
            this.SoundAndMusicTitelTextProperty.SetValue(value);
        }
    }

    public Property<string> SoundCaptionTextProperty
    {
        get
        {
            return this._privateSoundCaptionTextProperty;
        }
    }

    public string SoundCaptionText
    {
        get
        {
            return this.SoundCaptionTextProperty.GetValue();
        }
        set
        {
            this.SoundCaptionTextProperty.SetValue(value);
        }
    }

    public Property<string> MusicCaptionTextProperty
    {
        get
        {
            return this._privateMusicCaptionTextProperty;
        }
    }

    public string MusicCaptionText
    {
        get
        {
            return this.MusicCaptionTextProperty.GetValue();
        }
        set
        {
            this.MusicCaptionTextProperty.SetValue(value);
        }
    }

    public Property<string> WorldMapTitleTextProperty
    {
        get
        {
            return this._privateWorldMapTitleTextProperty;
        }
    }

    public string WorldMapTitleText
    {
        get
        {
            return this.WorldMapTitleTextProperty.GetValue();
        }
        set
        {
            this.WorldMapTitleTextProperty.SetValue(value);
        }
    }

    public Property<string> PanelHideCaptionTextProperty
    {
        get
        {
            return this._privatePanelHideCaptionTextProperty;
        }
    }

    public string PanelHideCaptionText
    {
        get
        {
            return this.PanelHideCaptionTextProperty.GetValue();
        }
        set
        {
            this.PanelHideCaptionTextProperty.SetValue(value);
        }
    }

    public Property<string> LanguageTitelTextProperty
    {
        get
        {
            return this._privateLanguageTitelTextProperty;
        }
    }

    public string LanguageTitelText
    {
        get
        {
            return this.LanguageTitelTextProperty.GetValue();
        }
        set
        {
            this.LanguageTitelTextProperty.SetValue(value);
        }
    }

    public Property<string> LanguageCaptionTextProperty
    {
        get
        {
            return this._privateLanguageCaptionTextProperty;
        }
    }

    public string LanguageCaptionText
    {
        get
        {
            return this.LanguageCaptionTextProperty.GetValue();
        }
        set
        {
            this.LanguageCaptionTextProperty.SetValue(value);
        }
    }

    public Property<string> LanguageButtonLabelTextProperty
    {
        get
        {
            return this._privateLanguageButtonLabelTextProperty;
        }
    }

    public string LanguageButtonLabelText
    {
        get
        {
            return this.LanguageButtonLabelTextProperty.GetValue();
        }
        set
        {
            this.LanguageButtonLabelTextProperty.SetValue(value);
        }
    }

    public Property<string> NotificationsTitleTextProperty
    {
        get
        {
            return this._privateNotificationsTitleTextProperty;
        }
    }

    public string NotificationsTitleText
    {
        get
        {
            return this.NotificationsTitleTextProperty.GetValue();
        }
        set
        {
            this.NotificationsTitleTextProperty.SetValue(value);
        }
    }

    /// <summary>
    /// PreferableSize measures the widget found at NotificationsBlock/NotificationCaptionText; it
    /// does not read this string.
    /// </summary>
    public Property<string> NotificationCaptionTextProperty
    {
        get
        {
            return this._privateNotificationCaptionTextProperty;
        }
    }

    public string NotificationCaptionText
    {
        get
        {
            return this.NotificationCaptionTextProperty.GetValue();
        }
        set
        {
            this.NotificationCaptionTextProperty.SetValue(value);
        }
    }

    public Property<string> ChangeNotificationsButtonTextProperty
    {
        get
        {
            return this._privateChangeNotificationsButtonTextProperty;
        }
    }

    public string ChangeNotificationsButtonText
    {
        get
        {
            return this.ChangeNotificationsButtonTextProperty.GetValue();
        }
        set
        {
            this.ChangeNotificationsButtonTextProperty.SetValue(value);
        }
    }

    public Property<string> LanguageIconProperty
    {
        get
        {
            return this._privateLanguageIconProperty;
        }
    }

    /// <summary>
    /// Receives the icon value for LanguageInitializer.currentLang, the same language whose name
    /// goes into LanguageCaptionText.
    /// </summary>
    public string LanguageIcon
    {
        get
        {
            return this.LanguageIconProperty.GetValue();
        }
        set
        {
            this.LanguageIconProperty.SetValue(value);
        }
    }

    /// <summary>
    /// Only passes "Settings/SettingsControl" to the base constructor. No setting is read here; all
    /// seeding waits for CreateControls.
    /// </summary>
    public SettingsControl()
        : base("Settings/SettingsControl")
    {
    }

    /// <summary>
    /// param must be a boxed bool, because the unboxing cast throws on null or on any other type.
    /// The new value is written to the static SoundManager.IsMusicOn before the click sound is
    /// requested.
    /// </summary>
    public void ClickMusic(object param)
    {
        SoundManager.IsMusicOn = ((bool)param);
        SoundManager.Instance.PlaySoundByName("click_base", false, string.Empty, null);
    }

    /// <summary>
    /// Same pattern as ClickMusic, but the target is the CityView_v2 instance's DynamicShadows.
    /// </summary>
    public void ClickShadows(object param)
    {
        CityView_v2.Instance.DynamicShadows = ((bool)param);
        SoundManager.Instance.PlaySoundByName("click_base", false, string.Empty, null);
    }

    /// <summary>
    /// Writes the CityView_v2 instance's ShowEffects, then plays the click.
    /// </summary>
    public void ClickEffects(object param)
    {
        CityView_v2.Instance.ShowEffects = ((bool)param);
        SoundManager.Instance.PlaySoundByName("click_base", false, string.Empty, null);
    }

    /// <summary>
    /// Writes the CityView_v2 instance's ShowWater, then plays the click.
    /// </summary>
    public void ClickWater(object param)
    {
        CityView_v2.Instance.ShowWater = ((bool)param);
        SoundManager.Instance.PlaySoundByName("click_base", false, string.Empty, null);
    }

    /// <summary>
    /// The static SoundManager.IsSoundOn is changed before PlaySoundByName is called, so that call
    /// already sees the new sound setting.
    /// </summary>
    public void ClickSound(object param)
    {
        SoundManager.IsSoundOn = ((bool)param);
        SoundManager.Instance.PlaySoundByName("click_base", false, string.Empty, null);
    }

    /// <summary>
    /// Panel hiding belongs to KingdomView_v2, unlike the graphics toggles, which go to
    /// CityView_v2.
    /// </summary>
    public void ClickPanelHide(object param)
    {
        KingdomView_v2.Instance.AutomaticPanelHide = ((bool)param);
        SoundManager.Instance.PlaySoundByName("click_base", false, string.Empty, null);
    }

    /// <summary>
    /// Writes the CityView_v2 instance's PlayAnimations, the value that IsAnimationOn was seeded
    /// from.
    /// </summary>
    public void ClickAnimation(object param)
    {
        CityView_v2.Instance.PlayAnimations = ((bool)param);
        SoundManager.Instance.PlaySoundByName("click_base", false, string.Empty, null);
    }

    /// <summary>
    /// Takes no param, unlike the toggles. It plays the click and then opens whatever type IoCSetup
    /// resolves for LanguageListDialog.
    /// </summary>
    public void ChangeLanguageClick()
    {
        SoundManager.Instance.PlaySoundByName("click_base", false, string.Empty, null);

        PanelManager.Instance.OpenPanel(IoCSetup.ResolveType<LanguageListDialog>(), null, -1f);
    }

    /// <summary>
    /// Same pattern as ChangeLanguageClick, opening the type resolved for
    /// PushNotificationSettingsPanel.
    /// </summary>
    public void ChangeNotificationsButtonClick()
    {
        SoundManager.Instance.PlaySoundByName("click_base", false, string.Empty, null);

        PanelManager.Instance.OpenPanel(IoCSetup.ResolveType<PushNotificationSettingsPanel>(), null, -1f);
    }

    /// <summary>
    /// Writes the march view setting on KingdomView_v2, then plays the click.
    /// </summary>
    public void ClickAnimatedMarchView(object param)
    {
        KingdomView_v2.Instance.AnimatedMarchView = ((bool)param);
        SoundManager.Instance.PlaySoundByName("click_base", false, string.Empty, null);
    }

    /// <summary>
    /// Re-measures on every read, so each read has side effects: it overwrites _messageHeight and
    /// resets the controller's "messageHeight" parameter. The cast truncates, so a measured height
    /// of 87.6 becomes 87.
    /// </summary>
    public override Point PreferableSize
    {
        get
        {
            // NGUI computes these bounds in the local space of the transform that Find returns,
            // covering its widgets and their children.
            Bounds bounds = NGUIMath.CalculateRelativeWidgetBounds(Find("NotificationsBlock/NotificationCaptionText"));

            _messageHeight = (int)bounds.size.y;
            // Set before the base getter is called, so any use of this parameter there sees the
            // current measurement rather than an earlier one.
            _preferableSizeController.SetParameter("messageHeight", _messageHeight);

            return base.PreferableSize;
        }
    }

    /// <summary>
    /// base.CreateControls runs first, then state is copied one way from the singletons into the
    /// bound properties. These are snapshots: this class does not pull in later changes made
    /// elsewhere.
    /// </summary>
    protected override void CreateControls()
    {
        base.CreateControls();
        IsAnimationOn = CityView_v2.Instance.PlayAnimations;
        IsDynamicShadows = CityView_v2.Instance.DynamicShadows;
        IsEffectsOn = CityView_v2.Instance.ShowEffects;
        IsWaterOn = CityView_v2.Instance.ShowWater;
        IsPanelHideModeOn = KingdomView_v2.Instance.AutomaticPanelHide;
        IsSoundOn = SoundManager.IsSoundOn;
        IsMusicOn = SoundManager.IsMusicOn;
        AnimatedMarchView = KingdomView_v2.Instance.AnimatedMarchView;

        // Both lookups use LanguageInitializer.currentLang, so the icon and the name describe the
        // same language at creation time.
        LanguageIcon = LanguageInitializer.getLanguageIcons(LanguageInitializer.currentLang);
        LanguageCaptionText = LanguageInitializer.getLanguageName(LanguageInitializer.currentLang);

        // Fixed texts are taken from the Language tables once. This class does not refresh them if
        // the language changes while the control exists.
        MusicCaptionText = Language.Settings_Dialog.Music;
        SoundCaptionText = Language.Settings_Dialog.Sounds;
        AnimationCaptionText = Language.Settings_Dialog.Animation;
        WorldMapTitleText = Language.Settings_Dialog.GlobalMap;
        PanelHideCaptionText = Language.Settings_Dialog.AutoHidePanel;
        LanguageButtonLabelText = Language.Settings_Dialog.LanguageChange;
        GraphicsTitelText = Language.Settings_Dialog.Graphics;
        SoundAndMusicTitelText = Language.Settings_Dialog.SoundsAndMusic;
        LanguageTitelText = Language.Settings_Dialog.Tongue;

        NotificationsTitleText = Language.Settings_Dialog.PushNotifications;
        NotificationCaptionText = Language.Settings_Dialog.PushNotificationsAreDisplayedAboveWindowsOfRunningProgramsTheyAreSupportedByManyAppsAndAnnounceAllImportantGameEvents;
        // The button label comes from Language.Common rather than Settings_Dialog.
        ChangeNotificationsButtonText = Language.Common.SetUp;

        DynamicShadowsCaptionText = Language.Settings_Dialog.DynamicShadows;
        EffectsCaptionText = Language.Settings_Dialog.Effects;
        WaterCaptionText = Language.Settings_Dialog.Water;
        AnimatedMarchViewText = Language.Settings_Dialog.March;
    }
}
