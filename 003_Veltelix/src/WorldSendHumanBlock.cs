/*
 * Send toggle for one leader, hero or counselor, in the send panel, backed by a HumanDataProvider.
 * Its state lives in bindable Property fields, and CreateControls fills them once from the
 * provider and subscribes to provider state, fantom and boost changes. Each of those changes
 * funnels into UpdateHeroFantom or UpdateBonus, which decide busy and selected state, recompute
 * capacity bonus and march unit limit, and raise Changed for a parent. Subclasses adjust behaviour
 * through CheckHeroInAssault, IsSendHeroByDefault, GetHeroName and the hint hooks.
 */
using EZData;
using Braredex.Vikings.Server.API;
using UnityEngine;
using Braredex.Vikings.Server.API.Dictionary;
using System.Collections.Generic;
using Braredex.Vikings.Server.API.Counselor;

public class WorldSendHumanBlock : DynamicControl, IWorldSendHeroBlock
{
    #region Properties

    protected CityData _city;
    protected HumanDataProvider _provider;

    /// <summary>
    /// Each value below pairs a Property object exposed for binding with a plain wrapper that reads
    /// and writes through GetValue and SetValue.
    /// </summary>
    private readonly Property<string> _privateNameProperty = new Property<string>();
    public Property<string> NameProperty
    {
        get { return _privateNameProperty; }
    }
    public string Name
    {
        get { return NameProperty.GetValue(); }
        set { NameProperty.SetValue(value); }
    }


    private readonly Property<string> _privateLevelProperty = new Property<string>();
    public Property<string> LevelProperty
    {
        get { return _privateLevelProperty; }
    }
    public string Level
    {
        get { return LevelProperty.GetValue(); }
        set { LevelProperty.SetValue(value); }
    }


    private readonly Property<string> _privateLevelValueProperty = new Property<string>();
    public Property<string> LevelValueProperty
    {
        get { return _privateLevelValueProperty; }
    }
    public string LevelValue
    {
        get { return LevelValueProperty.GetValue(); }
        set { LevelValueProperty.SetValue(value); }
    }


    private readonly Property<bool> _privateHeroBusyProperty = new Property<bool>();
    public Property<bool> HeroBusyProperty
    {
        get { return _privateHeroBusyProperty; }
    }
    public bool HeroBusy
    {
        get { return HeroBusyProperty.GetValue(); }
        set { HeroBusyProperty.SetValue(value); }
    }

    
    private readonly Property<bool> _privateSendHeroProperty = new Property<bool>();
    public Property<bool> SendHeroProperty
    {
        get { return _privateSendHeroProperty; }
    }
    public bool SendHero
    {
        get { return SendHeroProperty.GetValue(); }
        set { SendHeroProperty.SetValue(value); }
    }


    private readonly Property<string> _privateDescriptionProperty = new Property<string>();
    public Property<string> DecriptionProperty
    {
        get { return _privateDescriptionProperty; }
    }
    public string Description
    {
        get { return DecriptionProperty.GetValue(); }
        set { DecriptionProperty.SetValue(value); }
    }


    private readonly Property<string> _privateHeroBusyTextProperty = new Property<string>();
    public Property<string> HeroBusyTextProperty
    {
        get { return _privateHeroBusyTextProperty; }
    }
    public string HeroBusyText
    {
        get { return HeroBusyTextProperty.GetValue(); }
        set { HeroBusyTextProperty.SetValue(value); }
    }


    private readonly Property<bool> _privateEffectEnableProperty = new Property<bool>();
    public Property<bool> EffectEnableProperty
    {
        get { return _privateEffectEnableProperty; }
    }
    public bool EffectEnable
    {
        get { return EffectEnableProperty.GetValue(); }
        set { EffectEnableProperty.SetValue(value); }
    }


