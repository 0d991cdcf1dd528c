/*
 * Defines a holder of widget references for a research prefab, and an abstract NGUI binding that
 * shows one research type in a scrollable research tree. Start records where the binding sits
 * vertically in the scroll view. Update then shows or hides the research block and the arrow block
 * as they enter or leave the visible area, and the first time either becomes visible it runs Init.
 * Init loads the dictionary entry, instantiates the shared skin if needed, fills the view and
 * subscribes to building and research events. Every event reruns UpdateView, which calls the
 * abstract hooks that subclasses implement; OnDestroy drops the subscriptions and releases the
 * icon asset.
 */
using System.Collections.Generic;
using Data;
using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;
using UnityEngine;

/// <summary>
/// Holds the widget references of an instantiated research skin; UpdateProperties copies them into
/// the binding's own fields.
/// </summary>
public class ResearchContentContainer : MonoBehaviour
{
	public UITexture Icon;
	public UILabel Title;
	public UILabel LevelCaption;
	public AnimatedProgressBar Progress;
	public GameObject TimerContainer;
	public UILabel TimerValue;
	public GameObject ClickEffect;
}

public abstract class ResearchContextBinding : NguiCommandBinding
{
	public int ResearchId;
	[EnumSelector] public ResearchType ResearchType;
	public UITexture Icon;
	public UILabel Title;
	public UILabel LevelCaption;
	public AnimatedProgressBar Progress;
	public GameObject TimerContainer;
	public UILabel TimerValue;
	public GameObject ClickEffect;

	/// <summary>
	/// Bundle path of the currently loaded icon; UpdateIcon compares against it to avoid reloading,
	/// and OnDestroy uses it to unload the asset.
	/// </summary>
	protected string _lastIconPath;
	private GameObject _waitObject;
	private static GameObject _resourceWaitAnimation;
	public DictionaryInfo.Research DictionaryResearch { get; private set; }
	/// <summary>
	/// Set by Init, so the lazy initialization in Update happens once.
	/// </summary>
	private bool _inited;
	public virtual int ResearchLevel
	{
		get
		{
			return DataHelper.GetUserResearchLevel(ResearchType);
		}
	}
	public ResearchData RQData { get; private set; }

	private UIScrollView _scrollView;

	public Transform ResearchBlock { get; private set; }
	/// <summary>
	/// Vertical extent of the binding in scroll-view coordinates; Update tests these points against
	/// the visible area every frame.
	/// </summary>
	protected int _researchBlockTop;
	protected int _researchBlockBottom;
	public Transform ArrowBlock { get; private set; }
	/// <summary>
	/// Arrow block extent in the same coordinates; its middle point is tested as well.
	/// </summary>
	private int _arrowBlockTop;
	private int _arrowBlockBottom;
	private int _arrowBlockMiddle;

	protected ImageWaitAnimationHelper.AnimationData _waitAnimation;

	public override void Start()
	{
		base.Start();
		// A binding with ResearchType None never measures its position, so _scrollView stays null
		// and Update never initializes it.
		if (!StartCheck())
		{
			return;
		}
		InitScrollableParameters();
	}

	protected virtual bool StartCheck()
	{
		return ResearchType != ResearchType.None;
	}

	//для вычисления занятости прокруткой
	private void InitScrollableParameters()
	{
		ResearchBlock = transform.Find(ResearchBlockName);
		ArrowBlock = transform.Find("Arrows");

		InitScrollableParametersInternal();

		Transform parent = transform.parent;
		// Expects the binding to sit two levels below the UIScrollView; the parent's y offset is
		// added to every measured position.
		Transform grandParent = parent.parent;

		float childPosY = parent.localPosition.y;

		_scrollView = grandParent.GetComponent<UIScrollView>();

		var boxCollider = GetComponent<BoxCollider>();
		var top = (int)boxCollider.size.y;

		// Example: local y -100, collider height 80 and parent y 20 give a top of -100 + 40 + 20 =
		// -40 and a bottom of -120.
		_researchBlockTop = (int)(transform.localPosition.y + (top / 2f) + childPosY);
		_researchBlockBottom = _researchBlockTop - top;

		if (ArrowBlock == null)
		{
			return;
		}

		// The arrow block is enabled only while its bounds are measured and is then hidden; Update
		// shows it again when it is visible.
		ArrowBlock.gameObject.SetActive(true);

		var arrowWidgetBounds = NGUIMath.CalculateRelativeWidgetBounds(ArrowBlock);
		_arrowBlockTop = _arrowBlockBottom =
						 (int)(ArrowBlock.transform.localPosition.y + transform.localPosition.y);
		_arrowBlockTop += (int)(arrowWidgetBounds.max.y + childPosY);
		_arrowBlockBottom += (int)(arrowWidgetBounds.min.y + childPosY);

		// Integer midpoint: a top of 30 and a bottom of -11 give 9.
		_arrowBlockMiddle = (_arrowBlockTop + _arrowBlockBottom) / 2;

		ArrowBlock.gameObject.SetActive(false);
	}

