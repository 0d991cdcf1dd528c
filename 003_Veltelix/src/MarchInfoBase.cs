/*
 * Keeps the bindable view state for one march's info panel and fills it from the march data. The
 * UI reads many observable Property values, and this class sets them from MarchBase and March. The
 * constructor chooses the left and right images. CreateControls registers a competition hint,
 * fills the buttons, progress bar, description and enemy flag, and subscribes to competition
 * changes, which Clean unsubscribes. MarchChanged refreshes the data and the bonus, and
 * FrameUpdate recomputes the time and bar fill every frame. Subclasses can override the virtual
 * Update and Get...Description methods to change text, buttons, colors and bar scale.
 */
using System;
using EZData;
using Data;
using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;
using UnityEngine;

public abstract class MarchInfoBase : MarchControl
{
    /// <summary>
    /// Id passed to CompetitionBonusTime.Register in CreateControls for the competition hint.
    /// </summary>
    private const int CompetitionHintId = 1;
    /// <summary>
    /// Resolved from the IoC container in the constructor, before anything else here uses it. It
    /// supplies the colors and text format for all name and description strings, and the slider x
    /// position used by ProgressLeftToRight.
    /// </summary>
    protected IMarchInfoBaseHelper _helper;
    /// <summary>
    /// Backing value for ProgressLeftToRight. SetProgressScale reads it directly, so it must be
    /// assigned before that method runs.
    /// </summary>
    private bool _progressLeftToRight;
    /// <summary>
    /// Bonus percent from the latest UpdateCompetitionBonus(BonusType) call.
    /// CompetitionHintShowHandler reads it later, so the hint shows the value from the last
    /// refresh, not a fresh lookup.
    /// </summary>
    private int _competitionBonusValue;
    /// <summary>
    /// Created in CreateControls on the parent's game object. CompetitionHintShowHandler fills it
    /// with data each time the hint is shown.
    /// </summary>
    private HintControl _hint;
    #region properties

    #region Title

    /// <summary>
    /// Each bindable value below uses the same pattern. A private readonly Property&lt;T&gt; is
    /// exposed as XProperty for UI binding, and a plain wrapper property reads and writes it
    /// through GetValue and SetValue, so assigning the wrapper updates any bound view.
    /// </summary>
    private readonly Property<string> _privateTitleProperty = new Property<string>();

    public Property<string> TitleProperty
    {
        get
        {
            return _privateTitleProperty;
        }
    }

    public string Title 
    { 
        get
        {
            return TitleProperty.GetValue();
        }
        set
        {
            TitleProperty.SetValue(value);
        }
    }

    #endregion

    #region Description

    private readonly Property<string> _privateDescriptionProperty = new Property<string>();

    public Property<string> DescriptionProperty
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

    #endregion

    #region CaptionSprite

    private readonly Property<string> _privateCaptionSpriteProperty = new Property<string>();

    public Property<string> CaptionSpriteProperty
    {
        get
        {
            return _privateCaptionSpriteProperty;
        }
    }

    public string CaptionSprite 
    { 
        get
        {
            return CaptionSpriteProperty.GetValue();
        }
        set
        {
            CaptionSpriteProperty.SetValue(value);
        }
    }

    #endregion

    #region EnemyLevelVisible

    private readonly Property<bool> _privateEnemyLevelVisibleProperty = new Property<bool>();

    public Property<bool> EnemyLevelVisibleProperty
    {
        get
        {
            return _privateEnemyLevelVisibleProperty;
        }
    }

    public bool EnemyLevelVisible 
    { 
        get
        {
            return EnemyLevelVisibleProperty.GetValue();
        }
        set
        {
            EnemyLevelVisibleProperty.SetValue(value);
        }
    }

    #endregion

    #region EnemyLevel

    private readonly Property<int> _privateEnemyLevelProperty = new Property<int>();

    public Property<int> EnemyLevelProperty
    {
        get
        {
            return _privateEnemyLevelProperty;
        }
    }

    public int EnemyLevel 
    { 
        get
        {
            return EnemyLevelProperty.GetValue();
        }
        set
        {
            EnemyLevelProperty.SetValue(value);
        }
    }

    #endregion

    #region CompetitionBonusTime

    /// <summary>
    /// Starts as a disabled HintTargetContext and has no setter; only its Enabled flag changes, in
    /// UpdateCompetitionBonus(BonusType).
    /// </summary>
    private readonly Property<HintTargetContext> _privateCompetitionBonusTimeProperty = new Property<HintTargetContext>(new HintTargetContext(false));

    public Property<HintTargetContext> CompetitionBonusTimeProperty
    {
        get
        {
            return _privateCompetitionBonusTimeProperty;
        }
    }

    public HintTargetContext CompetitionBonusTime
    {
        get
        {
            return CompetitionBonusTimeProperty.GetValue();
        }
    }

    #endregion

    #region CompetitionBonusTimeValue

    /// <summary>
    /// Text such as a minus sign followed by the formatted bonus percent, built in
    /// UpdateCompetitionBonus(BonusType).
    /// </summary>
    private readonly Property<string> _privateCompetitionBonusTimeValueProperty = new Property<string>();

    public Property<string> CompetitionBonusTimeValueProperty
    {
        get
        {
            return _privateCompetitionBonusTimeValueProperty;
        }
    }

    public string CompetitionBonusTimeValue 
    { 
        get
        {
            return CompetitionBonusTimeValueProperty.GetValue();
        }
        set
        {
            CompetitionBonusTimeValueProperty.SetValue(value);
        }
    }

    #endregion

    #region IsEnemy

    /// <summary>
    /// Set once in CheckIsEnemy during CreateControls; MarchChanged does not recompute it.
    /// </summary>
    private readonly Property<bool> _privateIsEnemyProperty = new Property<bool>();

