/*
 * Shows a competition info screen built from the "competition" entry of the panel data.
 * CreateControls fills in the localized title, the remaining time, a time message and, when a URL
 * is given, a web-loaded icon. FrameUpdate then rewrites only the time text on each frame from the
 * same data object. The Skins collection holds at most five reward cells, a limit that AddElement
 * enforces.
 */
using Data;
using UnityEngine;

using EZData;


public class MonsterDailyQuestBonusControl : DynamicControl
{
    #region Fields

    /// <summary>
    /// Assigned in CreateControls; until then it is null, which is why FrameUpdate checks it.
    /// </summary>
    private CompetitionData _competitionData;

    #endregion
    #region Properties

    private readonly Property<string> _privateTimeTextProperty = new Property<string>();

    private readonly Property<Texture2D> _privateItemIconProperty = new Property<Texture2D>();

    /// <summary>
    /// Grown only through AddElement, which stops adding at five entries.
    /// </summary>
    private readonly Collection<MonsterItem> _privateSkins = new Collection<MonsterItem>(false);

    private readonly Property<string> _privateTitleProperty = new Property<string>();

    private readonly Property<string> _privateTimeMessageProperty = new Property<string>();

    /// <summary>
    /// The resource path given to the base control selects this screen's layout.
    /// </summary>
    public MonsterDailyQuestBonusControl() : base("Quest/MonsterCompetitionInfo")
    {
    }

    public Property<string> TimeTextProperty
    {
        get { return _privateTimeTextProperty; }
    }

    public string TimeText
    {
        get { return TimeTextProperty.GetValue(); }
        set { TimeTextProperty.SetValue(value); }
    }

    public Property<Texture2D> ItemIconProperty
    {
        get { return _privateItemIconProperty; }
    }

    public Texture2D ItemIcon
    {
        get { return ItemIconProperty.GetValue(); }
        set { ItemIconProperty.SetValue(value); }
    }

    public Collection<MonsterItem> Skins
    {
        get { return _privateSkins; }
    }

    public Property<string> TitleProperty
    {
        get { return _privateTitleProperty; }
    }

    public string Title
    {
        get { return TitleProperty.GetValue(); }
        set { TitleProperty.SetValue(value); }
    }

    public Property<string> TimeMessageProperty
    {
        get { return _privateTimeMessageProperty; }
    }

    public string TimeMessage
    {
        get { return TimeMessageProperty.GetValue(); }
        set { TimeMessageProperty.SetValue(value); }
    }

    #endregion

    
    #region Overrides of DynamicControl

    protected override void CreateControls()
    {
        base.CreateControls();

        // The panel data must hold this entry under the "competition" key, because the lines that
        // follow dereference it without a check.
        _competitionData = Data.Get<CompetitionData>("competition");

        // When the description has no entry for the current language, the title shows a visible
        // diagnostic instead: for language "de" it reads "LOCALIZATION IS EMPTY FOR LANGUAGE de".
        Title = _competitionData.Description.ContainsKey(LanguageInitializer.currentLang) ? _competitionData.Description[LanguageInitializer.currentLang] : 
            "LOCALIZATION IS EMPTY FOR LANGUAGE " + LanguageInitializer.currentLang;
        // Set here as well as in FrameUpdate so the text has a value as soon as the controls
        // exist.
        TimeText = Helper.SecondsToString(_competitionData.RemainingTime);
        TimeMessage = DataHelper.GetMonsterCompetitionTimeMessage(_competitionData);

        // An empty URL skips the download and leaves the icon property unset. The loader writes
        // into ItemIconProperty, so the bound icon updates once the texture arrives.
        if (_competitionData.IconUrl.Length > 0)
        {
            Helper.LoadWebTexture(_competitionData.IconUrl, ItemIconProperty, null, this, true);
        }
    }

    protected override void FrameUpdate()
    {
        base.FrameUpdate();

        // FrameUpdate can run before CreateControls has assigned the data.
        if (_competitionData == null) return;

        // RemainingTime is read again on every frame, so the text follows whatever value the data
        // object reports at that moment.
        TimeText = Helper.SecondsToString(_competitionData.RemainingTime);
    }

    #endregion
    #region Events handlers

    public void BackClick()
    {
        SoundManager.Instance.PlaySoundByName("window_close", false);
        PanelManager.Back();
    }

    #endregion
    #region Utilits

    /// <summary>
    /// Silently drops items past the fifth: with five cells present, a sixth call returns without
    /// adding anything.
    /// </summary>
    void AddElement(MonsterItem item)
    {
        if (Skins.Count == 5)
            return;

        Skins.Add(item);
    }

    #endregion
}