	protected abstract string ResearchBlockName { get; }
	protected abstract void InitScrollableParametersInternal();

	/// <summary>
	/// Skin prefab loaded on first need and shared by all bindings through this static field.
	/// </summary>
	private static GameObject _researchBlockSkin;
	protected const string ResearchBlockSkinPath = "GUI/Dynamics/Controls/Research/ResearchSkin";

	protected virtual void InitInternal()
	{
		// When the prefab has no child named ResearchBlockName, the shared skin is instantiated
		// under this transform with an identity local transform, and its widgets replace the
		// inspector references.
		if (!ResearchBlock)
		{
			if (!_researchBlockSkin)
			{
				_researchBlockSkin = Resources.Load<GameObject>(ResearchBlockSkinPath);
			}
			ResearchBlock = Instantiate(_researchBlockSkin).transform;

			ResearchBlock.name = ResearchBlockName;
			ResearchBlock.parent = transform;
			ResearchBlock.localPosition = Vector3.zero;
			ResearchBlock.localRotation = Quaternion.identity;
			ResearchBlock.localScale = Vector3.one;

			var container = ResearchBlock.GetComponent<ResearchContentContainer>();

			UpdateProperties(container);
		}
		else
		{
			ResearchBlock.gameObject.SetActive(true);
		}

		OnResearchBlockCreated();

		if (ClickEffect != null)
		{
			ClickEffect.SetActive(false);
		}

		UpdateView();

		// Each handler added here is removed in OnDestroy; removing a handler that was never
		// added, as when Init never ran, leaves the event unchanged.
		CoreBase.Game.BuildingManager.Changed += BuildingChangedHandler;
		CoreBase.Game.BuildingManager.QueueChanged += BuildingChangedHandler;
		CoreBase.Game.BuildingManager.DestroyChanged += BuildingChangedHandler;
		CoreBase.Game.ResearchManager.Changed += ResearchChanged;
		CoreBase.Game.ResearchManager.QueueChanged += ResearchQueueChanged;
	}

	protected virtual void OnResearchBlockCreated()
	{
	}

	protected virtual DictionaryInfo.Research GetDictionaryResearch()
	{
		return CoreBase.Game.Dictionary.Research[ResearchType];
	}

	protected virtual void Init()
	{
		// Without a game instance, _inited stays false, so Update tries again on a later visible
		// frame.
		if (CoreBase.Game == null)
		{
			return;
		}
		_inited = true;
		DictionaryResearch = GetDictionaryResearch();
		InitInternal();
	}

	protected override void OnDestroy()
	{
		CoreBase.Game.BuildingManager.Changed -= BuildingChangedHandler;
		CoreBase.Game.BuildingManager.QueueChanged -= BuildingChangedHandler;
		CoreBase.Game.BuildingManager.DestroyChanged -= BuildingChangedHandler;
		CoreBase.Game.ResearchManager.Changed -= ResearchChanged;
		CoreBase.Game.ResearchManager.QueueChanged -= ResearchQueueChanged;

		ImageWaitAnimationHelper.StopAnimation(_waitAnimation);
		_waitAnimation = null;

		Bundles.Textures.UnloadAsset(_lastIconPath);
		_lastIconPath = null;

		base.OnDestroy();
	}

	protected virtual void OnClick()
	{
		if (_command == null)
		{
			return;
		}
		_command.DynamicInvoke(ResearchType);
	}

	private void OnPress(bool pressed)
	{
		if (!ClickEffect)
		{
			return;
		}
		if (pressed)
		{
			ClickEffect.SetActive(true);
		}
		else
		{
			ClickEffect.SetActive(false);
		}
	}

	protected virtual DictionaryInfo.Condition GetUpgradeProblems(DictionaryInfo.Research research)
	{
		// At or above the maximum level, the conditions of the maximum level itself are queried;
		// otherwise those of the next level are queried. For example, level 2 of 5 asks for level
		// 3, and level 5 of 5 asks for level 5.
		return DataHelper.GetUpgradeProblems(
			ResearchType,
			ResearchLevel >= research.MaxLevel ? research.MaxLevel : ResearchLevel + 1);
	}

	protected virtual ResearchData GetResearchQueueData()
	{
		return ResearchManager.FindResearchQueueByType(ResearchType);
	}
	
