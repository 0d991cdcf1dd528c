/*
 * A skill-tree node that shows one skill's icon, level, caption, progress and learned or available
 * state, and builds its view once the node scrolls into view. Start records the node's vertical
 * extents relative to the scrolled container. Update watches the clip offset, shows or hides the
 * research and arrow blocks, and on first visibility calls InitOnUpdate, which subscribes to the
 * data provider so later changes re-run UpdateView. UpdateView derives the learned, maxed and
 * requirement state and swaps colour or black-and-white shaders. Shaders and materials are created
 * lazily and shared by all instances.
 */
using System;
using System.Collections.Generic;
using DictionaryInfo;
using UnityEngine;
using Material = UnityEngine.Material;

public class SkillContextBinding : NguiCommandBinding
{
	/// <summary>
	/// float.MinValue makes the first Update with a valid panel recalculate, since any real clip
	/// offset differs from it by far more than 0.1.
	/// </summary>
	private float _lastScrollParameter = float.MinValue;

	/// <summary>
	/// Same sentinel role for UpdateVisibleAreaSize, which skips work while the container's Y has
	/// moved no more than 0.0001.
	/// </summary>
	protected float _lastSkillsPositionY = float.MinValue;

	public int SkillId;

	public HumanDataProvider HumanProvider;

	public UITexture Icon;

	public UILabel Level;

	public UILabel Caption;

	public UILabel LevelCaption;

	public GameObject NotLearned;

	public GameObject IsLearned;

	public GameObject IsAvailable;

	public GameObject PrerequisiteArrows;

	public AnimatedProgressBar Progress;

	private const string ResearchBlockSkinPath = "GUI/Dynamics/Controls/Hero/Tree/ResearchBlockSkin";

	private static GameObject _researchBlockSkin;

	private static Material _textMat;

	private static Material _textMatBW;

	private static Shader _transparentColorShader;

	private static Shader _bwShader;

	protected IHumanSkill _dictionarySkill;

	protected int _humanSkillLevel;

	protected UILabel[] _labels;

	protected string _skillIconPath;

	private bool _initedOnUpdate;

	private UIScrollView _scrollView;

	protected Transform _transformSkills;

	protected Transform _researchBlock;

	protected int _researchBlockTop;

	protected int _researchBlockBottom;

	protected BoxCollider _blockCollider;

	protected Transform _arrowBlock;

	private int _arrowBlockTop;

	private int _arrowBlockBottom;

	private int _prerequisiteArrowsBottom;

	private int _prerequisiteArrowsTop;

	private ImageWaitAnimationHelper.AnimationData _waitAnimation;

	private Dictionary<int, int> _skills;

	/// <summary>
	/// Subclasses returning true defer CreateBlockView, InitParameters and InitOnStart until the
	/// node first becomes visible; the default builds them in Awake and Start.
	/// </summary>
	protected virtual bool CreateBlockViewIfBecomeVisible
	{
		get
		{
			return false;
		}
	}

	private static Material TextMat
	{
		get
		{
			// Kept in static fields, so every binding shares one material per shader.
			return _textMat ?? (_textMat = new Material(Shader.Find("Unlit/Text")));
		}
	}

	private static Material TextMatBW
	{
		get
		{
			return _textMatBW ?? (_textMatBW = new Material(Shader.Find("Unlit/BW Text")));
		}
	}

	private static Shader TransparentColorShader
	{
		get
		{
			return _transparentColorShader ?? (_transparentColorShader = Shader.Find("Unlit/Transparent Colored"));
		}
	}

	private static Shader BWShader
	{
		get
		{
			return _bwShader ?? (_bwShader = Shader.Find("Unlit/BW"));
		}
	}

	public override void Start()
	{
		base.Start();
		InitScrollableParameters();
		if (!CreateBlockViewIfBecomeVisible)
		{
			InitOnStart();
		}
	}

	private void UpdateVisibleAreaSize()
	{
		// Top is the node's local Y plus half the collider height plus the container offset, e.g.
		// node 200, collider 100 and container -50 give top 200 and bottom 100.
		int num = (int)_blockCollider.size.y;
		float num2 = _transformSkills.localPosition.y;
		if (Mathf.Abs(num2 - _lastSkillsPositionY) <= 0.0001f)
		{
			return;
		}
		_lastSkillsPositionY = num2;
		_researchBlockTop = (int)(base.transform.localPosition.y + num / 2f + num2);
		_researchBlockBottom = _researchBlockTop - num;
	}

