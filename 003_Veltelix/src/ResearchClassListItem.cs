/*
 * Shows one research category as a list entry: its localized name and description, its icon, a
 * summed "n of N" level counter, a flag telling whether any research of the category can be
 * advanced now, and a row of child queue items for researches of the category that are in the
 * research queue. CreateControls fills the view once and then subscribes to research,
 * research-queue and building change events, and Clean drops those subscriptions and the Clicked
 * listeners. Queue changes rebuild the child items and switch ViewType, while research and
 * building changes only recompute CanBeResearched.
 */
using System.Collections.Generic;
using Data;
using EZData;
using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;
using UnityEngine;

public class ResearchClassListItem : DynamicControl
{
	/// <summary>
	/// Raised by Click with the category this item was built for; Clean clears all listeners.
	/// </summary>
	public event ParameterHandler<ResearchClass> Clicked;
	/// <summary>
	/// Number of queue items currently shown; PreferableSize passes it to the size controller as
	/// questCount.
	/// </summary>
	protected int _queuesCount = 0;
	/// <summary>
	/// Holds the children created by UpdateViewType; it is created in CreateControls, so it is null
	/// until the controls exist.
	/// </summary>
	protected List<ResearchQueueItem> _queuesList = null;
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

	private readonly Property<string> _privateDescriptionProperty = new Property<string>();
	public Property<string> DescriptionProperty
	{
		get { return _privateDescriptionProperty; }
	}
	public string Description
	{
		get { return DescriptionProperty.GetValue(); }
		set { DescriptionProperty.SetValue(value); }
	}

	private readonly Property<Texture2D> _privateImageProperty = new Property<Texture2D>();
	public Property<Texture2D> ImageProperty
	{
		get { return _privateImageProperty; }
	}
	public Texture2D Image
	{
		get { return ImageProperty.GetValue(); }
		set { ImageProperty.SetValue(value); }
	}

	private readonly Property<string> _privateLearnedProperty = new Property<string>();
	public Property<string> LearnedProperty
	{
		get { return _privateLearnedProperty; }
	}
	public string Learned
	{
		get { return LearnedProperty.GetValue(); }
		set { LearnedProperty.SetValue(value); }
	}

	private readonly Property<string> _privateLearnedNofNProperty = new Property<string>();
	public Property<string> LearnedNofNProperty
	{
		get { return _privateLearnedNofNProperty; }
	}
	public string LearnedNofN
	{
		get { return LearnedNofNProperty.GetValue(); }
		set { LearnedNofNProperty.SetValue(value); }
	}

	private readonly Property<bool> _privateCanBeResearchedProperty = new Property<bool>();
	public Property<bool> CanBeResearchedProperty
	{
		get { return _privateCanBeResearchedProperty; }
	}
	public bool CanBeResearched
	{
		get { return CanBeResearchedProperty.GetValue(); }
		set { CanBeResearchedProperty.SetValue(value); }
	}

	private readonly Property<int> _privateViewTypeProperty = new Property<int>();
	public Property<int> ViewTypeProperty
	{
		get { return _privateViewTypeProperty; }
	}
	public int ViewType
	{
		get { return ViewTypeProperty.GetValue(); }
		set { ViewTypeProperty.SetValue(value); }
	}

	private readonly Property<bool> _privateClickEffectEnableProperty = new Property<bool>();
	public Property<bool> ClickEffectEnableProperty
	{
		get { return _privateClickEffectEnableProperty; }
	}
	public bool ClickEffectEnable
	{
		get { return ClickEffectEnableProperty.GetValue(); }
		set { ClickEffectEnableProperty.SetValue(value); }
	}

	private readonly Property<GameObject> _privateTutorialRectGameObjectProperty = new Property<GameObject>();
	public Property<GameObject> TutorialRectGameObjectProperty
	{
		get { return _privateTutorialRectGameObjectProperty; }
	}
	public GameObject TutorialRectGameObject
	{
		get { return TutorialRectGameObjectProperty.GetValue(); }
		set { TutorialRectGameObjectProperty.SetValue(value); }
	}