    public Property<bool> IsEnemyProperty
    {
        get
        {
            return _privateIsEnemyProperty;
        }
    }

    public bool IsEnemy 
    { 
        get
        {
            return IsEnemyProperty.GetValue();
        }
        set
        {
            IsEnemyProperty.SetValue(value);
        }
    }

    #endregion

    #region ProgressValue

    /// <summary>
    /// Bar fill fraction computed in UpdateTime: elapsed over total, or 1 when the time is hidden.
    /// </summary>
    private readonly Property<double> _privateProgressValueProperty = new Property<double>();

    public Property<double> ProgressValueProperty
    {
        get
        {
            return _privateProgressValueProperty;
        }
    }

    public double ProgressValue 
    { 
        get
        {
            return ProgressValueProperty.GetValue();
        }
        set
        {
            ProgressValueProperty.SetValue(value);
        }
    }

    #endregion

    #region ProgressDirection

    /// <summary>
    /// Written only by the ProgressLeftToRight setter, together with the scale, flag and slider
    /// position.
    /// </summary>
    private readonly Property<UIProgressBar.FillDirection> _privateProgressDirectionProperty = new Property<UIProgressBar.FillDirection>();

    public Property<UIProgressBar.FillDirection> ProgressDirectionProperty
    {
        get
        {
            return _privateProgressDirectionProperty;
        }
    }

    public UIProgressBar.FillDirection ProgressDirection 
    { 
        get
        {
            return ProgressDirectionProperty.GetValue();
        }
        set
        {
            ProgressDirectionProperty.SetValue(value);
        }
    }

    #endregion

    #region ProgressString

    private readonly Property<string> _privateProgressStringProperty = new Property<string>();

    public Property<string> ProgressStringProperty
    {
        get
        {
            return _privateProgressStringProperty;
        }
    }

    public string ProgressString 
    { 
        get
        {
            return ProgressStringProperty.GetValue();
        }
        set
        {
            ProgressStringProperty.SetValue(value);
        }
    }

    #endregion

    #region ProgressSprite

    private readonly Property<string> _privateProgressSpriteProperty = new Property<string>();

    public Property<string> ProgressSpriteProperty
    {
        get
        {
            return _privateProgressSpriteProperty;
        }
    }

    public string ProgressSprite 
    { 
        get
        {
            return ProgressSpriteProperty.GetValue();
        }
        set
        {
            ProgressSpriteProperty.SetValue(value);
        }
    }

    #endregion

    #region CancelVisible

    private readonly Property<bool> _privateCancelVisibleProperty = new Property<bool>();

    public Property<bool> CancelVisibleProperty
    {
        get
        {
            return _privateCancelVisibleProperty;
        }
    }

    public bool CancelVisible 
    { 
        get
        {
            return CancelVisibleProperty.GetValue();
        }
        set
        {
            CancelVisibleProperty.SetValue(value);
        }
    }

    #endregion

    #region SpeedupVisible

    private readonly Property<bool> _privateSpeedupVisibleProperty = new Property<bool>();

    public Property<bool> SpeedupVisibleProperty
    {
        get
        {
            return _privateSpeedupVisibleProperty;
        }
    }

    public bool SpeedupVisible 
    { 
        get
        {
            return SpeedupVisibleProperty.GetValue();
        }
        set
        {
            SpeedupVisibleProperty.SetValue(value);
        }
    }

    #endregion

    #region LeftUnknownVisible

    /// <summary>
    /// Set to false in the constructor and not changed anywhere here.
    /// </summary>
    private readonly Property<bool> _privateLeftUnknownVisibleProperty = new Property<bool>();

    public Property<bool> LeftUnknownVisibleProperty
    {
        get
        {
            return _privateLeftUnknownVisibleProperty;
        }
    }

    public bool LeftUnknownVisible 
    { 
        get
        {
            return LeftUnknownVisibleProperty.GetValue();
        }
        set
        {
            LeftUnknownVisibleProperty.SetValue(value);
        }
    }

    #endregion

    #region RightUnknownVisible

    /// <summary>
    /// True when the march's avatar and name may not be shown; the constructor then leaves the
    /// right image unset.
    /// </summary>
    private readonly Property<bool> _privateRightUnknownVisibleProperty = new Property<bool>();

    public Property<bool> RightUnknownVisibleProperty
    {
        get
        {
            return _privateRightUnknownVisibleProperty;
        }
    }

    public bool RightUnknownVisible 
    { 
        get
        {
            return RightUnknownVisibleProperty.GetValue();
        }
        set
        {
            RightUnknownVisibleProperty.SetValue(value);
        }
    }

    #endregion

    #region IsTimeUnknown

    /// <summary>
    /// Set by UpdateTime: true when the remaining time is hidden and the Unknown text is shown.
    /// </summary>
    private readonly Property<bool> _privateIsTimeUnknownProperty = new Property<bool>();

    public Property<bool> IsTimeUnknownProperty
    {
        get
        {
            return _privateIsTimeUnknownProperty;
        }
    }

    public bool IsTimeUnknown 
    { 
        get
        {
            return IsTimeUnknownProperty.GetValue();
        }
        set
        {
            IsTimeUnknownProperty.SetValue(value);
        }
    }

    #endregion

    #region ImageLeft

    private readonly Property<Texture2D> _privateImageLeftProperty = new Property<Texture2D>();

    public Property<Texture2D> ImageLeftProperty
    {
        get
        {
            return _privateImageLeftProperty;
        }
    }

    public Texture2D ImageLeft 
    { 
        get
        {
            return ImageLeftProperty.GetValue();
        }
        set
        {
            ImageLeftProperty.SetValue(value);
        }
    }

    #endregion

    #region ImageRight

    private readonly Property<Texture2D> _privateImageRightProperty = new Property<Texture2D>();

    public Property<Texture2D> ImageRightProperty
    {
        get
        {
            return _privateImageRightProperty;
        }
    }

