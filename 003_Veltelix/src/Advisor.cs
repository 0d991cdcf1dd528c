using System.Collections.Generic;
using Braredex.Vikings.Server.API.Dictionary;
using UnityEngine;

/// <summary>
/// Base of the advisors: short guided tours the game starts through
/// TutorialManager.SetActiveAdvisor. A started advisor hears the panels that open and close, the
/// switches of view, the back key and the changes of buildings and research, until it stops; it
/// points the player at TargetWidget (a control on a panel) or TargetView (a building in the
/// city).
/// </summary>
public abstract class Advisor
{
	UIWidget _targetWidget;

	/// <summary>
	/// The depth just above the target widget, from which the advisor lays its own widgets.
	/// </summary>
	protected int _cachedDepth;

	/// <summary>
	/// The scroll the target lies in; the pointer stays within it.
	/// </summary>
	protected Scroll boundingScroll;

	/// <summary>
	/// With isForceArrowDirection set the pointer turns to ArrowDirection instead of its own
	/// choice.
	/// </summary>
	public bool isForceArrowDirection;

	public Vector3 ArrowDirection;

	protected event ParameterHandler<DynamicControl> PanelOpened;

	protected event ParameterHandler<DynamicControl> PanelClosed;

	protected event EmptyHandler ViewChanged;

	protected event EmptyHandler BackPressed;

	protected event Parameter3Handler<UpdateTypes, int, List<string>> BuildQueueChanged;

	protected event Parameter3Handler<UpdateTypes, int, List<string>> BuildingManagerChanged;

	protected event Parameter2Handler<UpdateTypes, List<string>> ResearchQueueChanged;

	protected event Parameter2Handler<UpdateTypes, List<ResearchType>> ResearchChanged;

	public bool IsActive { get; private set; }

	protected static User User
	{
		get { return CoreBase.Game.User; }
	}

	public UIWidget TargetWidget
	{
		get { return _targetWidget; }
		set
		{
			_targetWidget = value;
			if (value != null)
				_cachedDepth = value.depth + 1;
			else
			{
				boundingScroll = null;
				isForceArrowDirection = false;
			}
		}
	}

	public BuildingView TargetView { get; set; }

	public virtual void Start()
	{
		IsActive = true;
		PanelManager.Instance.PanelOpened += InternalPanelOpenedHandler;
		PanelManager.Instance.PanelClosed += InternalPanelClosedHandler;
		PanelManager.Instance.BackPressed += InternalBackPressedHandler;
		ViewSwitcher.Instance.Changed += InternalViewChangedHandler;
		CoreBase.Game.BuildingManager.QueueChanged += InternalBuildQueueChangedHandler;
		CoreBase.Game.BuildingManager.Changed += InternalBuildingChangedHandler;
		CoreBase.Game.ResearchManager.QueueChanged += InternalResearchQueueChangedHandler;
		CoreBase.Game.ResearchManager.Changed += InternalResearchChangedHandler;
	}

	public virtual void Stop()
	{
		IsActive = false;
		PanelManager.Instance.PanelOpened -= InternalPanelOpenedHandler;
		PanelManager.Instance.PanelClosed -= InternalPanelClosedHandler;
		PanelManager.Instance.BackPressed -= InternalBackPressedHandler;
		ViewSwitcher.Instance.Changed -= InternalViewChangedHandler;
		CoreBase.Game.BuildingManager.QueueChanged -= InternalBuildQueueChangedHandler;
		CoreBase.Game.BuildingManager.Changed -= InternalBuildingChangedHandler;
		CoreBase.Game.ResearchManager.QueueChanged -= InternalResearchQueueChangedHandler;
		CoreBase.Game.ResearchManager.Changed -= InternalResearchChangedHandler;
		TargetWidget = null;
		TargetView = null;
	}

	protected virtual void InternalPanelOpenedHandler(DynamicControl panel)
	{
		if (PanelOpened != null)
			PanelOpened(panel);
	}

	protected virtual void InternalPanelClosedHandler(DynamicControl panel)
	{
		if (PanelClosed != null)
			PanelClosed(panel);
	}

	void InternalViewChangedHandler()
	{
		if (ViewChanged != null)
			ViewChanged();
	}

	void InternalBackPressedHandler()
	{
		if (BackPressed != null)
			BackPressed();
	}

	void InternalBuildQueueChangedHandler(UpdateTypes type, int cityId, List<string> keys)
	{
		if (BuildQueueChanged != null)
			BuildQueueChanged(type, cityId, keys);
	}

	void InternalBuildingChangedHandler(UpdateTypes type, int cityId, List<string> keys)
	{
		if (BuildingManagerChanged != null)
			BuildingManagerChanged(type, cityId, keys);
	}

	void InternalResearchQueueChangedHandler(UpdateTypes type, List<string> keys)
	{
		if (ResearchQueueChanged != null)
			ResearchQueueChanged(type, keys);
	}

	void InternalResearchChangedHandler(UpdateTypes type, List<ResearchType> researches)
	{
		if (ResearchChanged != null)
			ResearchChanged(type, researches);
	}
}