    private readonly Property<Texture2D> _privateHeroImageProperty = new Property<Texture2D>();
    public Property<Texture2D> HeroImageProperty
    {
        get { return _privateHeroImageProperty; }
    }
    public Texture2D HeroImage
    {
        get { return HeroImageProperty.GetValue(); }
        set { HeroImageProperty.SetValue(value); }
    }


    private readonly Property<bool> _privateDisableLabelsProperty = new Property<bool>();
    public Property<bool> DisableLabelsProperty
    {
        get { return _privateDisableLabelsProperty; }
    }
    public bool DisableLabels
    {
        get { return DisableLabelsProperty.GetValue(); }
        set { DisableLabelsProperty.SetValue(value); }
    }
    

    /// <summary>
    /// Starts with a disabled HintTargetContext and has no setter; UpdateHintState changes the
    /// Enabled flag on that same context instead of replacing it.
    /// </summary>
    private readonly Property<HintTargetContext> _privateHintProperty = new Property<HintTargetContext>(new HintTargetContext(false));
    public Property<HintTargetContext> HintProperty
    {
        get { return _privateHintProperty; }
    }
    public HintTargetContext Hint
    {
        get { return HintProperty.GetValue(); }
    }


    private readonly Property<string> _privateQualityColorProperty = new Property<string>();
    public Property<string> QualityColorProperty
    {
        get { return _privateQualityColorProperty; }
    }
    public string QualityColor
    {
        get { return QualityColorProperty.GetValue(); }
        set { QualityColorProperty.SetValue(value); }
    }


    private readonly Property<bool> _privateShowQualityProperty = new Property<bool>();
    public Property<bool> ShowQualityProperty
    {
        get { return _privateShowQualityProperty; }
    }

    public bool ShowQuality
    {
        get { return ShowQualityProperty.GetValue(); }
        set { ShowQualityProperty.SetValue(value); }
    }

    
    private readonly Property<bool> _privateHeroAndFantomPictogramVisibleProperty = new Property<bool>();
    public Property<bool> HeroAndFantomPictogramVisibleProperty
    {
        get { return _privateHeroAndFantomPictogramVisibleProperty; }
    }
    public bool HeroAndFantomPictogramVisible
    {
        get { return HeroAndFantomPictogramVisibleProperty.GetValue(); }
        set { HeroAndFantomPictogramVisibleProperty.SetValue(value); }
    }


    private readonly Property<bool> _privateFantomActivatedProperty = new Property<bool>();
    public Property<bool> FantomActivatedProperty
    {
        get { return _privateFantomActivatedProperty; }
    }
    public bool FantomActivated
    {
        get { return FantomActivatedProperty.GetValue(); }
        set { FantomActivatedProperty.SetValue(value); }
    }


    private readonly Property<string> _privateFantomActivatedTextProperty = new Property<string>();
    public Property<string> FantomActivatedTextProperty
    {
        get { return _privateFantomActivatedTextProperty; }
    }
    public string FantomActivatedText
    {
        get { return FantomActivatedTextProperty.GetValue(); }
        set { FantomActivatedTextProperty.SetValue(value); }
    }
    

    private readonly Property<bool> _privateFantomBusyProperty = new Property<bool>();
    public Property<bool> FantomBusyProperty
    {
        get { return _privateFantomBusyProperty; }
    }
    public bool FantomBusy
    {
        get { return FantomBusyProperty.GetValue(); }
        set { FantomBusyProperty.SetValue(value); }
    }

    protected HintControl _hint;

    #endregion

    #region Events

    /// <summary>
    /// Clicks are ignored while the leader is busy; otherwise the selection flips and a click sound
    /// plays.
    /// </summary>
    public void SendClick()
    {
        if (HeroBusy)
        {
            return;
        }

        ToggleSendHero(!SendHero);
        SoundManager.Instance.PlaySoundByName("click_base");
    }
    
    #endregion

    #region Constructors

