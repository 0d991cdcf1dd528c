/*
 * Drives the city screen's standing overlay. It exposes bindable properties for button visibility,
 * positions, texts and images, and keeps them in step with game, view, panel, building-mode,
 * tutorial, news and daily-bonus events. It also runs the daily-bonus chest in a separate 3D scene
 * that has its own cameras. Init wires every subscription, locates the scene objects and starts a
 * one-second loop that refreshes the chest timer. Most events funnel into UpdateIsCityView, which
 * recomputes the visibility flags in a fixed order and then repositions the button groups that
 * depend on them. Chest state lives in a few flags shared by the click handlers, the open-timer
 * coroutine and the periodic refresh, while ChangeScreenState separately runs the cloud transition
 * and its sounds.
 */
using System.Collections;
using UnityEngine;
using Data;
using EZData;

public class CommonPanel : Control
{
	/// <summary>
	/// Root of the chest scene, found by name in Init; the offer objects, the chest Animator and
	/// the cameras are all looked up under it.
	/// </summary>
	private GameObject _fishkaScene;
	/// <summary>
	/// Cache of every camera under the chest scene, inactive ones included. It is filled on the
	/// first toggle and filled again whenever it is empty.
	/// </summary>
	private Camera[] _fishkaCameras;

    /// <summary>
    /// Raised on every daily-bonus refresh that has data. That is about once a second from the
    /// update loop, plus once after each CloseChest and each view recompute.
    /// </summary>
    public event EmptyHandler ChestUpdate;

    #region BindingProperties

	#region FishkaVisible
    /// <summary>
    /// Each binding below pairs a Property&lt;T&gt; that UI bindings observe with a plain accessor
    /// that reads or writes through it, so setting the plain value is what reaches the bound
    /// widgets.
    /// </summary>
    private readonly Property<bool> _privateFishkaVisibleProperty = new Property<bool>();

    public Property<bool> FishkaVisibleProperty
    {
        get { return _privateFishkaVisibleProperty; }
    }

    public bool FishkaVisible
    {
        get { return FishkaVisibleProperty.GetValue(); }
        set { FishkaVisibleProperty.SetValue(value); }
    }
	#endregion

	#region ChestClickEffectEnable
	private readonly Property<bool> _privateChestClickEffectEnableProperty = new Property<bool>();

    public Property<bool> ChestClickEffectEnableProperty
    {
        get { return _privateChestClickEffectEnableProperty; }
    }

    public bool ChestClickEffectEnable
    {
        get { return ChestClickEffectEnableProperty.GetValue(); }
        set { ChestClickEffectEnableProperty.SetValue(value); }
    }
	#endregion

	#region ChestClickEffectColor
	private readonly Property<Color> _privateChestClickEffectColorProperty = new Property<Color>();

    public Property<Color> ChestClickEffectColorProperty
    {
        get { return _privateChestClickEffectColorProperty; }
    }

    public Color ChestClickEffectColor
    {
        get { return ChestClickEffectColorProperty.GetValue(); }
        set { ChestClickEffectColorProperty.SetValue(value); }
    }
	#endregion

	#region IsFullscreen
	private readonly Property<bool> _privateIsFullscreenProperty = new Property<bool>();

    public Property<bool> IsFullscreenProperty
    {
        get { return _privateIsFullscreenProperty; }
    }

    public bool IsFullscreen
    {
        get { return IsFullscreenProperty.GetValue(); }
        set { IsFullscreenProperty.SetValue(value); }
    }
	#endregion

	#region ScreenButtonVisible
	private readonly Property<bool> _privateScreenButtonVisibleProperty = new Property<bool>();

    public Property<bool> ScreenButtonVisibleProperty
    {
        get { return _privateScreenButtonVisibleProperty; }
    }

    public bool ScreenButtonVisible
    {
        get { return ScreenButtonVisibleProperty.GetValue(); }
        set { ScreenButtonVisibleProperty.SetValue(value); }
    }
	#endregion

	#region QuestButtonVisible
	private readonly Property<bool> _privateQuestButtonVisibleProperty = new Property<bool>();

    public Property<bool> QuestButtonVisibleProperty
    {
        get { return _privateQuestButtonVisibleProperty; }
    }

    public bool QuestButtonVisible
    {
        get { return QuestButtonVisibleProperty.GetValue(); }
        set { QuestButtonVisibleProperty.SetValue(value); }
    }
	#endregion

	#region EventsButtonVisible
	private readonly Property<bool> _privateEventsButtonVisibleProperty = new Property<bool>();

    public Property<bool> EventsButtonVisibleProperty
    {
        get { return _privateEventsButtonVisibleProperty; }
    }

    public bool EventsButtonVisible
    {
        get { return EventsButtonVisibleProperty.GetValue(); }
        set { EventsButtonVisibleProperty.SetValue(value); }
    }
	#endregion

	#region DailyBonusTime
	private readonly Property<string> _privateDailyBonusTimeProperty = new Property<string>();

    public Property<string> DailyBonusTimeProperty
    {
        get { return _privateDailyBonusTimeProperty; }
    }

    public string DailyBonusTime
    {
        get { return DailyBonusTimeProperty.GetValue(); }
        set { DailyBonusTimeProperty.SetValue(value); }
    }
	#endregion

	#region TimeVisibility
	private readonly Property<bool> _privateTimeVisibilityProperty = new Property<bool>();

    public Property<bool> TimeVisibilityProperty
    {
        get { return _privateTimeVisibilityProperty; }
    }