	/// <summary>
	/// Category fixed at construction; its integer value indexes the localized name and description
	/// tables and forms the icon bundle path.
	/// </summary>
	public ResearchClass Class { get; private set; }

	public void Click()
	{
		if (Clicked != null)
		{
			Clicked(Class);
		}
	}

	public void PressStart()
	{
		ClickEffectEnable = true;
	}

	public void PressEnd()
	{
		ClickEffectEnable = false;
	}

	public ResearchClassListItem(ResearchClass researchClass) : base("Research/ClassListItem")
	{
		Class = researchClass;
	}

	public override Transform ContentTransform
	{
		get { return Find("childs"); }
	}

	public override Point PreferableSize
	{
		get
		{
			// The parameter is set on every read, so the size follows the latest queue count: with
			// 2 queued researches, questCount is 2 before the base size is computed.
			_preferableSizeController.SetParameter("questCount", _queuesCount);
			return base.PreferableSize;
		}
	}

	public override void Clean()
	{
		base.Clean();
		Clicked = null;

		// These three removals match the subscriptions made at the end of CreateControls.
		CoreBase.Game.BuildingManager.Changed -= BuildingChangedHandler;
		CoreBase.Game.ResearchManager.QueueChanged -= QueueChangedHandler;
		CoreBase.Game.ResearchManager.Changed -= ResearchesUpdatedHandler;
	}

	protected override void CreateControls()
	{
		base.CreateControls();
		InitText();
		// The icon path is built from the numeric category, so category 3 loads
		// resources/research_categories/3.unity3d.
		SetImage(ImageProperty, string.Format("resources/research_categories/{0}.unity3d", (int)Class), true);

		ClickEffectEnable = false;
		// The list must exist before UpdateViewType runs, because it iterates the list.
		_queuesList = new List<ResearchQueueItem>();
		UpdateView();
		UpdateViewType();

		// Subscriptions are made only after the initial state has been computed.
		CoreBase.Game.ResearchManager.Changed += ResearchesUpdatedHandler;
		CoreBase.Game.ResearchManager.QueueChanged += QueueChangedHandler;
		CoreBase.Game.BuildingManager.Changed += BuildingChangedHandler;
	}

	protected virtual void InitText()
	{
		Name = Language.Researches_Dialog.ResearchClassName[(int)Class];
		Description = Language.Researches_Dialog.ResearchClassDescription[(int)Class];
	}

	protected virtual List<DictionaryInfo.Research> GetResearchesByClass(ResearchClass researchClass)
	{
		return DataHelper.GetResearchByClass(researchClass);
	}

	protected virtual int GetCurrentResearchLevel(DictionaryInfo.Research research)
	{
		return DataHelper.GetUserResearchLevel(research.Type);
	}

	protected override void UpdateControls()
	{
		base.UpdateControls();

		int maxLevel = 0; //сумарное макс. возможное к-вол уровней всех исследований в категории 
		int curLevel = 0; //сумарный уровень всех исследований в категории

		List<DictionaryInfo.Research> researches = GetResearchesByClass(Class);
		// With no research list, the method logs and returns, so Learned and LearnedNofN keep
		// their earlier values.
		if (researches == null)
		{
			CoreBase.LogError("Error: Not found research class!");
			return;
		}

		// Sums over every research of the category: for max levels 10 and 5 and current levels 3
		// and 5, curLevel is 8 and maxLevel is 15, shown through the NOfN format as 8 of 15.
		foreach (DictionaryInfo.Research res in researches)
		{
			maxLevel += res.MaxLevel;
			curLevel += GetCurrentResearchLevel(res);
		}

		//обновляем поле Исследовано
		Learned = Language.Researches_Dialog.Learned + " ";

		//обновляем поле Исследовано n из N
		LearnedNofN = string.Format(Language.Researches_Dialog.NOfN, string.Empty + curLevel + string.Empty, maxLevel);
	}

