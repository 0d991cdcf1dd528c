using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Runs the forced tutorial, its stages one after another in the order of their quests, once the
/// city is loaded; hands the stages the panels that open and close and the changes of the build,
/// research and march queues; and starts the advisors. Made on first use, on an object of its own
/// that runs its coroutines.
/// </summary>
public class TutorialManager : MonoBehaviour
{
	public static readonly FixedPlacementBuildAdvisor FixedBuildAdvisor = new FixedPlacementBuildAdvisor();
	public static readonly CounselorHireAdvisor CounselorHireAdvisor = new CounselorHireAdvisor();
	public static readonly AceActivationAdvisor AceActivationAdvisor = new AceActivationAdvisor();

	static TutorialManager _instance;

	readonly List<TutorialStage> _stages = new List<TutorialStage>
	{
		new BuildQuarryTutorialStage(),
		new BuildMineTutorialStage(),
		new StartResearchTutorialStage(),
		new SendMarchTutorialStage()
	};

	TutorialStage _currentStage;
	Advisor _activeAdvisor;
	bool _subscribed;

	public static event EmptyHandler TutorialStarted;

	public static event EmptyHandler TutorialFinished;

	public event ParameterHandler<DynamicControl> PanelOpened;

	public event ParameterHandler<DynamicControl> PanelClosed;

	public event Parameter3Handler<UpdateTypes, int, List<string>> BuildQueueChanged;

	public event Parameter2Handler<UpdateTypes, List<string>> ResearchQueueChanged;

	public event Parameter3Handler<UpdateTypes, int, List<string>> MarchQueueChanged;

	public static TutorialManager Instance
	{
		get
		{
			if (_instance == null)
				_instance = new GameObject("TutorialManager").AddComponent<TutorialManager>();
			return _instance;
		}
	}

	/// <summary>
	/// A stage of the forced tutorial is running.
	/// </summary>
	public bool IsTutorialActive
	{
		get { return _currentStage != null; }
	}

	/// <summary>
	/// Every stage of the forced tutorial is done. Before the game has a player and a dictionary
	/// nothing is done.
	/// </summary>
	public bool ForceTutorialFinished
	{
		get { return CoreBase.Game != null && CoreBase.Game.User != null && CoreBase.Game.Dictionary != null && NextStage() == null; }
	}

	/// <summary>
	/// Called when the city has loaded: starts the first stage not done, unless one runs.
	/// </summary>
	public void Activate()
	{
		Subscribe();
		if (_currentStage != null)
			return;

		_currentStage = NextStage();
		if (_currentStage == null)
			return;

		if (TutorialStarted != null)
			TutorialStarted();
		_currentStage.Start();
	}

	/// <summary>
	/// Stops the advisor running, if any, and starts this one.
	/// </summary>
	public void SetActiveAdvisor(Advisor advisor)
	{
		if (_activeAdvisor != null && _activeAdvisor.IsActive)
			_activeAdvisor.Stop();
		_activeAdvisor = advisor;
		if (advisor != null)
			advisor.Start();
	}

	TutorialStage NextStage()
	{
		foreach (var stage in _stages)
		{
			if (!stage.IsDone)
				return stage;
		}
		return null;
	}

	void StageFinishedHandler()
	{
		_currentStage = NextStage();
		if (_currentStage != null)
		{
			_currentStage.Start();
			return;
		}

		// The last stage done, the input goes back to the player.
		TutorialScreenManager.Show(TutorialScreenManager.EmptyTutorialScreen);
		if (TutorialFinished != null)
			TutorialFinished();
	}

	void Subscribe()
	{
		if (_subscribed)
			return;
		_subscribed = true;

		foreach (var stage in _stages)
			stage.Finished += StageFinishedHandler;
		PanelManager.Instance.PanelOpened += PanelOpenedHandler;
		PanelManager.Instance.PanelClosed += PanelClosedHandler;
		CoreBase.Game.BuildingManager.QueueChanged += BuildQueueChangedHandler;
		CoreBase.Game.ResearchManager.QueueChanged += ResearchQueueChangedHandler;
		CoreBase.Game.MarchManager.QueueChanged += MarchQueueChangedHandler;
		CoreBase.Game.GameStopped += GameStoppedHandler;
	}

	/// <summary>
	/// A game that stops drops the steps its stage waited for and hands the input back; the next
	/// game's city starts its stage anew.
	/// </summary>
	void GameStoppedHandler()
	{
		_currentStage = null;
		PanelOpened = null;
		PanelClosed = null;
		BuildQueueChanged = null;
		ResearchQueueChanged = null;
		MarchQueueChanged = null;
		TutorialScreenManager.Show(TutorialScreenManager.EmptyTutorialScreen);
	}

	void PanelOpenedHandler(DynamicControl panel)
	{
		if (PanelOpened != null)
			PanelOpened(panel);
	}

	void PanelClosedHandler(DynamicControl panel)
	{
		if (PanelClosed != null)
			PanelClosed(panel);
	}

	void BuildQueueChangedHandler(UpdateTypes type, int cityId, List<string> keys)
	{
		if (BuildQueueChanged != null)
			BuildQueueChanged(type, cityId, keys);
	}

	void ResearchQueueChangedHandler(UpdateTypes type, List<string> keys)
	{
		if (ResearchQueueChanged != null)
			ResearchQueueChanged(type, keys);
	}

	void MarchQueueChangedHandler(UpdateTypes type, int cityId, List<string> keys)
	{
		if (MarchQueueChanged != null)
			MarchQueueChanged(type, cityId, keys);
	}
}