    public bool TimeVisibility
    {
        get { return TimeVisibilityProperty.GetValue(); }
        set { TimeVisibilityProperty.SetValue(value); }
    }
	#endregion

	#region ChangeScreenState
	/// <summary>
	/// Unlike its neighbours this is a plain int whose setter has side effects. 1 plays the closing
	/// sound, 2 plays the opening sound, any positive value shows the transition container, and 0
	/// hides it after the animation has been told the new state.
	/// </summary>
	public int ChangeScreenState
	{
		get { return _changeScreenState; }
		set 
		{
			_changeScreenState = value;

			if (_changeScreenState == 1)
            {
                SoundManager.Instance.PlaySoundByName("clouds_close");
            }
			else if (_changeScreenState == 2)
            {
                SoundManager.Instance.PlaySoundByName("clouds_open");
            }

			if (_changeScreenState > 0)
			{
				ChangeScreenContainerGameObject.SetActive(true);
			}
			
			// The animation binding is searched for only while the container is active. The lookup
			// made in Init with state 0 therefore finds nothing, and the cache is filled on the
			// first positive state.
			if( tweenAnimation == null && ChangeScreenContainerGameObject.activeSelf )
			{
				tweenAnimation = ChangeScreenContainerGameObject.GetComponentInChildren<TweenChangeScreenAnimationBinding>();
			}
			
			// OnChangeState fires only once an animation binding has been found. Without one, the
			// state is stored and the container toggled, but no listener is told.
			if( tweenAnimation != null )
			{
				tweenAnimation.SetState(_changeScreenState);
				
				if(OnChangeState != null)
				{
					OnChangeState();
				}
			}
			
			// Deactivation comes after SetState, so the binding still receives state 0 while its
			// object is active.
			if(_changeScreenState == 0)
			{
				ChangeScreenContainerGameObject.SetActive(false);
			}

		}
	}

	/// <summary>
	/// Listener invoked after each state handed to the transition animation. It is a single
	/// delegate field, so assigning it replaces any earlier listener.
	/// </summary>
	public EmptyHandler OnChangeState;
	private TweenChangeScreenAnimationBinding tweenAnimation;

	private int _changeScreenState;

	public Property<bool> ChangeScreenVisibleProperty
    {
        get { return _privateChangeScreenVisibleProperty; }
    }

    public bool ChangeScreenVisible
    {
        get { return ChangeScreenVisibleProperty.GetValue(); }
        set { ChangeScreenVisibleProperty.SetValue(value); }
    }
	#endregion

	#region ChangeScreenContainerGameObject
	private readonly Property<bool> _privateChangeScreenVisibleProperty = new Property<bool>();

    /// <summary>
    /// Lazily resolves and caches the first child of the object tagged ChangeScreenContainer. That
    /// tagged object must exist and have at least one child the first time this is read, and Init
    /// already reads it through ChangeScreenState = 0.
    /// </summary>
    public GameObject ChangeScreenContainerGameObject {
		get { 
			if (_changeScreenContainerGameObject == null) {
				_changeScreenContainerGameObject = GameObject.FindWithTag("ChangeScreenContainer").transform.GetChild(0).gameObject;
            }
			return _changeScreenContainerGameObject;
		}
	}
	private GameObject _changeScreenContainerGameObject;

	#endregion

	#region ShareReportButtonGameObject
	private readonly Property<GameObject> _privateShareReportButtonGameObjectProperty = new Property<GameObject>();

	public Property<GameObject> ShareReportButtonGameObjectProperty
	{
		get { return _privateShareReportButtonGameObjectProperty; }

	}

	public GameObject ShareReportButtonGameObject
	{
		get { return ShareReportButtonGameObjectProperty.GetValue(); }
		set { ShareReportButtonGameObjectProperty.SetValue (value); }
	}
	#endregion

	#region IntroTextVisible
	private readonly Property<bool> _privateIntroTextVisibleProperty = new Property<bool>();

	public Property<bool> IntroTextVisibleProperty
	{
		get { return _privateIntroTextVisibleProperty; }
	}

	public bool IntroTextVisible
	{
		get { return IntroTextVisibleProperty.GetValue(); }
		set { IntroTextVisibleProperty.SetValue(value); }
	}
	#endregion

	#region IntroStartText1
	private readonly Property<string> _privateIntroStartText1Property = new Property<string>();

	public Property<string> IntroStartText1Property
	{
		get { return _privateIntroStartText1Property; }
	}

	public string IntroStartText1
	{
		get { return IntroStartText1Property.GetValue(); }
		set { IntroStartText1Property.SetValue(value); }
	}
	#endregion

	#region IntroStartText2
	private readonly Property<string> _privateIntroStartText2Property = new Property<string>();

	public Property<string> IntroStartText2Property
	{
		get { return _privateIntroStartText2Property; }
	}

	public string IntroStartText2
	{
		get { return IntroStartText2Property.GetValue(); }
		set { IntroStartText2Property.SetValue(value); }
	}
	#endregion

	#region IntroStartText3
	private readonly Property<string> _privateIntroStartText3Property = new Property<string>();

	public Property<string> IntroStartText3Property
	{
		get { return _privateIntroStartText3Property; }
	}

	public string IntroStartText3
	{
		get { return IntroStartText3Property.GetValue(); }
		set { IntroStartText3Property.SetValue(value); }
	}
	#endregion

	#region IntroEndText
	private readonly Property<string> _privateIntroEndTextProperty = new Property<string>();