    public Texture2D ImageRight 
    { 
        get
        {
            return ImageRightProperty.GetValue();
        }
        set
        {
            ImageRightProperty.SetValue(value);
        }
    }

    #endregion

    #region ShieldValue

    /// <summary>
    /// Fraction of the bar covered by the end-time boost, computed in UpdateTime, or 0 when there
    /// is no such boost.
    /// </summary>
    private readonly Property<double> _privateShieldValueProperty = new Property<double>();

    public Property<double> ShieldValueProperty
    {
        get
        {
            return _privateShieldValueProperty;
        }
    }

    public double ShieldValue 
    { 
        get
        {
            return ShieldValueProperty.GetValue();
        }
        set
        {
            ShieldValueProperty.SetValue(value);
        }
    }

    #endregion

    #region ProgressSliderPosition

    /// <summary>
    /// Only the x part changes, through the helper in ProgressLeftToRight; y and z are kept.
    /// </summary>
    private readonly Property<Vector3> _privateProgressSliderPositionProperty = new Property<Vector3>();

    public Property<Vector3> ProgressSliderPositionProperty
    {
        get
        {
            return _privateProgressSliderPositionProperty;
        }
    }

    public Vector3 ProgressSliderPosition 
    { 
        get
        {
            return ProgressSliderPositionProperty.GetValue();
        }
        set
        {
            ProgressSliderPositionProperty.SetValue(value);
        }
    }

    #endregion

    #region ProgressSliderScale

    /// <summary>
    /// The x part is 1 or -1 from SetProgressScale, so -1 mirrors the bar for right-to-left
    /// progress.
    /// </summary>
    private readonly Property<Vector3> _privateProgressSliderScaleProperty = new Property<Vector3>();

    public Property<Vector3> ProgressSliderScaleProperty
    {
        get
        {
            return _privateProgressSliderScaleProperty;
        }
    }

    public Vector3 ProgressSliderScale 
    { 
        get
        {
            return ProgressSliderScaleProperty.GetValue();
        }
        set
        {
            ProgressSliderScaleProperty.SetValue(value);
        }
    }

    #endregion

    #region IsLeftToRight

    /// <summary>
    /// Mirrors ProgressLeftToRight so the view can bind to the direction as a plain flag.
    /// </summary>
    private readonly Property<bool> _privateIsLeftToRightProperty = new Property<bool>();

    public Property<bool> IsLeftToRightProperty
    {
        get
        {
            return _privateIsLeftToRightProperty;
        }
    }

    public bool IsLeftToRight 
    { 
        get
        {
            return IsLeftToRightProperty.GetValue();
        }
        set
        {
            IsLeftToRightProperty.SetValue(value);
        }
    }

    #endregion
    #endregion

    /// <summary>
    /// Sets the left image to the current user's city and the right image to the march target. The
    /// right image depends on the location type, and is skipped when the march may not reveal its
    /// avatar.
    /// </summary>
    protected MarchInfoBase(MarchBaseData march, string prefabName)
        : base(march, prefabName)
    {
        _helper = IoCSetup.Resolve<IMarchInfoBaseHelper>();
        LeftUnknownVisible = false;

        // The left icon always shows the current user's city by castle level. The boost skin id is
        // added only when a boost skin is active.
        if (CoreBase.Game.User.CurrentCity.BoostSkin != null)
        {
            SetImage(ImageLeftProperty, DataHelper.GetLocationIconPath(LocationType.OtherUserCity, CoreBase.Game.User.CurrentCity.Castle.Level, CoreBase.Game.User.CurrentCity.BoostSkin.Skin.Id)); 
        }
        else
        {
            SetImage(ImageLeftProperty, DataHelper.GetLocationIconPath(LocationType.OtherUserCity, CoreBase.Game.User.CurrentCity.Castle.Level)); 
        }
        // When the avatar and name are hidden, the right side shows the unknown placeholder and no
        // right image is loaded.
        RightUnknownVisible = !DataHelper.CanShowMarchValue(march, MarchValue.AvatarAndName);
        if (RightUnknownVisible) {
            return;
        }
        // Null when the march is not a MarchData; the MonsterLair case then leaves the right image
        // unset.
        var mine = march as MarchData;
        switch (march.Location.Type) {
            case LocationType.OtherUserCity:
                // User cities show the march owner's avatar, loaded into ImageRightProperty by the
                // helper.
                Helper.LoadUserAvatar(march.User, ImageRightProperty);
                break;
            case LocationType.SmallWonder:
            case LocationType.MediumWonder:
                // Small and medium wonders share the icon of the wonder that belongs to the
                // location's kingdom.
                SetImage(ImageRightProperty, DataHelper.GetWonderByKingdom(march.Location.KingdomId).EmailIconSmall);
                break;
            case LocationType.MonsterLair:
                if (mine != null) {
                    SetImage(ImageRightProperty, mine.Monster.PreviewUrl);
                }
                break;
            case LocationType.CounselorMonster1:
            case LocationType.CounselorMonster2:
            case LocationType.CounselorMonster3:
            case LocationType.CounselorMonster4:
            case LocationType.CounselorMonster5:
            case LocationType.CounselorMonster6:
                // All six counselor monster locations use the march's own lair preview.
                SetImage(ImageRightProperty, march.LairPreview);
                break;
            default:
                // Any other location uses the generic location icon for its type, level and city
                // skin id.
                SetImage(ImageRightProperty, DataHelper.GetLocationIconPath(march.Location.Type, march.Location.Level, march.Location.CitySkinId));
                break;
        }
    }

    /// <summary>
    /// Visible only when UpdateButtonState sets CancelVisible; the march itself is handed to
    /// MarchManager.
    /// </summary>
    public void CancelClick()
    {
        MarchManager.CancelMarch(March);
    }

