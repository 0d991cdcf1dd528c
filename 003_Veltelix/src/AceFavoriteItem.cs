/*
 * A tile for one ace in the boosts and favorites lists, showing its icon, level, state, progress
 * bar and timer, with buttons to activate it, open its info dialog and toggle it as a favorite.
 * CreateControls loads the ace's dictionary entry and the current city's AceData, draws the view
 * and subscribes to four change events; Clean unsubscribes the same four. Every change event
 * reloads data through UpdateAceData, while FrameUpdate moves the progress bar and timer forward
 * each frame. The private state enum is exposed to the prefab as the AceState integer.
 */
using System;
using System.Collections.Generic;

public class AceFavoriteItem : DynamicControl
{
    /// <summary>
    /// Only Active selects the active-item prefab in the constructor; every other value uses the
    /// normal prefab.
    /// </summary>
    public enum AceFavoriteItemType
    {
        Undefined = 0,
        Normal, //  Обычный вид элемента в списке 
        Active, //  Когда ачивка активна в городе, показывает прогрессбар, уровень, активацию
        Short //  Элемент может переходить между Normal и Active видом
    }

    /// <summary>
    /// Stored in AceState as its integer value, so reordering the members changes the numbers the
    /// view receives.
    /// </summary>
    private enum AceStateType
    {
        CanActivate, //  Можно активировать
        Cooldown, //  Нельзя активировать - идёт перезарядка
        Active, //  Ачивка активна
        NotAvailable //  Ачивка обладает минимальным уровнем - нельзя активировать и нет информации о перезарядке
    }

    private AceData _aceData;
    /// <summary>
    /// A Short tile switches to Normal once its ace stops being active or owned, which changes how
    /// UpdateTimer treats an expiring ace.
    /// </summary>
    private AceFavoriteItemType _favoriteState;
    private readonly EZData.Property<int> _privateAceIdProperty = new EZData.Property<int>();
    private readonly EZData.Property<int> _privateLevelProperty = new EZData.Property<int>();
    private readonly EZData.Property<UnityEngine.Texture2D> _privateBackTextureProperty = new EZData.Property<UnityEngine.Texture2D>();
    private readonly EZData.Property<UnityEngine.Texture2D> _privateTextureProperty = new EZData.Property<UnityEngine.Texture2D>();
    private readonly EZData.Property<bool> _privateInFavoritesProperty = new EZData.Property<bool>();
    private readonly EZData.Property<int> _privateAceStateProperty = new EZData.Property<int>();
    private readonly EZData.Property<float> _privateProgressValueProperty = new EZData.Property<float>();
    private readonly EZData.Property<string> _privateActivationTimeProperty = new EZData.Property<string>();
    private readonly EZData.Property<bool> _privateShowLevelProperty = new EZData.Property<bool>();
    private DictionaryInfo.Ace _ace;

    public AceFavoriteItem(int aceId, AceFavoriteItemType state) : base(state == AceFavoriteItemType.Active? "Aces/Boosts/AceActiveFavoriteItem": "Aces/Boosts/AceFavoriteItem")
    {
        AceId = aceId;
        _favoriteState = state;
    }

    /// <summary>
    /// Raised by ToggleFavoriteItem with the new favorite flag, before the tile cleans itself up or
    /// updates InFavorites.
    /// </summary>
    public event ParameterHandler<bool> ToggleFavorites;


    public EZData.Property<int> AceIdProperty
    {
        get { return _privateAceIdProperty; }
    }
    public int AceId
    {
        get { return AceIdProperty.GetValue(); }
        set { AceIdProperty.SetValue(value); }
    }

    public EZData.Property<int> LevelProperty
    {
        get { return _privateLevelProperty; }
    }
    public int Level
    {
        get { return LevelProperty.GetValue(); }
        set { LevelProperty.SetValue(value); }
    }
    public EZData.Property<UnityEngine.Texture2D> BackTextureProperty
    {
        get { return _privateBackTextureProperty; }
    }
    public UnityEngine.Texture2D BackTexture
    {
        get { return BackTextureProperty.GetValue(); }
        set { BackTextureProperty.SetValue(value); }
    }
    public EZData.Property<UnityEngine.Texture2D> TextureProperty
    {
        get { return _privateTextureProperty; }
    }
    public UnityEngine.Texture2D Texture
    {
        get { return TextureProperty.GetValue(); }
        set { TextureProperty.SetValue(value); }
    }
    public EZData.Property<bool> InFavoritesProperty
    {
        get { return _privateInFavoritesProperty; }
    }
    public bool InFavorites
    {
        get { return InFavoritesProperty.GetValue(); }
        set { InFavoritesProperty.SetValue(value); }
    }