	public Property<string> IntroEndTextProperty
	{
		get { return _privateIntroEndTextProperty; }
	}

	public string IntroEndText
	{
		get { return IntroEndTextProperty.GetValue(); }
		set { IntroEndTextProperty.SetValue(value); }
	}
	#endregion

	#region LoginBonusVisible
	private readonly Property<bool> _privateLoginBonusVisibleProperty = new Property<bool>();

	public Property<bool> LoginBonusVisibleProperty
	{
		get { return _privateLoginBonusVisibleProperty; }
	}

	public bool LoginBonusVisible
	{
		get { return LoginBonusVisibleProperty.GetValue(); }
		set { LoginBonusVisibleProperty.SetValue(value); }
	}
	#endregion

	#region NewsButtonVisible

	private readonly Property<bool> _privateNewsButtonVisibleProperty = new Property<bool>();

	public Property<bool> NewsButtonVisibleProperty
	{
		get { return _privateNewsButtonVisibleProperty; }
	}

	public bool NewsButtonVisible
	{
		get { return NewsButtonVisibleProperty.GetValue(); }
		set { NewsButtonVisibleProperty.SetValue(value); }
	}
	#endregion

	#region NewsCount
	private readonly Property<int> _privateNewsCountProperty = new Property<int>();

	public Property<int> NewsCountProperty
	{
		get { return _privateNewsCountProperty; }
	}

	public int NewsCount
	{
		get { return NewsCountProperty.GetValue(); }
		set { NewsCountProperty.SetValue(value); }
	}
	#endregion

	#region Slot4
	private readonly Property<GameObject> _privateSlot4Property = new Property<GameObject>();

	public Property<GameObject> Slot4Property
	{
		get { return _privateSlot4Property; }
	}

	public GameObject Slot4
	{
		get { return Slot4Property.GetValue(); }
		set { Slot4Property.SetValue(value); }
	}
	#endregion

	#region Slot5
	private readonly Property<GameObject> _privateSlot5Property = new Property<GameObject>();

	public Property<GameObject> Slot5Property
	{
		get { return _privateSlot5Property; }
	}

	public GameObject Slot5
	{
		get { return Slot5Property.GetValue(); }
		set { Slot5Property.SetValue(value); }
	}
	#endregion
	#region Slot6
	private readonly Property<GameObject> _privateSlot6Property = new Property<GameObject>();

	public Property<GameObject> Slot6Property
	{
		get { return _privateSlot6Property; }
	}

	public GameObject Slot6
	{
		get { return Slot6Property.GetValue(); }
		set { Slot6Property.SetValue(value); }
	}
	#endregion
	#region PreferedButtonGameObject

	private readonly Property<GameObject> _privatePreferedButtonGameObjectProperty = new Property<GameObject>();

	public Property<GameObject> PreferedButtonGameObjectProperty
	{
		get { return _privatePreferedButtonGameObjectProperty; }

	}

	public GameObject PreferedButtonGameObject
	{
		get { return PreferedButtonGameObjectProperty.GetValue(); }
		set { PreferedButtonGameObjectProperty.SetValue (value); }
	}
	#endregion


	#region BoostsButtonGameObject

	private readonly Property<GameObject> _privateBoostsButtonGameObjectProperty = new Property<GameObject>();

	public Property<GameObject> BoostsButtonGameObjectProperty
	{
		get { return _privateBoostsButtonGameObjectProperty; }

	}

	public GameObject BoostsButtonGameObject
	{
		get { return BoostsButtonGameObjectProperty.GetValue(); }
		set { BoostsButtonGameObjectProperty.SetValue (value); }
	}
	#endregion

	#region EventsButtonGameObject

	public Property<GameObject> EventsButtonGameObjectProperty
	{
		get { return _privateEventsButtonGameObjectProperty; }
	}

	public GameObject EventsButtonGameObject
	{
		get { return EventsButtonGameObjectProperty.GetValue(); }
		set { EventsButtonGameObjectProperty.SetValue (value); }
	}
	#endregion

	#region EngineeringWorksButtonGameObject
	private readonly Property<GameObject> _privateEventsButtonGameObjectProperty = new Property<GameObject>();

	public Property<GameObject> EngineeringWorksButtonGameObjectProperty
	{
		get { return _privateEngineeringWorksButtonGameObjectProperty; }

	}

	public GameObject EngineeringWorksButtonGameObject
	{
		get { return EngineeringWorksButtonGameObjectProperty.GetValue(); }
		set { EngineeringWorksButtonGameObjectProperty.SetValue (value); }
	}
	#endregion

	#region KingdomsBattleButtonGameObject

	private readonly Property<GameObject> _privateEngineeringWorksButtonGameObjectProperty = new Property<GameObject>();

	public Property<GameObject> KingdomsBattleButtonGameObjectProperty
	{
		get { return _privateKingdomsBattleButtonGameObjectProperty; }

	}

	public GameObject KingdomsBattleButtonGameObject
	{
		get { return KingdomsBattleButtonGameObjectProperty.GetValue(); }
		set { KingdomsBattleButtonGameObjectProperty.SetValue (value); }
	}
	#endregion

	#region RightButtonsPosition

	private readonly Property<GameObject> _privateKingdomsBattleButtonGameObjectProperty = new Property<GameObject>();
	private readonly Property<Vector3> _privateRightButtonsPositionProperty = new Property<Vector3>();

	public Property<Vector3> RightButtonsPositionProperty
	{
		get { return _privateRightButtonsPositionProperty; }
	}