    /// <summary>
    /// Opens the speed-up panel for this march, found by city id and march key.
    /// </summary>
    public void SpeedupClick()
    {
        PanelManager.ShowMarchSpeedup(Data.CityId, March.Key);
    }

    /// <summary>
    /// The setter keeps four view values in step. It sets the fill direction and then the scale,
    /// which reads the field just assigned. Then it sets the flag and moves the slider x through
    /// the helper. For example, true gives LeftToRight, scale (1,1,1) and the helper's
    /// left-to-right x for the old x.
    /// </summary>
    protected bool ProgressLeftToRight {
        get {
            return _progressLeftToRight;
        }
        set {
            _progressLeftToRight = value;
            ProgressDirection = _progressLeftToRight ? UIProgressBar.FillDirection.LeftToRight : UIProgressBar.FillDirection.RightToLeft;
            SetProgressScale();
            IsLeftToRight = _progressLeftToRight;
            var pos = ProgressSliderPosition;
            ProgressSliderPosition = new Vector3(_helper.GetProgressSliderPosition(_progressLeftToRight, pos.x), pos.y, pos.z);
        }
    }
    #region data init

    protected override void CreateControls()
    {
        // The hint must exist and be registered before the base creates controls and the data fill
        // begins.
        _hint = new HintControl(Parent.Instance.gameObject, 50);
        // CompetitionHintShowHandler builds the hint text only when the hint is shown, from the
        // stored bonus value.
        CompetitionBonusTime.Register(_hint, this, CompetitionHintShowHandler,
            null, 5f, CompetitionHintId);
        base.CreateControls();
        // Initial fill: buttons, progress and description first, then the bonus and the enemy
        // flag.
        UpdateData();
        UpdateCompetitionBonus();
        CheckIsEnemy();
        // Subscribed after the first fill, so the handler only runs for later changes; Clean
        // removes it.
        CoreBase.Game.CompetitionsManager.Changed += CompetitionsChangedHandler;
    }

    /// <summary>
    /// The unsubscribe pairs with the subscription in CreateControls. Without it, the manager's
    /// event would keep calling into this cleaned control.
    /// </summary>
    public override void Clean()
    {
        base.Clean();
        CoreBase.Game.CompetitionsManager.Changed -= CompetitionsChangedHandler;
    }

    /// <summary>
    /// Only Update events refresh the buttons, progress and description. Every change type
    /// refreshes the competition bonus, because the march direction or type may affect which bonus
    /// applies.
    /// </summary>
    protected override void MarchChanged(UpdateTypes type, int cityId, string key)
    {
        if (type == UpdateTypes.Update)
        {
            UpdateData();
        }
        UpdateCompetitionBonus();
    }

    /// <summary>
    /// Time and bar fill change continuously, so they are recomputed every frame after the base
    /// update.
    /// </summary>
    protected override void FrameUpdate()
    {
        base.FrameUpdate();
        UpdateTime();
    }

    #endregion

    #region data to state converters

    /// <summary>
    /// Skipped while the panel is cleaning. For example, with TotalTime 100 and RemainingTime 25,
    /// the bar fill is 0.75 and the label shows 25 seconds as text. With an end-time boost that has
    /// 10 seconds left, ShieldValue is 1 - (25 - 10) / 100 = 0.85.
    /// </summary>
    protected virtual void UpdateTime()
    {
        if (IsPanelCleaning) return;

        if (DataHelper.CanShowMarchValue(MarchBase, MarchValue.PercentWithTime))
        {
            ProgressString = Helper.SecondsToString(MarchBase.RemainingTime);
            ProgressValue = 1.0f - MarchBase.RemainingTime / MarchBase.TotalTime;
            IsTimeUnknown = false;
        }
        else
        {
            // When the time is hidden, the label reads Unknown and the bar is shown full.
            ProgressString = Language.CommandCenter_MarchMoreDetailed_Screen.Unknown;
            ProgressValue = 1;
            IsTimeUnknown = true;
        }
        // The shield needs March itself, not only MarchBase, and an EndTime boost on it; otherwise
        // it is cleared to 0.
        if (March != null && Helper.HasBoost(March.Boosts, BoostType.EndTime))
        {
            ShieldValue = 1.0f - (MarchBase.RemainingTime - March.Boosts[BoostType.EndTime].RemainingTime) / MarchBase.TotalTime;
        }
        else
        {
            ShieldValue = 0;
        }
    }

    /// <summary>
    /// Skipped while the panel is cleaning. Otherwise it refreshes the buttons, then the progress
    /// bar, then the description text.
    /// </summary>
    protected virtual void UpdateData()
    {
        if (IsPanelCleaning) return;

        UpdateButtonState();
        UpdateProgressState();
        UpdateDescription();
    }

    /// <summary>
    /// Buttons are shown only for the user's own march. Plain marches can be sped up while moving
    /// or returning after a cancel, and cancelled unless already returning. Assault marches add
    /// more conditions, and a panel with no March hides both buttons.
    /// </summary>
    protected virtual void UpdateButtonState()
    {
        if (March != null)
        {
            if (!(March).IsAssault)
            {
                SpeedupVisible = IsMyMarch && (MarchBase.Direction == MarchDirection.Move || MarchBase.Direction == MarchDirection.CancelBack);
                CancelVisible = IsMyMarch && MarchBase.Direction != MarchDirection.CancelBack;
            }
            else
            {
                var city = CoreBase.Game.User.CurrentCity;
                AssaultData assault;
                // TryGetValue leaves assault null when the id is not in the current city's
                // assaults, so iamCreator is then false.
                city.Assault.TryGetValue(March.AssaultId, out assault);
                var iamCreator = assault != null && assault.UserCreator.Id == CoreBase.Game.User.Id;

                // In an assault, only its creator, or any automatic march, may speed up, and only
                // while moving or returning.
                SpeedupVisible = IsMyMarch && (iamCreator || MarchBase.Type == MarchType.Automatic) &&
                                 (MarchBase.Direction == MarchDirection.Move ||
                                  MarchBase.Direction == MarchDirection.CancelBack);
                // Assault marches can be cancelled only when automatic, and not while already
                // returning.
                CancelVisible = IsMyMarch && MarchBase.Type == MarchType.Automatic &&(MarchBase.Direction != MarchDirection.CancelBack);
            }
        }
        else
        {
            SpeedupVisible = false;
            CancelVisible = false;
        }
    }