	//обновление состояния
	protected virtual void UpdateView()
	{
		// The flag starts false and turns true at the first research that can advance, and the
		// loop stops there.
		CanBeResearched = false;

		var researchListDict = GetResearchesByClass(Class);
		var researchListUser = DataHelper.GetUserResearchByClass(Class); //уже исследованные типы исследований
		for (int i = 0; i < researchListDict.Count; i++)
		{

			// Linear search of the user's researched types for this dictionary entry; -1 means the
			// user has never researched it.
			int researchListUserIndex = -1; //позиция в researchListUser researches[i]
			for (int j = 0; j < researchListUser.Count; j++)
			{
				if (researchListUser[j] == researchListDict[i].Type)
				{
					researchListUserIndex = j;
					break;
				}
			}

			DictionaryInfo.Condition upgradeProblem = null;

			if (researchListUserIndex == -1)
			{
				//такое исследоание не изучалось
				upgradeProblem = DataHelper.GetUpgradeProblems(researchListDict[i].Type, 1);
			}
			else
			{
				//исследование изучалось (оно в researchListUser[researchListUserIndex]) 
				//значит, надо проверить,не достигнут ли ему максимальный уровень
				//если достигнут - то дальше не смотрим
				int currentLevel = DataHelper.GetUserResearchLevel(researchListUser[researchListUserIndex]);
				DictionaryInfo.Research dictRes = CoreBase.Game.Dictionary.Research[researchListUser[researchListUserIndex]];
				// A research at its maximum level cannot advance, so it is skipped without
				// checking any condition.
				if (currentLevel >= dictRes.MaxLevel)
				{
					continue;
				}

				// Otherwise the next level is checked: current level 4 asks for the conditions of
				// level 5.
				upgradeProblem = DataHelper.GetUpgradeProblems(researchListDict[i].Type, currentLevel + 1);
			}

			//если исследование не изучалось, или ему не достигнут максимальный уровень
			//и для повышения уровня нет проблем, то это исследование может изучаться
			//значит, подсвечиваем кнопку "Исследование"
			if (upgradeProblem == null || upgradeProblem.Requirements.Count == 0)
			{
				// A null condition, or one with no requirements, means nothing blocks the upgrade.
				CanBeResearched = true;
				break;
			}
		}
	}

	//обновление состояния сдвиг-регистра
	protected virtual void UpdateViewType()
	{
		// Existing queue controls are cleaned before the rebuild, and the count restarts at zero.
		for (int i = 0; i < _queuesList.Count; i++)
		{
			_queuesList[i].Clean();
		}
		_queuesCount = 0;

		List<DictionaryInfo.Research> researches = GetResearchesByClass(Class);
		foreach (DictionaryInfo.Research res in researches)
		{
			ResearchData data = ResearchManager.FindResearchQueueByType(res.Type);
			// A child is added only when the research is queued and the control's instance exists.
			if (data != null && Instance != null)
			{
				ResearchQueueItem rqucl = AddChild<ResearchQueueItem>(new ResearchQueueItem(data));
				_queuesList.Add(rqucl);
				_queuesCount++;
			}
		}

		// ViewType is 0 when no research is queued and 1 otherwise; with nothing queued,
		// CanBeResearched is also recomputed.
		ViewType = (_queuesCount == 0) ? (0) : (1);
		if (_queuesCount == 0)
		{
			UpdateView();
		}
		// Runs once the children and the count are final, so the refresh sees the new queue state.
		Update();
	}

	/// <summary>
	/// Research and building changes can only change whether something is researchable, so they
	/// rerun UpdateView alone.
	/// </summary>
	private void ResearchesUpdatedHandler(UpdateTypes updateTypes, List<ResearchType> type)
	{
		UpdateView();
	}

	private void QueueChangedHandler(UpdateTypes updateTypes, List<string> queue)
	{
		// Queue changes add or remove child rows and can switch ViewType, so the queue part is
		// rebuilt.
		UpdateViewType();
	}

	private void BuildingChangedHandler(UpdateTypes updateTypes, int buildingId, List<string> keys)
	{
		UpdateView();
	}
}
