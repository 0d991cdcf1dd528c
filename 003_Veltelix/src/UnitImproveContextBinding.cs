/*
 * Gym tree tiles set themselves up late: Update waits until ImproveId is set and the game's
 * dictionary knows it, then InitInternal finds or creates the skin block, draws the tile once and
 * subscribes to the improvement manager. UpdateView reads the level and the queue entry and passes
 * them to the abstract hooks that subclasses fill in. Each improvement or queue change reruns it.
 * OnDestroy unsubscribes only for a tile that reached setup.
 */
using System.Collections.Generic;
using Braredex.Vikings.Server.API.Dictionary;
using Data;
using UnityEngine;

/// <summary>
/// Binding of one unit improvement tile of the gym tree (ImproveId, set by GymTreeItem): its skin
/// block, caption, level and learned marks, refreshed when improvements or their queue change. A
/// tap hands the improvement id to the bound command.
/// </summary>
public abstract class UnitImproveContextBinding : NguiCommandBinding
{
	public int ImproveId;
	public UITexture Icon;
	public UILabel Title;
	public UILabel LevelCaption;
	public GameObject TimerContainer;
	public UILabel TimerValue;
	public GameObject ClickEffect;

	/// <summary>
	/// Loaded from Resources once and shared by all tiles; each tile instantiates its own copy.
	/// </summary>
	private static GameObject _improveBlockSkin;
	private const string ImproveBlockSkinPath = "GUI/Dynamics/Controls/Research/ResearchSkin";
	private bool _inited;

	public DictionaryInfo.UnitImprove DictionaryImprove { get; private set; }

	public UnitImproveQueueData UnitImproveQueueData { get; private set; }

	public int ImproveLevel
	{
		get { return DataHelper.GetUserUnitImproveLevel(ImproveId); }
	}

	protected abstract string ImproveBlockName { get; }
	protected abstract void InitScrollableParametersInternal();
	protected abstract void UpdateIsLearned(bool userHasImprove);
	protected abstract void UpdateSkinAndArrows(bool userHasImprove, DictionaryInfo.UnitImprove improve);
	protected abstract void UpdateLabels(bool learned);
	protected abstract void UpdateLevel();
	protected abstract void UpdateCanBeResearched(int maxLevel, DictionaryInfo.Condition problems);

	public override void Start()
	{
		base.Start();
		InitScrollableParametersInternal();
	}

	/// <summary>
	/// The tile is set up on the first frame it has an improvement and a running game.
	/// </summary>
	private void Update()
	{
		// ImproveId stays 0 until the tree assigns it; _inited keeps the setup to a single run.
		if (_inited || ImproveId == 0 || CoreBase.Game == null)
			return;
		if (!CoreBase.Game.Dictionary.UnitImproves.ContainsKey(ImproveId))
			return;
		_inited = true;
		DictionaryImprove = CoreBase.Game.Dictionary.UnitImproves[ImproveId];
		InitInternal();
	}

	protected virtual void InitInternal()
	{
		// A block already under the tile, found by name, is reused as it is. UpdateProperties runs
		// only for a block made here, so a reused block keeps the fields set on this component.
		Transform block = transform.Find(ImproveBlockName);
		if (!block)
		{
			if (!_improveBlockSkin)
				_improveBlockSkin = Resources.Load<GameObject>(ImproveBlockSkinPath);
			block = Instantiate(_improveBlockSkin).transform;
			block.name = ImproveBlockName;
			block.parent = transform;
			block.localPosition = Vector3.zero;
			UpdateProperties(block.GetComponent<ResearchContentContainer>());
		}
		block.gameObject.SetActive(true);
		if (ClickEffect != null)
			ClickEffect.SetActive(false);

		UpdateView();
		CoreBase.Game.UnitsImproveManager.Changed += ImprovesChangedHandler;
		CoreBase.Game.UnitsImproveManager.QueueChanged += QueueChangedHandler;
	}

	protected virtual void UpdateProperties(ResearchContentContainer container)
	{
		// A skin without a ResearchContentContainer leaves the fields as they were.
		if (!container)
			return;
		Icon = container.Icon;
		Title = container.Title;
		LevelCaption = container.LevelCaption;
		TimerContainer = container.TimerContainer;
		TimerValue = container.TimerValue;
		ClickEffect = container.ClickEffect;
	}

	protected void UpdateView()
	{
		int level = ImproveLevel;
		bool userHasImprove = level > 0;
		UnitImproveQueueData = UnitsImproveManager.FindImproveQueueById(ImproveId);
		if (Title != null)
			Title.text = DictionaryImprove.Name;

		UpdateIsLearned(userHasImprove);
		UpdateSkinAndArrows(userHasImprove, DictionaryImprove);
		UpdateLabels(userHasImprove);
		UpdateLevel();
		// Problems are checked for the next level, capped at the maximum: at level 2 of 5 it
		// checks level 3, at level 5 of 5 it checks level 5.
		UpdateCanBeResearched(DictionaryImprove.MaxLevel,
			DataHelper.GetUpgradeProblems(ImproveId, level >= DictionaryImprove.MaxLevel ? DictionaryImprove.MaxLevel : level + 1));
	}

	protected override void OnDestroy()
	{
		// The handlers were added only in InitInternal, so a tile that was never set up has
		// nothing to remove.
		if (_inited && CoreBase.Game != null)
		{
			CoreBase.Game.UnitsImproveManager.Changed -= ImprovesChangedHandler;
			CoreBase.Game.UnitsImproveManager.QueueChanged -= QueueChangedHandler;
		}
		base.OnDestroy();
	}

	protected virtual void OnClick()
	{
		// The bound command receives the improvement id as its only argument.
		if (_command != null)
			_command.DynamicInvoke(ImproveId);
	}

	private void OnPress(bool pressed)
	{
		// The effect shows only while the tile is held down.
		if (ClickEffect)
			ClickEffect.SetActive(pressed);
	}

	private void ImprovesChangedHandler(UpdateTypes type, List<UnitType> types)
	{
		UpdateView();
	}

	private void QueueChangedHandler(UpdateTypes type, List<string> keys)
	{
		UpdateView();
	}
}