	private void InitScrollableParameters()
	{
		_transformSkills = base.transform.parent;
		_blockCollider = GetComponent<BoxCollider>();
		// Captured once, so the arrow and prerequisite extents below are measured against the
		// container's Y at Start and are not recomputed on scroll.
		float y = _transformSkills.localPosition.y;
		Transform parent = _transformSkills.parent;
		_scrollView = parent.GetComponent<UIScrollView>();
		_arrowBlock = base.transform.Find("Arrows");
		UpdateVisibleAreaSize();
		if (!CreateBlockViewIfBecomeVisible)
		{
			InitParameters();
		}
		if (_arrowBlock != null)
		{
			// Activated only for the measurement, then hidden until Update finds the block in
			// view.
			_arrowBlock.gameObject.SetActive(true);
			CalculateBottomTop(_arrowBlock, y, out _arrowBlockBottom, out _arrowBlockTop);
			_arrowBlock.gameObject.SetActive(false);
		}
		if (!(PrerequisiteArrows != null))
		{
			return;
		}
		PrerequisiteArrows.SetActive(true);
		CalculateBottomTop(PrerequisiteArrows.transform, y, out _prerequisiteArrowsBottom, out _prerequisiteArrowsTop);
		PrerequisiteArrows.SetActive(false);
	}

	protected virtual void CalculateBottomTop(Transform tr, float ySkills, out int bottom, out int top)
	{
		Bounds bounds = NGUIMath.CalculateRelativeWidgetBounds(tr);
		// Both start at the block's local Y plus the node's local Y, then add the widget bounds
		// and container Y, e.g. base 30, bounds -20..40 and container 10 give top 80 and bottom
		// 20.
		top = (bottom = (int)(tr.localPosition.y + base.transform.localPosition.y));
		top += (int)(bounds.max.y + ySkills);
		bottom += (int)(bounds.min.y + ySkills);
	}

	protected void UpdateSkillLevelForArrow()
	{
	}

	protected virtual void InitOnStart()
	{
		UpdateSkillLevelForArrow();
		LevelCaption.text = Language.PalaceWarrior_HeroSkills_Screen.Level;
		_skills = HumanProvider.SkillsLevels;
		// A missing entry leaves _humanSkillLevel at 0, which reads as not learned.
		_skills.TryGetValue(SkillId, out _humanSkillLevel);
		if (!HumanProvider.TryGetDictionarySkillById(SkillId, out _dictionarySkill))
		{
			LogMissingSkillWarning();
		}
		else
		{
			UpdateView(false);
		}
	}

	protected virtual void LogMissingSkillWarning()
	{
		Debug.LogWarning("Missing skill id" + SkillId);
	}

	protected virtual void InitOnUpdate()
	{
		// The guard makes subscriptions and deferred view creation happen once per binding.
		if (!_initedOnUpdate)
		{
			_initedOnUpdate = true;
			if (CreateBlockViewIfBecomeVisible)
			{
				CreateBlockView();
				InitParameters();
				InitOnStart();
			}
			UpdateView(true);
			HumanProvider.Changed += HumanChangedHandler;
			HumanProvider.LevelChanged += HumanLevelChangedHandler;
		}
	}

	private void HumanLevelChangedHandler(int v)
	{
		UpdateView(true);
	}

	private void HumanChangedHandler()
	{
		UpdateView(true);
	}

	public override void Awake()
	{
		base.Awake();
		if (!CreateBlockViewIfBecomeVisible)
		{
			CreateBlockView();
		}
	}

	protected void CreateBlockView()
	{
		// An existing ResearchBlockSkin child is reactivated; otherwise the prefab, loaded once
		// into a static field, is instantiated under this node with a neutral local transform.
		_researchBlock = base.transform.Find("ResearchBlockSkin");
		if (!_researchBlock)
		{
			if (!_researchBlockSkin)
			{
				_researchBlockSkin = Resources.Load<GameObject>("GUI/Dynamics/Controls/Hero/Tree/ResearchBlockSkin");
			}
			_researchBlock = UnityEngine.Object.Instantiate(_researchBlockSkin).transform;
			_researchBlock.parent = base.transform;
			_researchBlock.localPosition = Vector3.zero;
			_researchBlock.localRotation = Quaternion.identity;
			_researchBlock.localScale = Vector3.one;
			SkillContentContainer component = _researchBlock.GetComponent<SkillContentContainer>();
			if ((bool)component)
			{
				// Rebinds the view fields to the new copy's widgets so later updates target it.
				UpdateProperties(component);
			}
		}
		else
		{
			_researchBlock.gameObject.SetActive(true);
		}
	}

