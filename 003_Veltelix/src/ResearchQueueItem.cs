/*
 * Shows one queued research: its title and icon, the remaining time, the fraction of time elapsed,
 * and buttons to speed it up, finish it free of charge or ask the alliance for help. Texts and the
 * image are set once in CreateControls from the queue data given to the constructor, while
 * FrameUpdate recomputes the timer, the progress and which buttons are available on every frame.
 */
using Data;
using EZData;
using Braredex.Vikings.Server.API.Dictionary;
using UnityEngine;

public class ResearchQueueItem : DynamicControl
{
	/// <summary>
	/// The queue entry this item shows; its QueueKey identifies the entry for every button action.
	/// </summary>
	private readonly ResearchData _rqdata;

	private readonly Property<double> _privateScrollValueProperty = new Property<double>();
	public Property<double> ScrollValueProperty
	{
		get { return _privateScrollValueProperty; }
	}
	public double ScrollValue
	{
		get { return ScrollValueProperty.GetValue(); }
		set { ScrollValueProperty.SetValue(value); }
	}

	private readonly Property<string> _privateProgressValueProperty = new Property<string>();
	public Property<string> ProgressValueProperty
	{
		get { return _privateProgressValueProperty; }
	}
	public string ProgressValue
	{
		get { return ProgressValueProperty.GetValue(); }
		set { ProgressValueProperty.SetValue(value); }
	}

	private readonly Property<string> _privateSpeedUpBtnTextProperty = new Property<string>();
	public Property<string> SpeedUpBtnTextProperty
	{
		get { return _privateSpeedUpBtnTextProperty; }
	}
	public string SpeedUpBtnText
	{
		get { return SpeedUpBtnTextProperty.GetValue(); }
		set { SpeedUpBtnTextProperty.SetValue(value); }
	}

	private readonly Property<string> _privateResearchTitleProperty = new Property<string>();
	public Property<string> ResearchTitleProperty
	{
		get { return _privateResearchTitleProperty; }
	}
	public string ResearchTitle
	{
		get { return ResearchTitleProperty.GetValue(); }
		set { ResearchTitleProperty.SetValue(value); }
	}

	private readonly Property<Texture2D> _privateCurrentResearchImageProperty = new Property<Texture2D>();
	public Property<Texture2D> CurrentResearchImageProperty
	{
		get { return _privateCurrentResearchImageProperty; }
	}
	public Texture2D CurrentResearchImage
	{
		get { return CurrentResearchImageProperty.GetValue(); }
		set { CurrentResearchImageProperty.SetValue(value); }
	}

	private readonly Property<bool> _privateHelpEnabledProperty = new Property<bool>();
	public Property<bool> HelpEnabledProperty
	{
		get { return _privateHelpEnabledProperty; }
	}
	public bool HelpEnabled
	{
		get { return HelpEnabledProperty.GetValue(); }
		set { HelpEnabledProperty.SetValue(value); }
	}

	private readonly Property<string> _privateFreeSpeedUpBtnTextProperty = new Property<string>();
	public Property<string> FreeSpeedUpBtnTextProperty
	{
		get { return _privateFreeSpeedUpBtnTextProperty; }
	}
	public string FreeSpeedUpBtnText
	{
		get { return FreeSpeedUpBtnTextProperty.GetValue(); }
		set { FreeSpeedUpBtnTextProperty.SetValue(value); }
	}

	private readonly Property<bool> _privateFreeSpeedupEnabledProperty = new Property<bool>();
	public Property<bool> FreeSpeedupEnabledProperty
	{
		get { return _privateFreeSpeedupEnabledProperty; }
	}
	public bool FreeSpeedupEnabled
	{
		get { return FreeSpeedupEnabledProperty.GetValue(); }
		set { FreeSpeedupEnabledProperty.SetValue(value); }
	}

	public ResearchQueueItem(ResearchData rqdata) : base("Research/ResearchQueueItem")
	{
		_rqdata = rqdata;
	}

	public void SpeedUpBtnClick()
	{
		if (_rqdata == null)
		{
			return;
		}

		// Alliance research and personal research open different speed-up panels for the same
		// queue key.
		if (_rqdata.IsAllianceResearch)
		{
			PanelManager.ShowAllianceResearchSpeedup(_rqdata.QueueKey);
		}
		else
		{
			PanelManager.ShowResearchSpeedup(_rqdata.QueueKey);
		}
	}

	public void FreeSpeedUpBtnClick()
	{
		// Free completion is requested from the server only when the entry allows free
		// acceleration.
		if (_rqdata == null || _rqdata.FreeAccelerateDisabled())
		{
			return;
		}
		CoreBase.Server.Research.Complete(_rqdata.QueueKey);
	}

	public void HelpClick()
	{
		CoreBase.Server.Alliance.RequestResearchHelp(_rqdata.QueueKey);
	}

	protected override void CreateControls()
	{
		base.CreateControls();
		SpeedUpBtnText = Language.Common.SpeedUp;
		FreeSpeedUpBtnText = Language.Common.FreeOfCharge;
		// Alliance research takes its name and icon from the alliance tables keyed by
		// AllianceResearchType; personal research uses Type.
		ResearchTitle = _rqdata.IsAllianceResearch
			? Language.ClanCity.Research_Name[(int)_rqdata.Research.AllianceResearchType]
			: Language.Researches.Name[(int)_rqdata.Research.Type];

		SetImage(CurrentResearchImageProperty,
			_rqdata.IsAllianceResearch
				? DataHelper.GetResearchIcon(CoreBase.Game.Dictionary.AllianceResearches[_rqdata.Research.AllianceResearchType])
				: DataHelper.GetResearchIcon(CoreBase.Game.Dictionary.Research[_rqdata.Research.Type]));
	}

	protected override void FrameUpdate()
	{
		base.FrameUpdate();
		// Skips the frame until the game and the user exist.
		if (_rqdata == null || CoreBase.Game == null || CoreBase.Game.User == null)
		{
			return;
		}

		// Free speed-up applies only to personal research whose remaining time is below the free
		// threshold; with a 300 second threshold, 299 seconds left enables it.
		FreeSpeedupEnabled = !_rqdata.IsAllianceResearch &&
		                     _rqdata.RemainingTime < DataHelper.GetFreeSpeedupSeconds(FreeSpeedupProcessType.Research);

		// Help is offered only for personal research that cannot be finished for free, when the
		// user belongs to an alliance with a positive id and has no help request for this queue
		// key yet.
		HelpEnabled = !_rqdata.IsAllianceResearch &&
		              !FreeSpeedupEnabled &&
		              CoreBase.Game.User.Alliance != null &&
		              CoreBase.Game.User.Alliance.Id > 0 &&
		              !CoreBase.Game.User.ContainsUserHelpRequest(HelpType.Research, _rqdata.QueueKey);

		ProgressValue = Helper.SecondsToString(_rqdata.RemainingTime);
		// Elapsed fraction of the total time: a total of 100 with 25 remaining gives 0.75.
		ScrollValue = (_rqdata.TotalTime - _rqdata.RemainingTime) / _rqdata.TotalTime;
	}
}