    /// <summary>
    /// Mirrors the bar horizontally through a negative x scale when progress runs right to left.
    /// </summary>
    protected virtual void SetProgressScale()
    {
        ProgressSliderScale = new Vector3(_progressLeftToRight ? 1 : -1, 1, 1);
    }

    /// <summary>
    /// Does nothing without an instance or an AnimatedProgressBar among its children, inactive ones
    /// included. The first bar is only checked to exist.
    /// </summary>
    private void UpdateProgressState()
    {
        if (IsPanelCleaning || !Instance) return;
        var progressBars = Instance.GetComponentsInChildren<AnimatedProgressBar>(true);
        if (progressBars == null || progressBars.Length == 0) return;

        var anim = progressBars[0];
        if (!anim) return;

        // The direction is applied one frame later: left to right for the user's own marches that
        // are not returning after a cancel, otherwise right to left.
        Helper.Wait1Frame(() =>
        {
            ProgressLeftToRight = IsMyMarch && March.Direction != MarchDirection.CancelBack;
        });

        // The color is set at once; only the direction waits for the next frame.
        UpdateProgressColor();
    }

    /// <summary>
    /// Maps march types to sprite names in four groups. A type not listed leaves ProgressSprite as
    /// it was.
    /// </summary>
    protected virtual void UpdateProgressColor()
    {
        switch (MarchBase.Type)
        {
            //red
            case MarchType.Attack:
            case MarchType.Massacre:
            case MarchType.KingsDaughter:
            case MarchType.ClanLairAttack:
            case MarchType.AutomaticCallbackMarch:
                ProgressSprite = "red";
                break;

            //blue
            case MarchType.Reinforcement:
            case MarchType.Invasion:
                ProgressSprite = "blue";
                break;

            //violette
            case MarchType.EspionageAssault:
                ProgressSprite = "violette";
                break;

            //green
            case MarchType.Return:
            case MarchType.Raid:
                ProgressSprite = "green";
                break;
        }
    }

    /// <summary>
    /// Always hides the enemy level, but still copies the location level into it. Then it picks the
    /// description and caption icon by march type. A type not listed leaves the previous
    /// Description and CaptionSprite in place.
    /// </summary>
    protected virtual void UpdateDescription()
    {
        EnemyLevelVisible = false;
        EnemyLevel = MarchBase.Location.Level;

        switch (MarchBase.Type)
        {
            case MarchType.Attack:
            case MarchType.Massacre:
            case MarchType.KingsDaughter:
                if (MarchBase.IsAssault)
                {
                    Description = GetAssaultCreatorDescription();
                    // The assault and plain attack branches differ only in their text; the caption
                    // depends only on ownership.
                    CaptionSprite = IsMyMarch ? "icon_67_uspeshnaja_atack" : "icon_25_atack";
                }
                else
                {
                    Description = GetAttackDescription();
                    CaptionSprite = IsMyMarch ? "icon_67_uspeshnaja_atack" : "icon_25_atack";
                }
                break;
            case MarchType.Reinforcement:
            case MarchType.Invasion:
                Description = GetReinforceDescription();
                // Own reinforcements returning after a cancel get their own caption; all other
                // cases get the default reinforcement icon.
                CaptionSprite = IsMyMarch && MarchBase.Direction == MarchDirection.CancelBack ? "icon_68_podkreplenia_bezuspeshnie" : "icon_06_max_number_of_reinforcements";
                break;
            case MarchType.EspionageAssault:
                Description = GetSpyDescription();
                CaptionSprite = "icon_70_spy_uspeshnij";
                break;
            case MarchType.Return:
                Description = GetSupportDescription();
                CaptionSprite = "icon_66_sbor_resoursec";
                break;
            case MarchType.ClanLairAttack:
                // Uses the stronghold text only for the ClanLair1 location type; other locations
                // get the normal support text.
                Description = MarchBase.Location.Type == Braredex.Vikings.Server.API.Dictionary.LocationType.ClanLair1 ? GetAllianceSupportDescription() : GetSupportDescription();
                CaptionSprite = "icon_66_sbor_resoursec";
                break;
            case MarchType.Raid:
                // Raids choose between lair text and single-monster text by the location's
                // monster-lair flag.
                Description = MarchBase.Location.IsMonsterLair ? GetMonsterLairDescription() : GetMonsterDescription();
                CaptionSprite = "icon_67_uspeshnaja_atack";
                break;
            case MarchType.AutomaticCallbackMarch:
                Description = MarchBase.Location.IsMonsterLair ? GetCounselorMonsterLairDescription() : GetCounselorMonsterDescription();
                CaptionSprite = "icon_67_uspeshnaja_atack";
                break;
        }
    }

    #endregion

    #region default descriptions