	public Vector3 RightButtonsPosition
	{
		get { return RightButtonsPositionProperty.GetValue(); }
		set { RightButtonsPositionProperty.SetValue(value); }
	}
	#endregion

	#region EngineeringButtonPosition
	private readonly Property<Vector3> _privateEngineeringButtonPositionProperty = new Property<Vector3>();

	public Property<Vector3> EngineeringButtonPositionProperty
	{
		get { return _privateEngineeringButtonPositionProperty; }
	}

	public Vector3 EngineeringButtonPosition
	{
		get { return EngineeringButtonPositionProperty.GetValue(); }
		set { EngineeringButtonPositionProperty.SetValue(value); }
	}
	#endregion

	#region NewsButtonPosition
	private readonly Property<Vector3> _privateNewsButtonPositionProperty = new Property<Vector3>();

	public Property<Vector3> NewsButtonPositionProperty
	{
		get { return _privateNewsButtonPositionProperty; }
	}

	public Vector3 NewsButtonPosition
	{
		get { return NewsButtonPositionProperty.GetValue(); }
		set { NewsButtonPositionProperty.SetValue(value); }
	}
	#endregion

	#region RightTopLineButtonsPosition
	private readonly Property<Vector3> _privateRightTopLineButtonsPositionProperty = new Property<Vector3>();

	public Property<Vector3> RightTopLineButtonsPositionProperty
	{
		get { return _privateRightTopLineButtonsPositionProperty; }
	}

	public Vector3 RightTopLineButtonsPosition
	{
		get { return RightTopLineButtonsPositionProperty.GetValue(); }
		set { RightTopLineButtonsPositionProperty.SetValue(value); }
	}
	#endregion

	#region RightBottomLineButtonsPosition
	private readonly Property<Vector3> _privateRightBottomLineButtonsPositionProperty = new Property<Vector3>();

	public Property<Vector3> RightBottomLineButtonsPositionProperty
	{
		get { return _privateRightBottomLineButtonsPositionProperty; }
	}

	public Vector3 RightBottomLineButtonsPosition
	{
		get { return RightBottomLineButtonsPositionProperty.GetValue(); }
		set { RightBottomLineButtonsPositionProperty.SetValue(value); }
	}
	#endregion

	#region EventsButtonPosition
	private readonly Property<Vector3> _privateEventsButtonPositionProperty = new Property<Vector3>();

	public Property<Vector3> EventsButtonPositionProperty
	{
		get { return _privateEventsButtonPositionProperty; }
	}

	public Vector3 EventsButtonPosition
	{
		get { return EventsButtonPositionProperty.GetValue(); }
		set { EventsButtonPositionProperty.SetValue(value); }
	}
	#endregion

	#region AllianceCityButtonImageProperty
	private readonly Property<Texture2D> _privateAllianceCityButtonImageProperty = new Property<Texture2D>();

	public Property<Texture2D> AllianceCityButtonImageProperty
	{
		get { return _privateAllianceCityButtonImageProperty; }
	}

	public Texture2D AllianceCityButtonImage
	{
		get { return AllianceCityButtonImageProperty.GetValue(); }
		set { AllianceCityButtonImageProperty.SetValue(value); }
	}
	#endregion

	#region AllianceBattleButtonImageProperty
	private readonly Property<Texture2D> _privateAllianceBattleButtonImageProperty = new Property<Texture2D>();

	public Property<Texture2D> AllianceBattleButtonImageProperty
	{
		get { return _privateAllianceBattleButtonImageProperty; }
	}

	public Texture2D AllianceBattleButtonImage
	{
		get { return AllianceBattleButtonImageProperty.GetValue(); }
		set { AllianceBattleButtonImageProperty.SetValue(value); }
	}
	#endregion

	#region PackageOffer
	/// <summary>
	/// The offer objects are plain public fields filled from the chest scene in Init rather than
	/// bound properties, so assigning them notifies no binding.
	/// </summary>
	public GameObject PackageOffer;
	#endregion

	#region SpecialOffer
	public GameObject SpecialOffer;
	#endregion

	#region TriggerOffer
	public GameObject TriggerOffer;
	#endregion

	#region EventTriggerOffer
	public GameObject EventTriggerOffer;
	#endregion

	#endregion

	#region Chest support

	/// <summary>
	/// Last data pushed by the daily-bonus manager. It is null until the first update, which makes
	/// UpdateDailyBonusData return early; ChestClick reads it directly and so assumes an update has
	/// already arrived.
	/// </summary>
	private DailyBonusData _dailyBonusData;
    private Animator _chestAnimator;

    /// <summary>
    /// Last state requested from PlayChestAnimation, which is not necessarily what the Animator
    /// shows. Game and view changes reset it to Undefined so that the next ready refresh plays its
    /// animation again.
    /// </summary>
    private ChestAnimationState _curentState;
    /// <summary>
    /// Remaining passes of ChestPanelOpenTimer. ChestClick sets it to 1, so the coroutine runs its
    /// body once.
    /// </summary>
    private int _chestTimerCount;
    /// <summary>
    /// Set by a chest click and cleared by CloseChest or by a timer attempt that could not open the
    /// panel. While set it blocks repeated clicks, and when the timer is done it selects Open over
    /// Ring.
    /// </summary>
    private bool _chestOpened;
    /// <summary>
    /// Whether the chest rests in idle rather than close after closing. It is set when the panel
    /// opens before the timer ends and recomputed as RemainingTime &gt; 0.2 during refreshes.
    /// </summary>
    private bool _isChestTimerActive;
    /// <summary>
    /// Set when a login bonus is added and cleared once it is collected. It is only one of four
    /// conditions for LoginBonusVisible.
    /// </summary>
    private bool _loginButtonEnabled;