    /// <summary>
    /// The hint may be null, in which case RegisterHint, UpdateHintState and ShowBusyHint do
    /// nothing.
    /// </summary>
    public WorldSendHumanBlock(HumanDataProvider provider, HintControl hint = null) : base("World/SendHeroBlock")
    {
        _provider = provider;
        _hint = hint;
    }

    #endregion

    #region Override methods

    /// <summary>
    /// A single block has a free leader only when it is neither busy nor already selected.
    /// </summary>
    public bool HasAvailableLeader => !HeroBusy && !SendHero;
    
    public double CapacityBonus
    {
        get; private set;
    }

    public double WithoutCompetiotinCapacityBonus
    {
        get; private set;
    }

    public long MaxMarchUnits { get; private set; }

    public event EmptyHandler Changed;

    protected override void CreateControls()
    {
        base.CreateControls();

        _city = CoreBase.Game.User.GetCity(Data.CityId);
        Name = GetHeroName();
        // The level text is prefixed with a colour tag.
        Level = "[FFF5BB]" + _provider.Level;
        SetImage(HeroImageProperty, _provider.GetIcon(0), false);
        // Runs the state logic once before the provider events are attached, so busy and selected
        // flags are set from the start.
        HeroStateChangeHandler();
        // The quality mark is shown only for qualities other than None.
        ShowQuality = _provider.Quality != CounselorQuality.None;
        QualityColor = DataHelper.GetCounselorQualityColor(_provider.Quality);

        _provider.StateChanged += HeroStateChangeHandler;
        _provider.FantomChanged += FantomChangedHandler;
        CoreBase.Game.UserManager.BoostChanged += BoostChangedHandler;

        RegisterHint();
    }

    public virtual void UpdateHintState()
    {
        if (_hint != null)
        {
            // The busy hint is enabled only when the leader is busy, no free fantom can stand in,
            // and labels are disabled. Example: a busy hero with an activated but free fantom
            // gives false; a busy hero without a fantom and with labels disabled gives true.
            Hint.Enabled = HeroBusy && (FantomBusy || !FantomActivated) && DisableLabels;
        }
    }

    protected virtual void RegisterHint()
    {
        if (_hint != null)
        {
            // Registers against the parent control with ShowBusyHint as the display callback, then
            // sets the initial enabled state.
            Hint.Register(_hint, this.Parent, ShowBusyHint, null);
            UpdateHintState();
        }
    }

    protected virtual void ShowBusyHint()
    {
        if (_hint == null)
        {
            return;
        }

        // Passes the provider's busy text to the shared hint under the key text.
        var panelData = new PanelData();
        panelData.Set("text", _provider.TextProvider.HumanBusyHint);
        _hint.SetData(panelData);
    }

    protected virtual string GetHeroName()
    {
        return _provider.Name;
    }

    /// <summary>
    /// Switches every UISprite below the component, inactive ones included, to the Unlit/BW shader
    /// or back to no shader. Returns at once when the component is null or destroyed. When
    /// applying, the loop stops at the first sprite already using that shader, leaving any later
    /// sprites as they are.
    /// </summary>
    protected static void MakeTransformBw(Component transform, bool make = true)
    {
        if (!transform)
        {
            return;
        }
        UISprite[] uiSprites = transform.GetComponentsInChildren<UISprite>(true);
        Shader bwShader = Shader.Find("Unlit/BW");
        for (int i = 0; i < uiSprites.Length; i++)
        {
            UISprite sprite = uiSprites[i];

            if (make)
            {
                if (sprite.shader && sprite.shader.name == bwShader.name)
                {
                    break;
                }

                uiSprites[i].shader = bwShader;
            }
            else
            {
                uiSprites[i].shader = null;
            }
        }
    }

    public override void Clean()
    {
        // Detaches the same three handlers CreateControls attached; Changed is cleared after base
        // cleanup so no parent remains subscribed.
        _provider.StateChanged -= HeroStateChangeHandler;
        _provider.FantomChanged -= FantomChangedHandler;
        CoreBase.Game.UserManager.BoostChanged -= BoostChangedHandler;
        base.Clean();
        Changed = null;
    }