    /// <summary>
    /// Texts for assault marches. For others' marches, the generic attacked text is used unless the
    /// avatar and name may be shown, in which case the attacker's name is added. For the user's own
    /// march, the text depends on the direction and on whether the target is a user city.
    /// </summary>
    protected virtual string GetAssaultCreatorDescription()
    {
        if (!IsMyMarch)
        {
            if (!DataHelper.CanShowMarchValue(MarchBase, MarchValue.AvatarAndName))
            {
                return GetDescriptionText(Language.CommandCenter_MarchMoreDetailed_Screen.YouBeenAttacked);
            }
            return string.Format(GetDescriptionText(Language.CommandCenter_Dialog.YouAreAttackedByPlayer), GetOtherUserName());
        }

        var isCity = MarchBase.Location.Type == LocationType.OtherUserCity;
        switch (MarchBase.Direction)
        {
            case MarchDirection.Move:
                if (isCity)
                {
                    // Each text is wrapped in the description color and filled with a name that
                    // has its own color markup.
                    return string.Format(GetDescriptionText(Language.CommandCenter_Dialog.OnslaughtOnTownOfJarlN), GetOtherUserName());
                }
                return string.Format(GetDescriptionText(Language.CommandCenter_MarchMoreDetailed_Screen.OnslaughtOnLocationNIsPerformed), GetOtherLocationName());
            case MarchDirection.Harvest:
                return string.Format(GetDescriptionText(Language.CommandCenter_MarchMoreDetailed_Screen.ResourceProductionInLocationNInProgress), GetOtherLocationName());
            case MarchDirection.CancelBack:
                if (isCity)
                {
                    return string.Format(GetDescriptionText(Language.CommandCenter_Dialog.TroopReturnsFromCityOfPlayer), GetOtherUserName());
                }
                return string.Format(GetDescriptionText(Language.CommandCenter_MarchMoreDetailed_Screen.TroopReturnsFromLocationN), GetOtherLocationName());
        }
        return "TODO~GetAssaultCreatorDescription";
    }

    /// <summary>
    /// Same layout as the assault text, using the plain-attack strings for the attacker and the
    /// target city.
    /// </summary>
    protected virtual string GetAttackDescription()
    {
        if (!IsMyMarch)
        {
            if (!DataHelper.CanShowMarchValue(MarchBase, MarchValue.AvatarAndName))
            {
                return GetDescriptionText(Language.CommandCenter_MarchMoreDetailed_Screen.YouBeenAttacked);
            }
            return string.Format(GetDescriptionText(Language.CommandCenter_MarchMoreDetailed_Screen.YouAreAttackedByJarlN), GetOtherUserName());
        }

        var isCity =  MarchBase.Location.Type == LocationType.OtherUserCity;

        switch (MarchBase.Direction)
        {
            case MarchDirection.Move:
                if (isCity)
                {
                    return string.Format(GetDescriptionText(Language.CommandCenter_MarchMoreDetailed_Screen.YouAttackCityOfJarlN), GetOtherUserName());
                }
                return string.Format(GetDescriptionText(Language.CommandCenter_MarchMoreDetailed_Screen.YouAttackLocationN), GetOtherLocationName());
            case MarchDirection.Harvest:
                return string.Format(GetDescriptionText(Language.CommandCenter_MarchMoreDetailed_Screen.ResourceProductionInLocationNInProgress), GetOtherLocationName());
            case MarchDirection.CancelBack:
                if (isCity)
                {
                    return string.Format(GetDescriptionText(Language.CommandCenter_MarchMoreDetailed_Screen.TroopReturnsFromCityJarlN), GetOtherUserName());
                }
                return string.Format(GetDescriptionText(Language.CommandCenter_MarchMoreDetailed_Screen.TroopReturnsFromLocationN), GetOtherLocationName());
        }
        return "TODO~GetAttackDescription";
    }

    /// <summary>
    /// Only the Move direction checks ownership. A returning reinforcement gets the same return
    /// text whoever owns it.
    /// </summary>
    protected virtual string GetReinforceDescription()
    {
        var isCity = MarchBase.Location.Type == LocationType.OtherUserCity;

        switch (MarchBase.Direction)
        {
            case MarchDirection.Move:
                if(!IsMyMarch)
                {
                    return string.Format(GetDescriptionText(Language.CommandCenter_MarchMoreDetailed_Screen.JarlNSentYouReinforcement), GetOtherUserName());
                }
                if (isCity)
                {
                    return string.Format(GetDescriptionText(Language.CommandCenter_MarchMoreDetailed_Screen.YouSentReinforcementsToJarlN), GetOtherUserName());
                }
                return string.Format(GetDescriptionText(Language.CommandCenter_MarchMoreDetailed_Screen.ReinforceSendInLocationN), GetOtherLocationName());
            case MarchDirection.CancelBack:
                if (isCity)
                {
                    return string.Format(GetDescriptionText(Language.CommandCenter_MarchMoreDetailed_Screen.TroopReturnsFromCityJarlN), GetOtherUserName());
                }
                return string.Format(GetDescriptionText(Language.CommandCenter_MarchMoreDetailed_Screen.TroopReturnsFromLocationN), GetOtherLocationName());
        }
        return "TODO~GetReinforceDescription";
    }

    /// <summary>
    /// Spy marches in Harvest are described like moving ones: the target city by jarl name, else by
    /// location name.
    /// </summary>
    protected virtual string GetSpyDescription()
    {
        var isCity = MarchBase.Location.Type == LocationType.OtherUserCity;
        switch (MarchBase.Direction)
        {
            case MarchDirection.Move:
            case MarchDirection.Harvest:
                if (isCity)
                {
                    return string.Format(GetDescriptionText(Language.CommandCenter_MarchMoreDetailed_Screen.YouSentEspionageIntoCityJarlN), GetOtherUserName());
                }
                return string.Format(GetDescriptionText(Language.ReportsMoreDetailed_Dialogs.YouSentEspionageToLocationN), GetOtherLocationName());
            case MarchDirection.CancelBack:
                if (isCity)
                {
                    return string.Format(GetDescriptionText(Language.CommandCenter_MarchMoreDetailed_Screen.TroopReturnsFromCityJarlN), GetOtherUserName());
                }
                return string.Format(GetDescriptionText(Language.CommandCenter_MarchMoreDetailed_Screen.TroopReturnsFromLocationN), GetOtherLocationName());
        }
        return "TODO~GetSpyDescription";
    }