    private DynamicImageLoader _imageLoader;
    #endregion

    /// <summary>
    /// Undefined matches no case in PlayChestAnimation, so storing it plays nothing and only clears
    /// the remembered state.
    /// </summary>
    private enum ChestAnimationState
    {
        Undefined,
        Open,
        Close,
        Ring,
        Idle
    }

    #region Handlers

    public void LoginBonusClick()
    {
        PanelManager.OpenDailyLoginBonusPanel();
    }

    public void NewsButtonClick()
    {
        PanelManager.OpenNews();
    }

    /// <summary>
    /// Returns the chest to idle if a timer was running, or to close otherwise. It shows the chest
    /// scene again and refreshes the timer text at once instead of waiting for the next tick.
    /// </summary>
    public void CloseChest()
    {
        PlayChestAnimation(_isChestTimerActive? ChestAnimationState.Idle: ChestAnimationState.Close);
        FishkaVisible = true;
        _chestOpened = false;
        UpdateDailyBonusData();
    }

    public void ChestClick()
    {
		// The sound plays on every click, including clicks that the checks below then ignore.
		SoundManager.Instance.PlaySoundByName("chest_open", false);
		
		// Timer still running and chest shut: the bonus panel opens straight away. For example,
		// with 30 seconds left the panel opens here, and the chest will rest in idle after it
		// closes.
		if (_dailyBonusData.RemainingTime > 0.2f && !_chestOpened)
        {
            PanelManager.OpenDailyBonusPanel();
            FishkaVisible = false;
            _chestOpened = true;
            _isChestTimerActive = true;
            return;
        }

        // Either the timer is still counting and the chest is already open, or the reward is ready
        // but an earlier click is still being handled; in both cases nothing more happens.
        if (_dailyBonusData.RemainingTime > 0.2f || _chestOpened)
        {
            return;
        }

        // Ready case, reached only when RemainingTime <= 0.2 and no chest is open. It hands off to
        // a short timer so the panel opens only if the screen is free at that moment.
        _chestTimerCount = 1;
        _chestOpened = true;
        // Runs on the PanelManager instance, so it keeps running only while that object does.
        PanelManager.Instance.StartCoroutine(ChestPanelOpenTimer());
    }

    /// <summary>
    /// Order matters below. The chest scene is found before anything reads it, the animator before
    /// the first PlayChestAnimation, and the update loop starts only after the animator exists,
    /// because each tick may query it.
    /// </summary>
    public override void Init()
    {
        base.Init();

        Ngui.gui.LoadScreenPanel.VisibleChanged += LoadscreenVisibleChangedHandler;
        ViewSwitcher.Instance.Changed += ViewChangedHandler;
		CoreBase.Game.GameStarted += GameChangedHandler;
		CoreBase.Game.GameStopped += GameChangedHandler;
		PanelManager.Instance.PanelOpened += PanelChangedhandler;
        PanelManager.Instance.PanelClosed += PanelChangedhandler;
        CoreBase.Game.BuildingManager.BuildingModeChanged += BuildingModeChangedHandler;
        PanelManager.Instance.OutdoorFullscreenChanged += InstanceOnOutdoorFullscreenChangedHandler;
        CoreBase.Game.DailyBonusManager.DailyBonusUpdated += DailyBonusUpdatedHandler;
        CoreBase.Game.DailyBonusManager.DailyLoginBonusAdded += DailyBonusManagerOnDailyLoginBonusAdded;
        CoreBase.Game.DailyBonusManager.DailyLoginBonusGetted += DailyBonusManagerOnDailyLoginBonusGetted;
        CoreBase.Game.NewsManager.NewsAdd += NewsAddHandler;
        CoreBase.Game.NewsManager.ReadedNewsUpdate += NewsAddHandler;
        CoreBase.Game.NewsManager.ReadAll += NewsAddHandler;
        TutorialManager.TutorialStarted += TutorialStartedHandler;
        TutorialManager.TutorialFinished += TutorialFinishedHandler;

        _imageLoader = new DynamicImageLoader(() => "CommonPanel");

		CoreBase.Game.AllianceCityManager.AllianceCityChanged += AllianceCityChangedHandler;
        CoreBase.Game.AllianceCityBuildingManager.BuildingModeChanged += AllianceCityBuildingModeChangedHandler;   

        // GameObject.Find returns null if no active object has this name, and the offer lookups
        // just below would then fail. The scene must therefore be present and active when Init
        // runs.
        _fishkaScene = GameObject.Find("FishkaScene");
        ToggleFishkaCameras(true);

        EventTriggerOffer = _fishkaScene.transform.Find("OfferScene/TriggerOffer").gameObject;
        TriggerOffer = _fishkaScene.transform.Find("OfferScene/TriggerOffer").gameObject;
        SpecialOffer = _fishkaScene.transform.Find("OfferScene/SpecialOffer").gameObject;
        PackageOffer = _fishkaScene.transform.Find("OfferScene/PackageOffer").gameObject;

        // The login button starts hidden until the daily-bonus manager reports an added login
        // bonus.
        _loginButtonEnabled = false;
        UpdateLoginButtonVisibleState();
        UpdateNewsButtonVisibleState();
         
        _chestAnimator = _fishkaScene.GetComponentInChildren<Animator>();
        // Plays close unless the animator is already in that state, and records Close as the
        // current state either way.
        PlayChestAnimation(ChestAnimationState.Close);

        PanelManager.Instance.StartCoroutine(UpdateCoroutine());

        // Puts the transition into its rest state, which resolves the container object and hides
        // it.
        ChangeScreenState = 0;

		// Black is the resting click tint, which ChestClickEnd restores.
		ChestClickEffectColor = Color.black;

		// Final recompute, so every visibility flag and position reflects the state at start-up.
		UpdateIsCityView();
	}