    public EZData.Property<int> AceStateProperty
    {
        get { return _privateAceStateProperty; }
    }
    public int AceState
    {
        get { return AceStateProperty.GetValue(); }
        set { AceStateProperty.SetValue(value); }
    }
    public EZData.Property<float> ProgressValueProperty
    {
        get { return _privateProgressValueProperty; }
    }
    public float ProgressValue
    {
        get { return ProgressValueProperty.GetValue(); }
        set { ProgressValueProperty.SetValue(value); }
    }

    public EZData.Property<string> ActivationTimeProperty
    {
        get { return _privateActivationTimeProperty; }
    }
    public string ActivationTime
    {
        get { return ActivationTimeProperty.GetValue(); }
        set { ActivationTimeProperty.SetValue(value); }
    }

    public EZData.Property<bool> ShowLevelProperty
    {
        get { return _privateShowLevelProperty; }
    }
    public bool ShowLevel
    {
        get { return ShowLevelProperty.GetValue(); }
        set { ShowLevelProperty.SetValue(value); }
    }

    /// <summary>
    /// If any ace is already active in the current city, a dialog receives both ace ids and
    /// Activate as its callback; otherwise the activation request is sent at once.
    /// </summary>
    public void ActivateClick()
    {
        SoundManager.Instance.PlaySoundByName("click_base");
        var aceData = DataHelper.GetActiveAce(CoreBase.Game.User.CurrentCityId);
        
        if (aceData != null)
        {
            PanelManager.ShowHasAlreadyActiveAceDialog(CoreBase.Game.User.CurrentCityId,AceId, aceData.Id, Activate);
        }
        else
        {
            Activate();
        }
    }

    /// <summary>
    /// Passes the dictionary entry and the city data, which may be null, under the keys that
    /// AceBoostInfoDialogContent reads.
    /// </summary>
    public void InfoClick()
    {
        SoundManager.Instance.PlaySoundByName("click_base");

        var panelData = new PanelData();
        panelData.Set("ace", _ace);
        panelData.Set("aceData", _aceData);

        PanelManager.Instance.OpenPanel(typeof(AceBoostInfoDialog),panelData);
    }

    /// <summary>
    /// Acts only when Toggle on the favorites set returns true. The new flag is the inverse of
    /// InFavorites; settings are saved and listeners notified. A tile leaving favorites calls
    /// Clean, which detaches its handlers, while a tile joining favorites just sets InFavorites.
    /// </summary>
    public void ToggleFavoriteItem()
    {
        if (CoreBase.Game.Settings.FavoritesAces.Toggle(AceId))
        {
            var newState = !InFavorites;
            CoreBase.Server.Game.SaveSettings();

            //  Отправляем данные на окно с вехними ачивками (Если оно есть)
            //  о том, что фаворитная ачивка была переключена
            if(ToggleFavorites != null)
            {
                ToggleFavorites(newState);
            }

            if (!newState)
            {
                Clean();
            }
            else
            {   
                InFavorites = newState;
            }
        }
    }

    /// <summary>
    /// Detaches the four handlers attached in CreateControls; without this the managers' events
    /// would keep referencing and calling this tile.
    /// </summary>
    public override void Clean()
    {
        base.Clean();
        CoreBase.Game.AcesManager.Changed -= ChangedHandler;
        CoreBase.Game.AcesManager.UpgradeQueueChanged -= UpgradeQueueChangedHandler;
        CoreBase.Game.BuildingManager.Changed -= BuildingsChangedHandler;
        CoreBase.Game.Settings.FavoritesAces.Changed -= FavoriteChangedHandler;
    }
    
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
    /// Passes true so the CanActivate duration text is not looked up again every frame.
    /// </summary>
    protected override void FrameUpdate()
    {
        UpdateTimer(true);
    }

    /// <summary>
    /// The dictionary entry is looked up once and kept, and an unknown id stops here. City data is
    /// read again on every call and becomes null when the city has no entry for this ace.
    /// </summary>
    private void UpdateAceData()
    {
        if (_ace == null)
        {
            CoreBase.Game.Dictionary.Aces.TryGetValue(AceId, out _ace);
        }
            
        if (_ace == null)
        {
            return;
        }

        CoreBase.Game.User.CurrentCity.Aces.TryGetValue(AceId, out _aceData);
        UpdateView();
    }