    /// <summary>
    /// Own marches in Move fill two slots: the other user's name and then the location name.
    /// Marches moving toward this user name only the sender.
    /// </summary>
    protected virtual string GetSupportDescription()
    {
        switch (MarchBase.Direction)
        {
            case MarchDirection.Move:
                if (IsMyMarch)
                {
                    return string.Format(GetDescriptionText(Language.CommandCenter_MarchMoreDetailed_Screen.YouSentResourcesToJarlNInCityN), GetOtherUserName(), GetOtherLocationName());
                }
                return string.Format(GetDescriptionText(Language.CommandCenter_MarchMoreDetailed_Screen.JarlNSentYouResources), GetOtherUserName());
            case MarchDirection.CancelBack:
                return string.Format(GetDescriptionText(Language.CommandCenter_MarchMoreDetailed_Screen.TroopReturnsFromCityJarlN), GetOtherUserName());
        }
        return "TODO~GetSupportDescription";
    }

    /// <summary>
    /// The Move text names the clan citadel with color markup. The return text passes the plain
    /// citadel string without it.
    /// </summary>
    protected virtual string GetAllianceSupportDescription()
    {
        switch (MarchBase.Direction)
        {
            case MarchDirection.Move:
                return string.Format(GetDescriptionText(Language.CommandCenter_MarchMoreDetailed_Screen.YouSentResourcesToStronghold), GetClanCitadelName());
            case MarchDirection.CancelBack:
                return string.Format(GetDescriptionText(Language.CommandCenter_MarchMoreDetailed_Screen.TroopReturnsFromLocationN), Language.ClanCity.ClanCitadel);
        }
        return "TODO~GetSupportDescription";
    }

    /// <summary>
    /// Returns empty for marches that are not MarchData. The monster name is looked up for the
    /// current language, and is empty when that language has no entry. It is then wrapped in the
    /// location-name color and bold markup.
    /// </summary>
    protected virtual string GetMonsterDescription()
    {
        var mine = MarchBase as MarchData;
        if (mine == null) return string.Empty;
        string name = (mine.Monster.Names.ContainsKey(LanguageInitializer.currentLang)) ? mine.Monster.Names[LanguageInitializer.currentLang] : string.Empty;
        switch (MarchBase.Direction)
        {
            case MarchDirection.Move:
                return string.Format(GetDescriptionText(Language.CommandCenter_Dialog.PlayerAttackedInvaders), string.Format("[{0}][b]{1}[/b][-]", _helper.LocationNameColor, name));
            case MarchDirection.Stay:
                return GetDescriptionText(Language.InvadersReport_Dialog.HeroFigthWithInvaders);
            case MarchDirection.CancelBack:
                return GetDescriptionText(Language.CommandCenter_MarchMoreDetailed_Screen.HeroBackAfterFightWithInvaders);
        }
        return string.Empty;
    }

    /// <summary>
    /// Only Move and CancelBack have text; any other direction gives an empty string.
    /// </summary>
    protected virtual string GetMonsterLairDescription()
    {
        switch (MarchBase.Direction)
        {
            case MarchDirection.Move:
                return string.Format(GetDescriptionText(Language.CommandCenter_MarchMoreDetailed_Screen.YouAttackLocationN), GetMonsterLairShortDesription());
            case MarchDirection.CancelBack:
                return string.Format(GetDescriptionText(Language.CommandCenter_MarchMoreDetailed_Screen.TroopReturnsFromLocationN), GetMonsterLairShortDesription());
        }
        return string.Empty;
    }

    /// <summary>
    /// A boss monster resource location is checked first. Then bandit locations are checked, and
    /// any other lair gets the generic invader lair name.
    /// </summary>
    private string GetMonsterLairShortDesription()
    {
        if (DataHelper.IsBossMonsterResourceLocation(MarchBase.Location))
        {
            return Language.BossesMonster.UberInvadersLair_Navigator;
        }
        if (MarchBase.Location.LocationKind == LocationKind.Bandits)
        {
            return Language.Advisor.LairInvaderAdvisor_Navigator;
        }
        return Language.InvadersReport_Dialog.InvaderLair;
    }

    /// <summary>
    /// Same steps as GetMonsterDescription, with the counselor texts and the same current-language
    /// name lookup.
    /// </summary>
    protected virtual string GetCounselorMonsterDescription()
    {
        var mine = MarchBase as MarchData;
        if (mine == null) return string.Empty;
        string name = (mine.Monster.Names.ContainsKey(LanguageInitializer.currentLang)) ? mine.Monster.Names[LanguageInitializer.currentLang] : string.Empty;
        switch (MarchBase.Direction)
        {
            case MarchDirection.Move:
                return string.Format(GetDescriptionText(Language.Advisor.ShamanWentExorciseSpirit), string.Format("[{0}][b]{1}[/b][-]", _helper.LocationNameColor, name));
            case MarchDirection.Stay:
                return GetDescriptionText("@Counselor fighting with spirit@");
            case MarchDirection.CancelBack:
                return GetDescriptionText(Language.Advisor.ShamanHaveMadeExpulsionSpiritReturnsCity);
        }
        return string.Empty;
    }

    protected virtual string GetCounselorMonsterLairDescription()
    {
        switch (MarchBase.Direction)
        {
            case MarchDirection.Move:
                return string.Format(GetDescriptionText(Language.CommandCenter_MarchMoreDetailed_Screen.YouAttackLocationN), GetCounselorMonsterLairShortDesription());
            case MarchDirection.CancelBack:
                return string.Format(GetDescriptionText(Language.CommandCenter_MarchMoreDetailed_Screen.TroopReturnsFromLocationN), GetCounselorMonsterLairShortDesription());
        }
        return string.Empty;
    }

