/*
 * Shows one pantheon ace as a list row and exposes its level, images, lock and favorite flags, a
 * numeric state and a countdown text as bindable EZData properties. CreateControls looks the ace
 * up in the game dictionary, reads the city's record for it and its upgrade queue entry, and
 * derives the view from them. It then subscribes to ace, upgrade queue, building and favorites
 * change events, and each of these re-runs that lookup. Clean removes the same four handlers.
 * FrameUpdate refreshes the countdown and progress every frame from the cached records, and
 * activation first asks through a replace dialog when another ace is already active.
 */
using System;
using System.Collections.Generic;
using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Pantheon;
using UnityEngine;

/// <summary>
/// Single pantheon monster (Ace) element, should be shared between Hall and City
/// </summary>
public class AceListItem : DynamicControl
{
    /// <summary>
    /// Values are cast to int and stored in AceState, so their numbers are what the property
    /// carries. UpdateView picks CantTrain, CanTrain or FirstTrain when the city has no record of
    /// the ace, and Active, Cooldown or CanActivate when it does.
    /// </summary>
    private enum AceStateType
    {
        CantTrain = 0,
        CanTrain = 1,
        CanActivate = 2,
        Cooldown = 3,	// timer showing animation  X%
        Active = 4,		// timer showing
        FirstTrain = 5
    }

    /// <summary>
    /// This ace is stored in the city.
    /// </summary>
    private AceData _aceData;
    /// <summary>
    /// This ace is in the upgrading queue. it can be Null if no ace has been summmoned yet.
    /// </summary>
    private AceData _aceQueueData;

    /// <summary>
    /// This is the actuall ace we are showing in the screen
    /// </summary>
    private DictionaryInfo.Ace _ace;

    /// <summary>
    /// AceId is set here, before controls are created, because UpdateAceData uses it to find both
    /// the dictionary entry and the city and queue records.
    /// </summary>
    public AceListItem(int aceId) : base("Aces/List/AceListItem")
    {
        AceId = aceId;
    }

    #region Properties

    /// <summary>
    /// Each property below pairs a read-only EZData.Property field with a plain accessor that reads
    /// and writes through it, so assigning the accessor updates the bound value.
    /// </summary>
    private readonly EZData.Property<int> _privateAceIdProperty = new EZData.Property<int>();
    public EZData.Property<int> AceIdProperty
    {
        get
        {
            return _privateAceIdProperty;
        }
    }

    public int AceId
    {
        get
        {
            return AceIdProperty.GetValue();
        }
        set
        {
            AceIdProperty.SetValue(value);
        }
    }

    private readonly EZData.Property<bool> _privateLevelVisibleProperty = new EZData.Property<bool>();
    public EZData.Property<bool> LevelVisibleProperty
    {
        get
        {
            return _privateLevelVisibleProperty;
        }
    }

    public bool LevelVisible
    {
        get
        {
            return LevelVisibleProperty.GetValue();
        }
        set
        {
            LevelVisibleProperty.SetValue(value);
        }
    }

    private readonly EZData.Property<int> _privateLevelProperty = new EZData.Property<int>();
    public EZData.Property<int> LevelProperty
    {
        get
        {
            return _privateLevelProperty;
        }
    }

    public int Level
    {
        get
        {
            return LevelProperty.GetValue();
        }
        set
        {
            LevelProperty.SetValue(value);
        }
    }

    private readonly EZData.Property<Texture2D> _privateBackTextureProperty = new EZData.Property<Texture2D>();
    public EZData.Property<Texture2D> BackTextureProperty
    {
        get
        {
            return _privateBackTextureProperty;
        }
    }

    public Texture2D BackTexture
    {
        get
        {
            return BackTextureProperty.GetValue();
        }
        set
        {
            BackTextureProperty.SetValue(value);
        }
    }

    private readonly EZData.Property<Texture2D> _privateTextureProperty = new EZData.Property<Texture2D>();
    public EZData.Property<Texture2D> TextureProperty
    {
        get
        {
            return _privateTextureProperty;
        }
    }

