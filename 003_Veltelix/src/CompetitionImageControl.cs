/*
 * Displays the opened competition's image and, for kingdom competitions, shows an info button that
 * opens the kingdom competitions info dialog. CreateControls starts loading the image from its URL
 * into IconProperty when the URL is not empty. It then looks up the user's competition entry by
 * the opened competition's timer id, and that entry decides whether the info button is shown.
 */
using UnityEngine;

public class CompetitionImageControl : DynamicControl
{
    /// <summary>
    /// The competition that is open when the controls are created.
    /// </summary>
    protected CompetitionData _competitionData;
    /// <summary>
    /// The user's competition entry with the same TimerId, or null when none is found.
    /// CompetitionInfoClick depends on it.
    /// </summary>
    protected CompetitionData _competitionDataInfo;

    public CompetitionImageControl() : this("Competitions/CompetitionImageControl")
    {

    }
    private readonly EZData.Property<Texture2D> _privateIconProperty = new EZData.Property<Texture2D>();
    public EZData.Property<Texture2D> IconProperty
    {
        get
        {
            return _privateIconProperty;
        }
    }
    public Texture2D Icon
    {
        get
        {
            return IconProperty.GetValue();
        }
        set
        {
            IconProperty.SetValue(value);
        }
    }
    private readonly EZData.Property<string> _privateDescriptionProperty = new EZData.Property<string>();
    public EZData.Property<string> DescriptionProperty
    {
        get
        {
            return _privateDescriptionProperty;
        }
    }
    public string Description
    {
        get
        {
            return DescriptionProperty.GetValue();
        }
        set
        {
            DescriptionProperty.SetValue(value);
        }
    }
    private readonly EZData.Property<bool> _privateShowInfoProperty = new EZData.Property<bool>();
    public EZData.Property<bool> ShowInfoProperty
    {
        get
        {
            return _privateShowInfoProperty;
        }
    }
    public bool ShowInfo
    {
        get
        {
            return ShowInfoProperty.GetValue();
        }
        set
        {
            ShowInfoProperty.SetValue(value);
        }
    }
    /// <summary>
    /// Does nothing without an entry. Otherwise it plays the click sound and passes the entry's
    /// CompetitionsType to the dialog.
    /// </summary>
    public void CompetitionInfoClick()
    {
        if (_competitionDataInfo == null)
            return;
        
        var panelData = new PanelData();
        panelData.Set("CompetitionsType", _competitionDataInfo.CompetitionsType);

        SoundManager.Instance.PlaySoundByName("click_base");
        PanelManager.Instance.OpenPanel(IoCSetup.ResolveType<KingdomsCompetitionInfoDialog>(), panelData, -1f);
    }

    /// <summary>
    /// Lets subclasses supply their own prefab; the public constructor uses the default one.
    /// </summary>
    protected CompetitionImageControl(string prefab) : base(prefab) { }

    protected override void CreateControls()
    {
        base.CreateControls();

        _competitionData = CoreBase.Game.User.CompetitionOpened;
        if (_competitionData == null)
        {
            return;
        }
        // Only a non-empty URL starts a load into IconProperty, with this control passed along;
        // otherwise Icon keeps its current value.
        if (_competitionData.ImageUrl.Length > 0)
        {
            Helper.LoadWebTexture(_competitionData.ImageUrl, IconProperty, null, this);
        }
        CoreBase.Game.User.Competitions.TryGetValue(_competitionData.TimerId, out _competitionDataInfo);

        // The info button is shown only when an entry was found and it is a kingdom competition.
        ShowInfo = _competitionDataInfo != null && _competitionDataInfo.IsKingdom;
        Update();
    }
}