    /// <summary>
    /// The effect flag is the inverse of the selection, and the bonus is recomputed before Changed
    /// fires so listeners read current values.
    /// </summary>
    protected void ToggleSendHero(bool send)
    {
        SendHero = send;
        EffectEnable = !send;
        UpdateBonus();

        if (Changed != null)
        {
            Changed();
        }
    }

    protected virtual void HeroStateChangeHandler()
    {
        UpdateHeroFantom();
    }

    protected virtual void FantomChangedHandler()
    {
        UpdateHeroFantom();
    }

    private void BoostChangedHandler(UpdateTypes type, List<BoostType> data)
    {
        // Boost changes arriving during panel cleanup are ignored.
        if (IsPanelCleaning)
        {
            return;
        }

        UpdateBonus();

        if (Changed != null)
        {
            Changed();
        }
    }

    /// <summary>
    /// Figures here consider only this block's own leader, so the counselor flag is always passed
    /// as false; the parent row combines both flags itself. The two bonuses differ only in the last
    /// argument, true for CapacityBonus and false for WithoutCompetiotinCapacityBonus.
    /// </summary>
    private void UpdateBonus()
    {
        MarchType marchType = Data.Get<MarchType>("marchType");

        CapacityBonus = DataHelper.GetUnitsCapacityBonus(marchType, SendHero, false, true);
        WithoutCompetiotinCapacityBonus = DataHelper.GetUnitsCapacityBonus(marchType, SendHero, false, false);

        // Robber and Outpost marches use the assault party limit with the panel's assault record;
        // other types use the general march limit.
        switch (marchType)
        {
            case MarchType.Robber:
            case MarchType.Outpost:
                MaxMarchUnits = DataHelper.GetMaxAssaultParty(Data.Get<AssaultData>("assaultData"), marchType, SendHero, false);
                break;
            default:
                MaxMarchUnits = DataHelper.GetMaxMarchUnits(marchType, SendHero, false);
                break;
        }
    }

    /// <summary>
    /// Base blocks never treat the leader as in an assault; the counselor block overrides this.
    /// </summary>
    protected virtual bool CheckHeroInAssault()
    {
        return false;
    }

    /// <summary>
    /// Hook for subclasses; when true, a free leader is preselected for sending whenever state is
    /// refreshed.
    /// </summary>
    protected virtual bool IsSendHeroByDefault()
    {
        return true;
    }

    protected virtual void UpdateHeroFantom()
    {
        bool heroInAssault = CheckHeroInAssault();

        // Without a fantom the leader's own busy flag or assault participation decides, and a free
        // leader is selected if the default allows it.
        if (_provider.FantomId == 0)
        {
            HeroBusy = _provider.IsBusy || heroInAssault;
            ToggleSendHero(!HeroBusy && IsSendHeroByDefault());
            HeroAndFantomPictogramVisible = false;
            FantomActivated = false;
        }
        else
        {
            HeroAndFantomPictogramVisible = true;
            FantomActivated = true;
            FantomActivatedText = Language.Attack_Dialog.FantomItemActivated;
            // With a fantom the leader counts as busy only when both it and the fantom are busy,
            // or when in an assault, since && binds tighter than ||. Example: leader busy, fantom
            // free, no assault gives HeroBusy false and FantomBusy false, so the leader is
            // selected; both busy gives true and true, so it is deselected.
            HeroBusy = _provider.IsBusy && _provider.IsFantomBusy || heroInAssault;
            FantomBusy = _provider.IsFantomBusy || heroInAssault;
            ToggleSendHero((!HeroBusy || !FantomBusy) && IsSendHeroByDefault());
            HeroBusyText = Language.Attack_Dialog.HeroOrFantomNotInTown;
        }

        // Hint state is refreshed last because it depends on the busy and fantom flags just set.
        UpdateHintState();
    }

    #endregion
}