    public Texture2D Texture
    {
        get
        {
            return TextureProperty.GetValue();
        }
        set
        {
            TextureProperty.SetValue(value);
        }
    }

    private readonly EZData.Property<bool> _privateIsLockedProperty = new EZData.Property<bool>();
    public EZData.Property<bool> IsLockedProperty
    {
        get
        {
            return _privateIsLockedProperty;
        }
    }

    public bool IsLocked
    {
        get
        {
            return IsLockedProperty.GetValue();
        }
        set
        {
            IsLockedProperty.SetValue(value);
        }
    }

    private readonly EZData.Property<bool> _privateIsUpgradingProperty = new EZData.Property<bool>();
    public EZData.Property<bool> IsUpgradingProperty
    {
        get
        {
            return _privateIsUpgradingProperty;
        }
    }

    public bool IsUpgrading
    {
        get
        {
            return IsUpgradingProperty.GetValue();
        }
        set
        {
            IsUpgradingProperty.SetValue(value);
        }
    }

    private readonly EZData.Property<bool> _privateInFavoritesProperty = new EZData.Property<bool>();
    public EZData.Property<bool> InFavoritesProperty
    {
        get
        {
            return _privateInFavoritesProperty;
        }
    }

    public bool InFavorites
    {
        get
        {
            return InFavoritesProperty.GetValue();
        }
        set
        {
            InFavoritesProperty.SetValue(value);
        }
    }

    private readonly EZData.Property<int> _privateAceStateProperty = new EZData.Property<int>();
    public EZData.Property<int> AceStateProperty
    {
        get
        {
            return _privateAceStateProperty;
        }
    }

    /// <summary>
    /// Holds an AceStateType as int; UpdateTimer and UpdateQueueTimer cast it back to decide which
    /// texts to refresh, so it must be set before they run.
    /// </summary>
    public int AceState
    {
        get
        {
            return AceStateProperty.GetValue();
        }
        set
        {
            AceStateProperty.SetValue(value);
        }
    }

    private readonly EZData.Property<string> _privateNotAvailableTextProperty = new EZData.Property<string>();
    public EZData.Property<string> NotAvailableTextProperty
    {
        get
        {
            return _privateNotAvailableTextProperty;
        }
    }

    public string NotAvailableText
    {
        get
        {
            return NotAvailableTextProperty.GetValue();
        }
        set
        {
            NotAvailableTextProperty.SetValue(value);
        }
    }

    private readonly EZData.Property<float> _privateProgressValueProperty = new EZData.Property<float>();
    public EZData.Property<float> ProgressValueProperty
    {
        get
        {
            return _privateProgressValueProperty;
        }
    }

    public float ProgressValue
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

    private readonly EZData.Property<string> _privateActivationTimeProperty = new EZData.Property<string>();
    public EZData.Property<string> ActivationTimeProperty
    {
        get
        {
            return _privateActivationTimeProperty;
        }
    }

    public string ActivationTime
    {
        get
        {
            return ActivationTimeProperty.GetValue();
        }
        set
        {
            ActivationTimeProperty.SetValue(value);
        }
    }

    private readonly EZData.Property<GameObject> _privateTutorialActivateButtonProperty = new EZData.Property<GameObject>();
    public EZData.Property<GameObject> TutorialActivateButtonProperty
    {
        get
        {
            return _privateTutorialActivateButtonProperty;
        }
    }

    public GameObject TutorialActivateButton
    {
        get
        {
            return TutorialActivateButtonProperty.GetValue();
        }
        set
        {
            TutorialActivateButtonProperty.SetValue(value);
        }
    }

    #endregion

    #region Events

    /// <summary>
    /// When another ace is active, Activate is handed to the dialog as a callback, so the request
    /// is only sent if the dialog invokes it; otherwise it is sent at once.
    /// </summary>
    public void ActivateClick()
    {
        SoundManager.Instance.PlaySoundByName("click_base", false);

        // If we are trying to activate an Ace and some other ace
        // is already active then open the "Replace Ace Dialog"
        var activeAce = DataHelper.GetActiveAce(Data.CityId);
        if (activeAce != null)
        {
            // open our custom dialog to replace Aces
            PanelManager.ShowHasAlreadyActiveAceDialog(Data.CityId, AceId, activeAce.Id, () => Activate());

            return;
        }

        // If there is no other Ace Actived, then just continue as normal
        Activate();
    }