    /// <summary>
    /// Data is reloaded first so that the Short check below uses the latest activity state.
    /// </summary>
    private void ChangedHandler(UpdateTypes type, List<int> data)
    {
        UpdateAceData();
        // A Short tile falls back to Normal once its ace is no longer active or not owned.
        if (_favoriteState == AceFavoriteItemType.Short && (_aceData == null || !_aceData.IsActive))
        {
          _favoriteState = AceFavoriteItemType.Normal;
        }

    }

    private void UpgradeQueueChangedHandler(UpdateTypes type, string data)
    {
        UpdateAceData();
    }

    private void BuildingsChangedHandler(UpdateTypes type, int cityId, List<string> keys)
    {
        UpdateAceData();
    }

    private void UpdateInFavorites()
    {
        InFavorites = CoreBase.Game.Settings.FavoritesAces.Contains(_ace.Id);
    }

    /// <summary>
    /// Precedence is Active, then Cooldown, then CanActivate: an inactive ace with RemainingTime 30
    /// is Cooldown, and with 0 it is CanActivate. With no city data the ace is NotAvailable,
    /// ShowLevel is false and Level keeps its old value.
    /// </summary>
    private void UpdateView()
    {
        if (_ace == null)
        {
            return;
        }
        UpdateInFavorites();

        ShowLevel = _aceData != null;
        DataHelper.SetAceImages(_ace, TextureProperty, BackTextureProperty, SetImage);

        if ((_aceData != null))
        {
            if (_aceData.IsActive)
                AceState = (int) AceStateType.Active;
            else if (_aceData.RemainingTime > 0)
                AceState = (int) AceStateType.Cooldown;
            else
                AceState = (int) AceStateType.CanActivate;

            // Passes false so that the CanActivate branch fills in the level's activation
            // duration.
            UpdateTimer(false);
            Level = _aceData.Level;
        }
        else
        {
            AceState = (int) AceStateType.NotAvailable;
        }
    }

    /// <summary>
    /// Does nothing without city data. Active: progress is remaining over total, so 300 left of
    /// 1200 gives 0.25, falling toward 0. Cooldown: progress is 1 minus that ratio and fills toward
    /// 1. CanActivate: the text shows the level's ActiveDuration, set only when called from
    /// UpdateView.
    /// </summary>
    private void UpdateTimer(bool frameUpate = true)
    {
        if (_aceData == null)
        {
            return;
        }

        var mode = (AceStateType) AceState;
        switch (mode)
        {
            //  Ачивка активна в данный момент:
            case AceStateType.Active:
                ProgressValue = (float) (_aceData.RemainingTime/_aceData.TotalTime);
                ActivationTime = Helper.SecondsToString(_aceData.RemainingTime, " ");

                //  Если время активации подошло к концу, приравниваем AceData к null
                //  для того, чтобы убрать бонус. Так как это удаление, нужно очистить весь элемент,
                //  в метод clean внутри class dynamicControls.

                if (_aceData.RemainingTime <= 0)
                {
                    // A Short tile is not removed when its active time ends; it only switches to
                    // Normal and keeps its data.
                    if (_favoriteState != AceFavoriteItemType.Short)
                    {
                        _aceData = null;
                        Clean();
                    }
                    else
                    {
                        _favoriteState = AceFavoriteItemType.Normal;
                    }
                }
                break;

            //  Время, прошедшее после активации
            //  ачивки, всё ещё отсчитывается, подходя к перезарядке
            case AceStateType.Cooldown:
                ProgressValue = (float)(1-_aceData.RemainingTime / _aceData.TotalTime);
                ActivationTime = Helper.SecondsToString(_aceData.RemainingTime, " ");
                break;

            //  Перезарядка подошла к концу - ачивку можно активировать
            case AceStateType.CanActivate:
                if (!frameUpate)
                {
                    DictionaryInfo.AceLevel aceCharacteristics;
                    if (_ace.Levels.TryGetValue(_aceData.Level, out aceCharacteristics))
                    {
                        ActivationTime = Helper.SecondsToString(aceCharacteristics.ActiveDuration, " ");
                    }
                }
                break;
        }
    }

    /// <summary>
    /// Sends only the server request for this ace in the current city; no local state changes here.
    /// </summary>
    private void Activate()
    {
        CoreBase.Server.Aces.Activate(AceId, CoreBase.Game.User.CurrentCityId);
    }

    /// <summary>
    /// Keeps the favorite flag in step when the favorites set changes from anywhere else, including
    /// other tiles.
    /// </summary>
    protected virtual void FavoriteChangedHandler(UpdateTypes t, int i)
    {
        UpdateInFavorites();
    }
}