    private string GetCounselorMonsterLairShortDesription()
    {
        return "@Counselor monster lair@";
    }

    #endregion

    #region utility

    /// <summary>
    /// Wraps text in the helper's description color tag, closed by [-]. Every description string
    /// passes through here before its names are formatted in.
    /// </summary>
    protected string GetDescriptionText(string str)
    {
        return string.Format("[{0}]{1}[-]", _helper.DescriptionColor, str);
    }

    /// <summary>
    /// The name helpers all format through _helper.TextFormat, with the location-name color as the
    /// first argument and the name as the second.
    /// </summary>
    protected string GetMyName()
    {
        return string.Format(_helper.TextFormat, _helper.LocationNameColor, CoreBase.Game.User.Name);
    }

    /// <summary>
    /// The march owner's name, including the alliance tag from DataHelper.
    /// </summary>
    protected string GetOtherUserName()
    {
        return string.Format(_helper.TextFormat, _helper.LocationNameColor, DataHelper.GetUserNameWithAllianceTag(MarchBase.User));
    }

    protected string GetMyLocationName()
    {
        return string.Format(_helper.TextFormat, _helper.LocationNameColor, Data.City.Name);
    }

    protected string GetClanCitadelName()
    {
        return string.Format(_helper.TextFormat, _helper.LocationNameColor, Language.ClanCity.ClanCitadel);
    }

    /// <summary>
    /// Resolves a name in order of precedence. A user city uses its location name, else the owner's
    /// name. A boss resource location overrides that. A bandit monster-resource location returns
    /// the lair text at once. An empty name falls back to the localized name for the location type,
    /// indexed by its integer value.
    /// </summary>
    protected string GetOtherLocationName()
    {
        var isCity = MarchBase.Location.Type == LocationType.OtherUserCity;
        string name = null;

        if (isCity)
        {
            if (!string.IsNullOrEmpty(MarchBase.Location.Name))
            {
                name = MarchBase.Location.Name;
            }
            else if (MarchBase.User != null)
            {
                name = DataHelper.GetUserName(MarchBase.User);
            }
        }
        if (DataHelper.IsBossMonsterResourceLocation(MarchBase.Location))
        {
            name = Language.BossesMonster.UberInvadersLair_Navigator;
        }
        if (DataHelper.IsMonsterResourceLocation(MarchBase.Location.Type) && MarchBase.Location.LocationKind == LocationKind.Bandits)
        {
         return string.Format(_helper.TextFormat, _helper.LocationNameColor, Language.Advisor.LairInvaderAdvisor_Navigator);
        }
        if (string.IsNullOrEmpty(name))
        {
            name = Language.Locations.Name[(int)MarchBase.Location.Type].Value;
        }
        return string.Format(_helper.TextFormat, _helper.LocationNameColor, name);
    }

    #endregion

    /// <summary>
    /// Needs March, not only MarchBase. Harvesting shows the loot-time bonus, except at gold
    /// locations, where nothing is updated and the old values stay. All other directions show the
    /// march-speed bonus.
    /// </summary>
    private void UpdateCompetitionBonus()
    {
        if (March == null)
        {
            return;
        }

        if (March.Direction == MarchDirection.Harvest)
        {
            if (!DataHelper.IsGoldLocation(March.Location.Type))
            {
                UpdateCompetitionBonus(BonusType.LootTime);
            }
        }
        else
        {
            UpdateCompetitionBonus(BonusType.MarchSpeed);
        }
    }

    private void UpdateCompetitionBonus(BonusType bonusType)
    {
        // ClanLairAttack marches always get a zero bonus; others take the current competition
        // value for the given bonus type.
        _competitionBonusValue = March.Type == MarchType.ClanLairAttack
                        ? 0
                        : CoreBase.Game.CompetitionsManager.GetCurrentAndEqualBonusesValue(bonusType);
        // For example, a value of 15 gives a minus sign followed by the helper's percent text for
        // "15".
        CompetitionBonusTimeValue = String.Format("-{0}", Helper.FormatPercent(_competitionBonusValue.ToString()));
        // The hint is enabled only after the forced tutorial is finished, for a positive bonus on
        // the user's own march.
        CompetitionBonusTime.Enabled = TutorialManager.Instance.ForceTutorialFinished && _competitionBonusValue > 0 && IsMyMarch;
    }

    private void CompetitionHintShowHandler()
    {
        var data = new PanelData();
        // Built when the hint opens, so it shows the value stored by the last bonus refresh, set
        // in bracketed markup.
        data.Set("text", String.Format("[FFE49C]" + Language.Common.TimeDicreasedOn, "[-][FEDF03]" + Helper.FormatPercent(_competitionBonusValue.ToString()) + "[-]"));
        _hint.SetData(data);
    }

    /// <summary>
    /// Does nothing without MarchBase. Otherwise the march owner counts as an enemy when either the
    /// CvC or the KvK check says so.
    /// </summary>
    private void CheckIsEnemy()
    {
        if (MarchBase == null) return;
        IsEnemy = false;
        var user = MarchBase.User;
        IsEnemy = IsCvCEnemy(user) || IsKvKEnemy(user);
    }

    private bool IsKvKEnemy(UserData user)
    {
        return false;
    }

    /// <summary>
    /// True only while the suitable alliance battle is active and rates this user as Enemy.
    /// </summary>
    private bool IsCvCEnemy(UserData user)
    {
        return AllianceBattleHelper.GetSuitable().IsActive() && AllianceBattleHelper.GetSuitable().GetUserState(user) == AllianceBattleHelper.UserState.Enemy;
    }

    /// <summary>
    /// Competition changes can change the bonus value, so the bonus text and hint state are
    /// rebuilt.
    /// </summary>
    private void CompetitionsChangedHandler()
    {
        UpdateCompetitionBonus();
    }
}