    /// <summary>
    /// When the tutorial ends, the news button returns under the same rule as in NewsAddHandler: an
    /// unread count above zero and the City view.
    /// </summary>
    private void TutorialFinishedHandler()
    {
        NewsButtonVisible = NewsCount > 0 && ViewSwitcher.Instance.CurrentViewType == GUILocationType.City;
    }

    private void TutorialStartedHandler()
    {
        NewsButtonVisible = false;
    }

    /// <summary>
    /// The right column sits at y 0 while the bank button is visible and at y 130 otherwise. The
    /// events button offset is then refreshed as well.
    /// </summary>
    public void UpdateRightTopButtons()
    {

        var point = RightButtonsPosition;
		point.y = Ngui.gui.BankPanelHelper.ButtonVisible ? 0: 130;
        RightButtonsPosition = point;

        UpdateEventsButtonPosition();
    }

    /// <summary>
    /// The events button is at y -260 when the screen buttons are shown and at -130 when they are
    /// hidden, a step of 130.
    /// </summary>
    public void UpdateEventsButtonPosition()
    {
        var point = EventsButtonPosition;
        point.y = ScreenButtonVisible ? -260 : -130;
        EventsButtonPosition = point;
    }

    /// <summary>
    /// The top line's x steps by 121 for each hidden button: -62 when the alliance help button is
    /// shown, 59 when only the foreign march button is shown, and 180 when neither is; y is fixed
    /// at 200.
    /// </summary>
    public void UpdateRightBottomButtons()
    {
        var mainpoint = RightTopLineButtonsPosition;

		mainpoint.x = Ngui.gui.AllianceHelpButton.Visible? -62: Ngui.gui.ForeignMarchButton.Visible ? 59 : 180;
		mainpoint.y = 200;

        RightTopLineButtonsPosition = mainpoint;

        // The bottom line's x is fixed at -62; its y is -115 in outdoor fullscreen and 60
        // otherwise.
        mainpoint = RightBottomLineButtonsPosition;
        mainpoint.x = -62;
        mainpoint.y = IsFullscreen ? -115 : 60;
        RightBottomLineButtonsPosition = mainpoint;
    }

    /// <summary>
    /// The news button's y is -390 when the login bonus button is visible and -269 without it, a
    /// step of 121. When the screen buttons are hidden it goes to -130 regardless of the login
    /// bonus.
    /// </summary>
    public void UpdateLeftButtons()
    {
        var point = NewsButtonPosition;
        point.y = LoginBonusVisible ? -390 : -269; 
        if (!ScreenButtonVisible)
        {
            point.y = -130;
        }

        NewsButtonPosition = point;
    }

    /// <summary>
    /// Shared by the add, read-update and read-all news events. It recounts unread items and shows
    /// the button only for a positive count in the City view.
    /// </summary>
    private void NewsAddHandler()
    {
        NewsCount = CoreBase.Game.NewsStatusData.NotReadedCount;
        NewsButtonVisible = NewsCount > 0 && ViewSwitcher.Instance.CurrentViewType == GUILocationType.City;
    }

    /// <summary>
    /// The id is ignored; any added login bonus enables the button.
    /// </summary>
    private void DailyBonusManagerOnDailyLoginBonusAdded(int id)
    {
        _loginButtonEnabled = true;
        UpdateLoginButtonVisibleState();
    }

    /// <summary>
    /// Collecting any login bonus disables the button again, whatever the value passed in.
    /// </summary>
    private void DailyBonusManagerOnDailyLoginBonusGetted(int v)
    {
        _loginButtonEnabled = false;
        UpdateLoginButtonVisibleState();
    }

    /// <summary>
    /// Endless one-second tick, started once from Init. It stops only when the hosting PanelManager
    /// object stops running coroutines.
    /// </summary>
    private IEnumerator UpdateCoroutine()
    {
        while (true)
        {
            UpdateDailyBonusData();
            yield return new WaitForSeconds(1);
        }
    }

    /// <summary>
    /// _chestTimerCount is an int, so with the 1 set by ChestClick the body runs once, about 0.1 s
    /// after the click, and the loop ends when the count drops to 0.
    /// </summary>
    private IEnumerator ChestPanelOpenTimer()
    {
        while(_chestTimerCount > 0.1f)
        {
            yield return new WaitForSeconds(0.1f);

			// The panel opens only when no other panel is open and the view is City or
			// AllianceCity. Otherwise the click is released and the chest rings again so it can be
			// clicked later.
			if (PanelManager.Instance.GetPanelsCount() == 0 && (ViewSwitcher.Instance.CurrentViewType == GUILocationType.City || ViewSwitcher.Instance.CurrentViewType == GUILocationType.AllianceCity))
            {
                PanelManager.OpenDailyBonusPanel();
                FishkaVisible = false;
                PlayChestAnimation(ChestAnimationState.Open);
                // If opening the bonus panel did not leave a ChestPanel on top, the chest is
                // closed right away rather than left open with no panel.
                if (!(PanelManager.Instance.ActivePanel is ChestPanel))
                {
                    CloseChest();
                }
            }
            else
            {
                _chestOpened = false;
                PlayChestAnimation(ChestAnimationState.Ring);
            }

            _chestTimerCount--;
        }
    }