	protected void UpdateView()
	{
		// Relies on DictionaryResearch, which Init sets before InitInternal calls this method and
		// before any event handler is subscribed.
		bool userHasReasearch = ResearchLevel > 0;

		var research = DictionaryResearch;
		var problems = GetUpgradeProblems(research);
		// When the research is queued, this data drives the timer that Update rewrites every
		// frame.
		RQData = GetResearchQueueData();

		UpdateIcon();
		UpdateCaption();
		UpdateProgress();

		UpdateIsLearned(userHasReasearch);
		UpdateSkinAndArrows(userHasReasearch, research);

		UpdateLabels(userHasReasearch);
		UpdateLevel();

		UpdateCanBeResearched(research.MaxLevel, problems);
	}

	protected abstract void UpdateIsLearned(bool userHasResearch);
	protected abstract void UpdateSkinAndArrows(bool userHasResearch, DictionaryInfo.Research research);
	protected abstract void UpdateLabels(bool learned);
	protected abstract void UpdateLevel();
	protected abstract void UpdateCanBeResearched(int maxLevel, DictionaryInfo.Condition problems);
	
	protected virtual void UpdateIcon()
	{
		if (Icon == null)
		{
			return;
		}
		string researchIcon = DataHelper.GetResearchIcon(DictionaryResearch);
		// The same icon path is not loaded a second time.
		if (researchIcon == _lastIconPath)
		{
			return;
		}
		// A wait animation stays on the icon until the texture callback replaces it, and the
		// previous asset is unloaded before the new path is stored.
		ImageWaitAnimationHelper.StopAnimation(_waitAnimation);
		_waitAnimation = ImageWaitAnimationHelper.StartAnimation(Icon, new Vector2());

		Bundles.Textures.UnloadAsset(_lastIconPath);
		_lastIconPath = researchIcon;
		var loader = new LoadWaiter<Texture2D>
		{
			Preload = false,
			sender = this,
			Callback = (tex) =>
			{
				ImageWaitAnimationHelper.StopAnimation(_waitAnimation);
				_waitAnimation = null;
				Icon.mainTexture = tex;
			},
		};

		Bundles.Textures.Load(loader, _lastIconPath, false);
	}

	protected virtual string GetCaption()
	{
		return Language.Researches.Name[(int)ResearchType];
	}
	private void UpdateCaption()
	{
		if (Title != null)
		{
			Title.text = GetCaption();
		}
	}

	private void UpdateProgress()
	{
		if (Progress == null)
		{
			return;
		}
		// Fraction of levels gained: level 3 of 10 gives 0.3.
		Progress.value = (ResearchLevel / (float)DictionaryResearch.MaxLevel);
	}

	private float _lastScrollParameter = float.MinValue;

	private void Update()
	{
		// While the research is queued, the timer text is rebuilt every frame from the remaining
		// seconds.
		if (RQData != null)
		{
			TimerValue.text = Helper.SecondsToString(RQData.RemainingTime);
			UpdateTimerSlider();
		}

		// Visibility checks are skipped when no scroll view or panel is known, or when the panel
		// height truncated to an int equals the constant in the test.
		if (!_scrollView || _scrollView.panel == null || (int)_scrollView.panel.height == 1984)
		{
			return;
		}

		var offset = _scrollView.panel.clipOffset;
		var offsetY = offset.y;

		_lastScrollParameter = offsetY;

		// The research block counts as visible when its top or bottom edge lies inside the clip
		// area.
		bool visible = _scrollView.IsPointVisible(_researchBlockTop) ||
					   _scrollView.IsPointVisible(_researchBlockBottom);

		if (ResearchBlock)
		{
			ResearchBlock.gameObject.SetActive(visible);
		}

		if (ArrowBlock != null)
		{
			// The arrow checks can also set visible, so a visible arrow block alone is enough to
			// trigger Init.
			visible |= _scrollView.IsPointVisible(_arrowBlockMiddle) ||
					   _scrollView.IsPointVisible(_arrowBlockTop) ||
					   _scrollView.IsPointVisible(_arrowBlockBottom);

			ArrowBlock.gameObject.SetActive(visible);
		}

		// Lazy first-time initialization, run the first time the binding becomes visible.
		if (visible && !_inited)
		{
			Init();
		}
	}

	protected virtual void UpdateTimerSlider()
	{
	}

	protected virtual void UpdateProperties(ResearchContentContainer container)
	{
		Icon = container.Icon;
		Title = container.Title;
		LevelCaption = container.LevelCaption;
		Progress = container.Progress;
		TimerContainer = container.TimerContainer;
		TimerValue = container.TimerValue;
		ClickEffect = container.ClickEffect;
	}

	private void ResearchChanged(UpdateTypes updateTypes, List<ResearchType> types)
	{
		UpdateView();
	}

	private void ResearchQueueChanged(UpdateTypes updateTypes, List<string> queue)
	{
		UpdateView();
	}

	private void BuildingChangedHandler(UpdateTypes updateTypes, int buildingId, List<string> keys)
	{
		UpdateView();
	}
}
