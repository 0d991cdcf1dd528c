/*
 * Shows the countdown for the suitable alliance battle competition, with a text or caption chosen
 * by its status and the remaining time. CreateControls draws it once and subscribes to
 * CompetitionsManager.UpdateStatus, so each status change redraws it through UpdateView. Clean
 * removes that subscription. FrameUpdate refreshes the time every frame while the user's
 * competitions still hold the timer id.
 */
using EZData;
using Braredex.Vikings.Server.API.Dictionary;
using UnityEngine;

public class WorldAllianceBattleCompetitionTimeEllapsedControl : DynamicControl
{
	/// <summary>
	/// Set by UpdateView. While it is null, FrameUpdate does nothing.
	/// </summary>
	protected CompetitionData _competitionData;

	private readonly EZData.Property<string> _privateTextProperty = new EZData.Property<string>();

	private readonly EZData.Property<string> _privateTimeValueProperty = new EZData.Property<string>();

	private readonly EZData.Property<bool> _privateTimerEnabledProperty = new EZData.Property<bool>();

	private readonly EZData.Property<string> _privateCaptionProperty = new EZData.Property<string>();

	public EZData.Property<string> TextProperty
	{
		get
		{
			return _privateTextProperty;
		}
	}

	public string Text
	{
		get
		{
			return TextProperty.GetValue();
		}
		set
		{
			TextProperty.SetValue(value);
		}
	}

	public EZData.Property<string> TimeValueProperty
	{
		get
		{
			return _privateTimeValueProperty;
		}
	}

	public string TimeValue
	{
		get
		{
			return TimeValueProperty.GetValue();
		}
		set
		{
			TimeValueProperty.SetValue(value);
		}
	}

	public EZData.Property<bool> TimerEnabledProperty
	{
		get
		{
			return _privateTimerEnabledProperty;
		}
	}

	public bool TimerEnabled
	{
		get
		{
			return TimerEnabledProperty.GetValue();
		}
		set
		{
			TimerEnabledProperty.SetValue(value);
		}
	}

	public EZData.Property<string> CaptionProperty
	{
		get
		{
			return _privateCaptionProperty;
		}
	}

	public string Caption
	{
		get
		{
			return CaptionProperty.GetValue();
		}
		set
		{
			CaptionProperty.SetValue(value);
		}
	}

	public WorldAllianceBattleCompetitionTimeEllapsedControl()
		: base("World/KingdomsBattle/WorldKingdomsBattleCompetitionTimeEllapsedControl")
	{
	}

	public override void Clean()
	{
		base.Clean();
		// Unsubscribing keeps the manager from calling back into a cleaned control.
		CoreBase.Game.CompetitionsManager.UpdateStatus -= EventUpdateStatusHandler;
	}

	protected override void CreateControls()
	{
		base.CreateControls();
		UpdateView();
		// Subscribed after the first draw, so later changes arrive as events.
		CoreBase.Game.CompetitionsManager.UpdateStatus += EventUpdateStatusHandler;
	}

	protected override void FrameUpdate()
	{
		base.FrameUpdate();
		// The time refreshes only while the user holds an entry keyed by this competition's
		// TimerId.
		if (!(_competitionData == null) && !(CoreBase.Game.User == null) && CoreBase.Game.User.Competitions != null && CoreBase.Game.User.Competitions.ContainsKey(_competitionData.TimerId))
		{
			TimeValue = Helper.SecondsToString(_competitionData.RemainingTime, " ");
		}
	}

	protected virtual void UpdateView()
	{
		// The competition is fetched again on each call. A null result leaves the earlier texts
		// unchanged.
		_competitionData = AllianceBattleHelper.GetSuitable().Competition;
		if (_competitionData == null)
		{
			return;
		}
		// The timer shows for Active and ReadyForActivation, and is hidden otherwise.
		TimerEnabled = (_competitionData.CompetitionStatus == CompetitionStatus.Active || _competitionData.CompetitionStatus == CompetitionStatus.ReadyForActivation);
		// A completed competition hides the whole control.
		if (_competitionData.CompetitionStatus == CompetitionStatus.Completed)
		{
			Caption = Language.DailyCompetitions_Dialog.CompetitionCompleted;
			Visible = false;
		}
		else if (_competitionData.CompetitionStatus == CompetitionStatus.Active)
		{
			Text = Language.BattleOfClans.ClanBattleWillEndIn;
		}
		else if (_competitionData.CompetitionStatus == CompetitionStatus.ReadyForActivation)
		{
			Text = Language.DailyCompetitions_Dialog.CompetitionWillStartIn;
		}
		if (CoreBase.Game.User != null && CoreBase.Game.User.Competitions != null && CoreBase.Game.User.Competitions.ContainsKey(_competitionData.TimerId))
		{
			TimeValue = Helper.SecondsToString(_competitionData.RemainingTime, " ");
		}
		// The parent panel and the control are refreshed so the new values show at once.
		ParentPanel.Update();
		Update();
	}

	private void EventUpdateStatusHandler(CompetitionData v)
	{
		// The argument is ignored. UpdateView picks the suitable competition itself.
		UpdateView();
	}
}