    /// <summary>
    /// Opens the detail panel with the cached dictionary entry, which stays null if AceId was not
    /// found in the dictionary.
    /// </summary>
    public void Clicked()
    {
        PanelManager.OpenAcePanel(_ace, Data.CityId);
    }

    #endregion

    #region Base

    /// <summary>
    /// Removes exactly the four handlers CreateControls added; while they stay subscribed, the
    /// managers keep a reference to this item and keep calling into it.
    /// </summary>
    public override void Clean()
    {
        base.Clean();

        CoreBase.Game.AcesManager.Changed -= ChangedHandler;
        CoreBase.Game.AcesManager.UpgradeQueueChanged -= UpgradeQueueChangedHandler;
        CoreBase.Game.BuildingManager.Changed -= BuildingsChangedHandler;
        CoreBase.Game.Settings.FavoritesAces.Changed -= FavoriteChangedHandler;
    }

    /// <summary>
    /// The view is filled once before subscribing, so the first change event only refreshes an item
    /// that is already populated.
    /// </summary>
    protected override void CreateControls()
    {
        base.CreateControls();

        UpdateAceData();

        CoreBase.Game.AcesManager.Changed += ChangedHandler;
        CoreBase.Game.AcesManager.UpgradeQueueChanged += UpgradeQueueChangedHandler;
        CoreBase.Game.BuildingManager.Changed += BuildingsChangedHandler;
        CoreBase.Game.Settings.FavoritesAces.Changed += FavoriteChangedHandler;
    }

    /// <summary>
    /// Both timers run every frame, but each returns at once when its record is null, so only an
    /// owned ace or a queued ace writes anything.
    /// </summary>
    protected override void FrameUpdate()
    {
        UpdateTimer();
        UpdateQueueTimer();
    }
    #endregion

    /// <summary>
    /// Reads the records again on every call, because the change handlers depend on it picking up
    /// new city and queue data.
    /// </summary>
    private void UpdateAceData()
    {
        // The dictionary entry is looked up only once and then cached; if AceId is missing, _ace
        // stays null and the item never updates its records or view.
        if (_ace == null)
        {
            CoreBase.Game.Dictionary.Aces.TryGetValue(AceId, out _ace);
        }

        if (_ace == null)
        {
            return;
        }

        // A missing entry leaves _aceData null, and UpdateView treats that as an ace that has not
        // been obtained yet.
        Data.City.Aces.TryGetValue(AceId, out _aceData);
        _aceQueueData = DataHelper.GetQueueAceById(AceId);
        UpdateView();
    }

    private void ChangedHandler(UpdateTypes type, List<int> data)
    {
        // Skips the refresh while the panel is being cleaned up.
        if (IsPanelCleaning)
        {
            return;
        }

        UpdateAceData();
    }

    private void UpgradeQueueChangedHandler(UpdateTypes type, string data)
    {
        if (IsPanelCleaning)
        {
            return;
        }

        UpdateAceData();
    }

    private void BuildingsChangedHandler(UpdateTypes type, int cityId, List<string> keys)
    {
        if (IsPanelCleaning)
        {
            return;
        }

        UpdateAceData();
    }

    /// <summary>
    /// Favorites are keyed by the dictionary ace id.
    /// </summary>
    private void UpdateInFavorites()
    {
        InFavorites = CoreBase.Game.Settings.FavoritesAces.Contains(_ace.Id);
    }