	protected virtual void UpdateProperties(SkillContentContainer container)
	{
		Icon = container.Icon;
		Level = container.Level;
		Caption = container.Caption;
		LevelCaption = container.LevelCaption;
		NotLearned = container.NotLearned;
		IsLearned = container.IsLearned;
		IsAvailable = container.IsAvailable;
		Progress = container.Progress;
	}

	private void Update()
	{
		// Nothing is tracked without a scroll view or panel, and a panel height of exactly 1984 is
		// skipped too.
		if (!_scrollView || _scrollView.panel == null || (int)_scrollView.panel.height == 1984)
		{
			return;
		}
		float y = _scrollView.panel.clipOffset.y;
		float num = Mathf.Abs(y - _lastScrollParameter);
		// Recomputes only after the clip offset moves by at least 0.1.
		if (!(num < 0.1f))
		{
			_lastScrollParameter = y;
			UpdateVisibleAreaSize();
			// A block counts as visible if its top or bottom point is in view; flag accumulates,
			// so once an earlier block is in view the later arrow blocks are activated as well.
			bool flag = _scrollView.IsPointVisible(_researchBlockTop) || _scrollView.IsPointVisible(_researchBlockBottom);
			if ((bool)_researchBlock)
			{
				_researchBlock.gameObject.SetActive(flag);
			}
			if (_arrowBlock != null)
			{
				flag |= (_scrollView.IsPointVisible(_arrowBlockTop) || _scrollView.IsPointVisible(_arrowBlockBottom));
				_arrowBlock.gameObject.SetActive(flag);
			}
			if (PrerequisiteArrows != null)
			{
				flag |= (_scrollView.IsPointVisible(_prerequisiteArrowsTop) || _scrollView.IsPointVisible(_prerequisiteArrowsBottom));
				PrerequisiteArrows.gameObject.SetActive(flag);
			}
			// Initialisation waits until some part of the node is visible and a provider is
			// assigned.
			if (!(HumanProvider == null) && flag && !_initedOnUpdate)
			{
				InitOnUpdate();
			}
		}
	}

	protected virtual void OnClick()
	{
		if (_command != null)
		{
			_command.DynamicInvoke(SkillId);
		}
	}

	protected virtual void UpdateViewForInvalidSkill()
	{
		if ((bool)Level)
		{
			Level.text = string.Empty;
		}
		if ((bool)Caption)
		{
			Caption.text = $"SkillId {SkillId}";
		}
		if ((bool)Progress)
		{
			Progress.value = 0f;
		}
		if ((bool)IsAvailable)
		{
			IsAvailable.SetActive(false);
		}
		UpdateWidgets(false);
		UpdateArrows(false);
		UpdateLabels(false);
	}

	private void UpdateView(bool withIcon)
	{
		if (SkillId <= 0 || _dictionarySkill == null)
		{
			UpdateViewForInvalidSkill();
			return;
		}
		_skills.TryGetValue(SkillId, out _humanSkillLevel);
		// The next level is clamped to MaxLevel: level 2 of 5 checks level 3, and level 5 of 5
		// checks level 5.
		int num = ((_humanSkillLevel + 1 < _dictionarySkill.MaxLevel) ? (_humanSkillLevel + 1) : _dictionarySkill.MaxLevel);
		bool flag = _humanSkillLevel > 0;
		bool flag2 = _humanSkillLevel >= _dictionarySkill.MaxLevel;
		// The requirement check for the next level runs only while the skill is not maxed; when it
		// returns true, an unlearned skill's arrows are dimmed and IsAvailable stays hidden.
		bool flag3 = !flag2 && DataHelper.GetHumanSkillRequirementProblems(SkillId, num, HumanProvider);
		if (withIcon)
		{
			UpdateIcon();
		}
		UpdateLevel();
		UpdateCaption();
		UpdateProgress();
		if ((bool)IsLearned)
		{
			IsLearned.SetActive(flag);
		}
		if ((bool)NotLearned)
		{
			NotLearned.SetActive(!flag);
		}
		UpdateWidgets(flag);
		UpdateArrows(flag || !flag3);
		UpdatePrerequisiteArrows(flag || !flag3);
		if ((bool)IsAvailable)
		{
			IsAvailable.SetActive(!flag2 && !flag3 && HumanProvider.HumanData != null);
		}
		UpdateLabels(flag);
		UpdateSkinAndArrows(HumanProvider);
	}