    /// <summary>
    /// Called by the one-second loop, by CloseChest and by UpdateIsCityView. The thresholds differ:
    /// here RemainingTime below 0.5 counts as ready, while ChestClick and the idle flag use 0.2. At
    /// 0.3 seconds left, for example, the chest already rings, yet a click still opens the panel
    /// directly.
    /// </summary>
    private void UpdateDailyBonusData()
    {
        if (_dailyBonusData == null)
        {
            return;
        }

        DailyBonusTime = Helper.SecondsToString(_dailyBonusData.RemainingTime);

        if (ChestUpdate != null)
        {
            ChestUpdate();
        }

        // Ready branch. It hides the timer text and is skipped while Open is the remembered state,
        // so an open chest is never switched to Ring.
        if (_dailyBonusData.RemainingTime < 0.5f && _curentState != ChestAnimationState.Open)
        {
            TimeVisibility = false;
            PlayChestAnimation(_chestOpened? ChestAnimationState.Open: ChestAnimationState.Ring);
        }
        else if (_dailyBonusData.RemainingTime >= 0.5f)
        {
            TimeVisibility = true;

            // While the chest is closed, the switch waits until any playing close clip is past
            // 90%, so close is not cut short. Because RemainingTime is at least 0.5 here, the
            // recomputed flag is always true, and later ticks settle on Idle.
            if (!_chestOpened)
            {
                var animInfo = _chestAnimator.GetCurrentAnimatorStateInfo(0);
                if (!animInfo.IsName("close") || animInfo.normalizedTime > 0.9f)
                {
                    PlayChestAnimation(_isChestTimerActive? ChestAnimationState.Idle : ChestAnimationState.Close);
                    _isChestTimerActive = _dailyBonusData.RemainingTime > 0.2f;
                }
            }
            else if (_isChestTimerActive)
            {
                _isChestTimerActive = _dailyBonusData.RemainingTime > 0.2f;
            }
        }
    }

    /// <summary>
    /// Play is skipped when the Animator is already in the requested state, so a clip is not
    /// restarted on every refresh. The requested state is stored even when nothing was played.
    /// </summary>
    private void PlayChestAnimation(ChestAnimationState state)
    {
        var animInfo = _chestAnimator.GetCurrentAnimatorStateInfo(0);

		if(state == ChestAnimationState.Open)
		{
			CoreBase.LogWarning (">>>>>>> ChestAnimation ");
		}

        switch (state)
        {
            case ChestAnimationState.Open:
                if (!animInfo.IsName("open"))
                {
                    _chestAnimator.Play("open");
                }
                break;
            case ChestAnimationState.Close:
                if (!animInfo.IsName("close"))
                {
                    _chestAnimator.Play("close");
                }
                break;
            case ChestAnimationState.Ring:
                if (!animInfo.IsName("ring"))
                {
                    _chestAnimator.Play("ring");
                }
                break;
            case ChestAnimationState.Idle:
                if (!animInfo.IsName("idle"))
                {
                    _chestAnimator.Play("idle");
                }
                break;
        }

        _curentState = state;
    }

    /// <summary>
    /// Only stores the data; the text and the chest update on the next refresh.
    /// </summary>
    private void DailyBonusUpdatedHandler(DailyBonusData data)
    {
        _dailyBonusData = data;
    }

    /// <summary>
    /// A fullscreen change moves the news button, the right column and the events button.
    /// </summary>
    private void InstanceOnOutdoorFullscreenChangedHandler(bool fullscreen, bool forced)
    {
        IsFullscreen = fullscreen;

        UpdateLeftButtons();
        UpdateRightTopButtons();
        UpdateEventsButtonPosition();
    }

    private void LoadscreenVisibleChangedHandler()
    {
		UpdateIsCityView();
    }

    /// <summary>
    /// Handles both game start and game stop. Clearing the remembered chest state makes the next
    /// ready refresh play its animation again. Images load only while the game runs, and on stop
    /// the transition container is hidden.
    /// </summary>
    private void GameChangedHandler()
    {
        _curentState = ChestAnimationState.Undefined;
		if (CoreBase.Game.IsStarted) {
			_imageLoader.SetImage(AllianceCityButtonImageProperty, CoreBase.Game.Dictionary.AllianceCity.Images.MapIcon);
		}
		if (CoreBase.Game.IsStarted) {
			_imageLoader.SetImage(AllianceBattleButtonImageProperty, CoreBase.Game.Dictionary.ClientSettings.AllianceBattleIconPath);
		}
        UpdateIsCityView();

		if (!CoreBase.Game.IsStarted) {
			ChangeScreenContainerGameObject.SetActive (false);
		}
    }

    /// <summary>
    /// Clearing the remembered state lets the ring or open animation play again in the new view.
    /// </summary>
    private void ViewChangedHandler()
    {
        _curentState = ChestAnimationState.Undefined;
        UpdateIsCityView();
    }

    private void PanelChangedhandler(DynamicControl v)
    {
        UpdateIsCityView();
    }