    private void UpdateView()
    {
        if (_ace == null)
        {
            return;
        }

        // Any queue entry marks the ace as upgrading, whether or not the city already has a record
        // for it.
        IsUpgrading = _aceQueueData != null;

        // A record at level 0 still hides the level badge and shows 0.
        LevelVisible = _aceData != null && _aceData.Level > 0;
        Level = _aceData != null ? _aceData.Level : 0;

        DataHelper.SetAceImages(_ace, TextureProperty, BackTextureProperty, SetImage);

        UpdateInFavorites();

        // AceState property is an integer because many getters from EZData do not work with enums...
        if (_aceData == null)
        {
            // for acess that is locked
            DictionaryInfo.AceLevel lvl;
            // The level 1 entry holds the requirements for obtaining the ace; if it is missing,
            // requirements stays null and the ace counts as unlocked.
            _ace.Levels.TryGetValue(1, out lvl);

            // ace is not obtained -> lvl 0
            var requirements = lvl == null ? null : DataHelper.GetRequirementProblems(CoreBase.Game.User.CurrentCityId, lvl.Obtains);

            IsLocked = requirements != null && requirements.Count > 0;
            // Unmet requirements always give CantTrain, even if the ace is queued. With
            // requirements met, a queued ace is FirstTrain and one that is not queued is CanTrain.
            AceState = IsLocked ? (int)AceStateType.CantTrain : IsUpgrading  ? (int)AceStateType.FirstTrain : (int)AceStateType.CanTrain;

            NotAvailableText = IsLocked ? Language.Buildings_Store_Dialog.RequirementNotComplete : string.Format(Language.PantheonAes.YouNeedEnchanceAesToLevelN, 1);
            // Called here so a FirstTrain item shows its queue countdown at once instead of
            // waiting for the next frame.
            UpdateQueueTimer();
        }
        else
        {
            IsLocked = false;

            // IsActive is checked before RemainingTime, so an active ace with time left shows
            // Active. An inactive ace with RemainingTime above 0 is on Cooldown.
            if (_aceData.IsActive)
            {
                AceState = (int)AceStateType.Active;
            }
            else if (_aceData.RemainingTime > 0)
            {
                AceState = (int)AceStateType.Cooldown;
            }
            else
            {
                AceState = (int)AceStateType.CanActivate;
            }

            // Passing false lets the CanActivate branch fill in the activation duration, which the
            // per-frame calls skip.
            UpdateTimer(false);
        }
    }

    private void UpdateTimer(bool frameUpate = true)
    {
        if (_aceData == null)
        {
            return;
        }

        // Active fills ProgressValue with the remaining share of TotalTime and Cooldown with its
        // complement, so the two bars run in opposite directions; both show RemainingTime as text.
        switch ((AceStateType)AceState)
        {
            case AceStateType.Active:
                ProgressValue = (float)(_aceData.RemainingTime / _aceData.TotalTime);
                ActivationTime = Helper.SecondsToString(_aceData.RemainingTime);
                break;
            case AceStateType.Cooldown:
                ProgressValue = (float)(1.0 - (_aceData.RemainingTime / _aceData.TotalTime));
                ActivationTime = Helper.SecondsToString(_aceData.RemainingTime);
                break;
            // For CanActivate the text is the active duration of the current level. It does not
            // change over time, so it is only set from UpdateView, and it is skipped if that level
            // has no dictionary entry.
            case AceStateType.CanActivate:
                // no need to update this continuously
                if (frameUpate)
                {
                    break;
                }

                DictionaryInfo.AceLevel level;
                if (!_ace.Levels.TryGetValue(_aceData.Level, out level))
                {
                    break;
                }

                ActivationTime = Helper.SecondsToString(level.ActiveDuration);
                break;
        }
    }

    private void UpdateQueueTimer()
    {
        if (_aceQueueData == null)
        {
            return;
        }

        // Only FirstTrain shows the queue countdown; in every other state ActivationTime is left
        // to UpdateTimer.
        switch ((AceStateType)AceState)
        {
            case AceStateType.FirstTrain:
                ActivationTime = Helper.SecondsToString(_aceQueueData.RemainingTime);
                break;
        }
    }

    private void Activate()
    {
        // Sends the request only; the item's state is not changed here.
        CoreBase.Server.Aces.Activate(AceId, Data.CityId);
    }

    #region DataHandlers

    /// <summary>
    /// Refreshes only the favorite flag and leaves the rest of the view as it is.
    /// </summary>
    protected virtual void FavoriteChangedHandler(UpdateTypes t, int i)
    {
        UpdateInFavorites();
    }

    #endregion
}