	protected virtual void UpdateIcon()
	{
		if (Icon == null)
		{
			return;
		}
		string icon = _dictionarySkill.Icon;
		// Dictionary icon names end in .png but are loaded under the .unity3d name; an unchanged
		// path skips the reload.
		icon = icon.Replace(".png", ".unity3d");
		if (icon == _skillIconPath)
		{
			return;
		}
		// The previous icon asset is released, and a wait animation runs until the callback
		// assigns the new texture.
		ImageWaitAnimationHelper.StopAnimation(_waitAnimation);
		_waitAnimation = ImageWaitAnimationHelper.StartAnimation(Icon);
		Bundles.Textures.UnloadAsset(_skillIconPath, UnloadType.Normal);
		_skillIconPath = icon;
		Bundles.Textures.Load(new LoadWaiter<Texture2D>
		{
			Preload = false,
			sender = this,
			Callback = delegate(Texture2D tex)
			{
				ImageWaitAnimationHelper.StopAnimation(_waitAnimation);
				_waitAnimation = null;
				Icon.mainTexture = tex;
			}
		}, _skillIconPath);
	}

	private void UpdateCaption()
	{
		if (Caption != null)
		{
			Caption.text = HumanProvider.TextProvider.GetSkillName(SkillId, true);
		}
	}

	private void UpdateProgress()
	{
		if ((bool)Progress)
		{
			// Fraction of the max level, e.g. 3 of 5 gives 0.6.
			Progress.value = _humanSkillLevel / (float)_dictionarySkill.MaxLevel;
		}
	}

	protected virtual void InitParameters()
	{
	}

	protected override void OnDestroy()
	{
		// Undoes the subscriptions from InitOnUpdate and releases the icon asset and any running
		// wait animation.
		HumanProvider.Changed -= HumanChangedHandler;
		HumanProvider.LevelChanged -= HumanLevelChangedHandler;
		ImageWaitAnimationHelper.StopAnimation(_waitAnimation);
		_waitAnimation = null;
		Bundles.Textures.UnloadAsset(_skillIconPath, UnloadType.Normal);
		_skillIconPath = null;
		base.OnDestroy();
	}

	protected virtual void UpdateLevel()
	{
		if (Level != null)
		{
			// Shows level over max, e.g. 3/5, wrapped in NGUI markup.
			Level.text = "[DCA563]" + $"{_humanSkillLevel}/{_dictionarySkill.MaxLevel}" + "[-]";
		}
	}

	protected virtual void UpdateWidgets(bool learned)
	{
		UITexture[] componentsInChildren = _researchBlock.GetComponentsInChildren<UITexture>(true);
		Shader shader = (learned ? TransparentColorShader : BWShader);
		for (int i = 0; i < componentsInChildren.Length; i++)
		{
			componentsInChildren[i].shader = shader;
			// A widget that has already been drawn also gets its draw call's shader swapped and
			// its materials rebuilt, so the change reaches the material in use.
			if (componentsInChildren[i].drawCall != null && componentsInChildren[i].drawCall.dynamicMaterial != null)
			{
				componentsInChildren[i].drawCall.originShader = shader;
				componentsInChildren[i].drawCall.UpdateMaterials();
			}
		}
	}

	protected virtual void UpdateSkinAndArrows(HumanDataProvider humanData)
	{
	}

	protected virtual void UpdateArrows(bool learned)
	{
		if (!_arrowBlock)
		{
			return;
		}
		UITexture[] componentsInChildren = _arrowBlock.GetComponentsInChildren<UITexture>(true);
		Shader shader = (learned ? TransparentColorShader : BWShader);
		for (int i = 0; i < componentsInChildren.Length; i++)
		{
			componentsInChildren[i].shader = shader;
		}
	}

	protected virtual void UpdatePrerequisiteArrows(bool available)
	{
		if (!(PrerequisiteArrows == null))
		{
			UITexture[] componentsInChildren = PrerequisiteArrows.GetComponentsInChildren<UITexture>(true);
			Shader shader = (available ? TransparentColorShader : BWShader);
			for (int i = 0; i < componentsInChildren.Length; i++)
			{
				componentsInChildren[i].shader = shader;
			}
		}
	}

	protected virtual void UpdateLabels(bool learned)
	{
		// Labels are re-queried on every call, so labels added by CreateBlockView are included.
		_labels = GetComponentsInChildren<UILabel>(true);
		Material material = (learned ? TextMat : TextMatBW);
		for (int i = 0; i < _labels.Length; i++)
		{
			_labels[i].material = material;
		}
	}
}