    private void BuildingModeChangedHandler(bool v)
    {
        UpdateIsCityView();
    }

	private void AllianceCityChangedHandler(UpdateTypes v)
	{
		UpdateIsCityView();
	}

    private void AllianceCityBuildingModeChangedHandler()
    {
        UpdateIsCityView();
    }

    /// <summary>
    /// Central recompute for most events; both guards return early while the game or the panel
    /// manager is absent. Order matters: ScreenButtonVisible is set before EventsButtonVisible
    /// reads it, and the bank helper is updated before its ButtonVisible feeds the camera toggle.
    /// </summary>
    private void UpdateIsCityView()
    {
        if (CoreBase.Game == null)
        {
            return;
        }

        if(PanelManager.Instance == null)
        {
            return;
        }

        UpdateEngineeringButton();

        ScreenButtonVisible = !CoreBase.Game.BuildingManager.IsBuildingMode
            && (ViewSwitcher.Instance.CurrentViewType == GUILocationType.City || ViewSwitcher.Instance.CurrentViewType == GUILocationType.World)
            && CoreBase.Game.IsStarted;

        QuestButtonVisible = !CoreBase.Game.BuildingManager.IsBuildingMode 
            && ViewSwitcher.Instance.CurrentViewType == GUILocationType.City
            && CoreBase.Game.IsStarted;
        
        // The events button shows wherever the screen buttons do, and also in AllianceCity outside
        // its building mode.
        EventsButtonVisible = ScreenButtonVisible 
            || (!CoreBase.Game.AllianceCityBuildingManager.IsBuildingMode && ViewSwitcher.Instance.CurrentViewType == GUILocationType.AllianceCity);

		NewsButtonVisible = !CoreBase.Game.BuildingManager.IsBuildingMode
			&& ViewSwitcher.Instance.CurrentViewType == GUILocationType.City
			&& CoreBase.Game.IsStarted
			&& NewsCount > 0;
		Ngui.gui.BankPanelHelper.UpdateVisibleState();

        UpdateLoginButtonVisibleState();

        // With any panel other than ChestPanel on top, an open chest is closed. The chest scene is
        // then shown only in the City view, outside building mode, while the game runs and the
        // scene is visible. With ChestPanel on top, FishkaVisible keeps its value.
        if (!(PanelManager.Instance.ActivePanel is ChestPanel) || PanelManager.Instance.ActivePanel == null)
        {
            if (_chestOpened)
            {
                CloseChest();
            }

            FishkaVisible = ViewSwitcher.Instance.CurrentViewType == GUILocationType.City
                && !CoreBase.Game.BuildingManager.IsBuildingMode && CoreBase.Game.IsStarted && PanelManager.Instance.IsSceneVisible;
        }

		Ngui.gui.MapButton.UpdateVisibility();
		// Chest-scene cameras are enabled if any of these four flags is true and disabled only
		// when all of them are false.
		ToggleFishkaCameras(FishkaVisible || _chestOpened || EventsButtonVisible || Ngui.gui.BankPanelHelper.ButtonVisible);
        UpdateLeftButtons();
		UpdateDailyBonusData();
    }

    /// <summary>
    /// Only x changes: -205 in the City view outside building mode and -330 otherwise. y and z come
    /// from the button's current world position.
    /// </summary>
    private void UpdateEngineeringButton()
    {
        var isButtonVisible = !CoreBase.Game.BuildingManager.IsBuildingMode
            && ViewSwitcher.Instance.CurrentViewType == GUILocationType.City
            && CoreBase.Game.IsStarted;

        var p = EngineeringWorksButtonGameObject.transform.position;
        p.x = isButtonVisible ? -205 : -330;
        EngineeringButtonPosition = p;
    }

    /// <summary>
    /// Also repositions the left column, because the news button height depends on
    /// LoginBonusVisible.
    /// </summary>
    private void UpdateLoginButtonVisibleState()
    {
        LoginBonusVisible = _loginButtonEnabled
            && !CoreBase.Game.BuildingManager.IsBuildingMode
            && ViewSwitcher.Instance.CurrentViewType == GUILocationType.City
            && CoreBase.Game.IsStarted;
        UpdateLeftButtons();
    }

    /// <summary>
    /// Set from the view alone. UpdateIsCityView at the end of Init then applies the building-mode,
    /// started and unread-count conditions.
    /// </summary>
    private void UpdateNewsButtonVisibleState()
    {
        NewsButtonVisible = ViewSwitcher.Instance.CurrentViewType == GUILocationType.City;
    }

    #endregion

    /// <summary>
    /// Lightens the click effect to a dark grey of 0.12 per channel while the chest is pressed.
    /// </summary>
    public void ChestClickStart()
    {
        ChestClickEffectColor = new Color(0.12f, 0.12f, 0.12f);
    }

    public void ChestClickEnd()
    {
        ChestClickEffectColor = Color.black;
    }

    /// <summary>
    /// Unity's null check on the scene makes this do nothing until the scene is found. Cameras are
    /// fetched with inactive children included and fetched again while the cache is empty.
    /// </summary>
    private void ToggleFishkaCameras(bool enable)
    {
        if (!_fishkaScene)
        {
            return;
        }
        if (_fishkaCameras == null || _fishkaCameras.Length == 0)
        {
            _fishkaCameras = _fishkaScene.GetComponentsInChildren<Camera>(true);
        }
        for (var i = 0; i < _fishkaCameras.Length; i++)
        {
            _fishkaCameras[i].enabled = enable;
        }
    }
}
