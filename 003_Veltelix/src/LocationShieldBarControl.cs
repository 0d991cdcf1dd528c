/*
 * Drives the progress bar for a location being mined by a march. It turns the march's remaining
 * and total time into a fill fraction, a resource count and a time string, and adds a second fill
 * for the protection shield boost when one is active. CreateControls builds a hint for the
 * competition bonus badge and subscribes to competition changes, and Clean must undo both.
 * UpdateData runs on every control update and on every frame, so the bound properties follow the
 * clock.
 */
using System;
using EZData;
using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;

public class LocationShieldBarControl : MarchControl
{
	public LocationShieldBarControl(Data.MarchBaseData march) : base(march, "World/LocationShield/LocationShieldBarControl")
	{
	}

	public Property<int> CurrentResourcesProperty
	{
		get
		{
			return this._privateCurrentResourcesProperty;
		}
	}

	public int CurrentResources
	{
		get
		{
			return this.CurrentResourcesProperty.GetValue();
		}
		set
		{
			this.CurrentResourcesProperty.SetValue(value);
		}
	}

	public Property<int> MaxResourcesProperty
	{
		get
		{
			return this._privateMaxResourcesProperty;
		}
	}

	public int MaxResources
	{
		get
		{
			return this.MaxResourcesProperty.GetValue();
		}
		set
		{
			this.MaxResourcesProperty.SetValue(value);
		}
	}

	public Property<double> SliderValueProperty
	{
		get
		{
			return this._privateSliderValueProperty;
		}
	}

	public double SliderValue
	{
		get
		{
			return this.SliderValueProperty.GetValue();
		}
		set
		{
			this.SliderValueProperty.SetValue(value);
		}
	}

	public Property<string> TimeTextProperty
	{
		get
		{
			return this._privateTimeTextProperty;
		}
	}

	public string TimeText
	{
		get
		{
			return this.TimeTextProperty.GetValue();
		}
		set
		{
			this.TimeTextProperty.SetValue(value);
		}
	}

	public Property<HintTargetContext> CompetitionBonusTimeProperty
	{
		get
		{
			return this._privateCompetitionBonusTimeProperty;
		}
	}

	public HintTargetContext CompetitionBonusTime
	{
		get
		{
			return this.CompetitionBonusTimeProperty.GetValue();
		}
	}

	public Property<string> CompetitionBonusTimeValueProperty
	{
		get
		{
			return this._privateCompetitionBonusTimeValueProperty;
		}
	}

	public string CompetitionBonusTimeValue
	{
		get
		{
			return this.CompetitionBonusTimeValueProperty.GetValue();
		}
		set
		{
			this.CompetitionBonusTimeValueProperty.SetValue(value);
		}
	}

	public Property<double> ShieldValueProperty
	{
		get
		{
			return this._privateShieldValueProperty;
		}
	}

	public double ShieldValue
	{
		get
		{
			return this.ShieldValueProperty.GetValue();
		}
		set
		{
			this.ShieldValueProperty.SetValue(value);
		}
	}

	public Property<string> ShieldStatusProperty
	{
		get
		{
			return this._privateShieldStatusProperty;
		}
	}

	public string ShieldStatus
	{
		get
		{
			return this.ShieldStatusProperty.GetValue();
		}
		set
		{
			this.ShieldStatusProperty.SetValue(value);
		}
	}

	public Property<string> ShieldTimeProperty
	{
		get
		{
			return this._privateShieldTimeProperty;
		}
	}

	public string ShieldTime
	{
		get
		{
			return this.ShieldTimeProperty.GetValue();
		}
		set
		{
			this.ShieldTimeProperty.SetValue(value);
		}
	}

	/// <summary>
	/// Removes the handler added in CreateControls; otherwise the competitions manager's event
	/// would keep a reference to this cleaned control and keep calling it.
	/// </summary>
	public override void Clean()
	{
		base.Clean();
		this._hint.Clean();
		CoreBase.Game.CompetitionsManager.Changed -= this.CompetitionsChangedHandler;
	}

	protected override void CreateControls()
	{
		base.CreateControls();
		// The hint is parented to the parent control's instance. The bonus badge is registered as
		// its target, and clicking the badge fills the hint text through HintClickHandler.
		this._hint = new HintControl(Parent.Instance, 50);
		this.CompetitionBonusTime.Register(this._hint, this, new Action(this.HintClickHandler), null, 5f, 1, -1);
		// The bonus is read once before subscribing, so the badge is correct even if no
		// competition change ever fires.
		this.UpdateCompetitionBonus();
		CoreBase.Game.CompetitionsManager.Changed += this.CompetitionsChangedHandler;
	}

	protected override void UpdateControls()
	{
		base.UpdateControls();
		this.UpdateData();
	}

	/// <summary>
	/// The data is refreshed every frame as well as in UpdateControls, so the bar and the time text
	/// move while the march runs.
	/// </summary>
	protected override void FrameUpdate()
	{
		base.FrameUpdate();
		this.UpdateData();
	}

	/// <summary>
	/// Virtual so subclasses can format the remaining time differently; the base passes a space as
	/// the separator argument.
	/// </summary>
	protected virtual void SetTimeText(double remainingTime)
	{
		this.TimeText = Helper.SecondsToString(remainingTime, " ");
	}

	private void UpdateData()
	{
		if (this.March == null)
		{
			return;
		}
		double num = this.March.RemainingTime;
		// Remaining time is clamped at zero so an overdue march gives a full bar rather than a
		// value above 1.
		if (num < 0.0)
		{
			num = 0.0;
		}
		// Example: TotalTime 100 and RemainingTime 40 give SliderValue 0.6. With MiningCapacity
		// 1000, CurrentResources becomes 600, and the int cast truncates any fraction.
		this.SliderValue = (this.March.TotalTime - num) / this.March.TotalTime;
		// The status starts as production in progress and is overwritten below, depending on the
		// shield boost.
		this.ShieldStatus = Language.Locations_Dialog.ResourceProductionInProgress;
		this.CurrentResources = (int)(this.SliderValue * this.March.MiningCapacity);
		if (Helper.HasBoost(this.March.Boosts, BoostType.ProtectionShield))
		{
			this.ShieldStatus = Language.ScannerSchild.LocationProtected;
			this.ShieldTime = Helper.SecondsToString(this.March.Boosts[BoostType.ProtectionShield].RemainingTime, " ");
			// The shield fill covers elapsed time plus the shield's remaining time, so it runs
			// ahead of the production fill. Continuing the example with 30 seconds of shield left:
			// (100 - 40 + 30) / 100 = 0.9. The value goes above 1 when the shield outlasts the
			// march.
			this.ShieldValue = (this.March.TotalTime - num + this.March.Boosts[BoostType.ProtectionShield].RemainingTime) / this.March.TotalTime;
		}
		else
		{
			// Without the shield boost, the shield fill, the timer and the status are reset to the
			// unprotected state on every update.
			this.ShieldValue = 0.0;
			this.ShieldTime = Helper.SecondsToString(0.0, " ");
			this.ShieldStatus = Language.ScannerSchild.LocationNotSecure;
		}
		this.MaxResources = this.March.MiningCapacity;
		this.SetTimeText(num);
	}

	private void UpdateCompetitionBonus()
	{
		// Gold locations never get the plundering-time bonus, so the value is forced to 0 there.
		this._competitionMiningSpeed = (DataHelper.IsGoldLocation(this.March.Location.Type) ? 0 : CoreBase.Game.CompetitionsManager.GetCurrentAndEqualBonusesValue(BonusType.CompetitionBonusReducePlunderingTimeGB));
		// The badge shows only after the forced tutorial is finished and only while the bonus is
		// positive.
		this.CompetitionBonusTime.Enabled = (TutorialManager.Instance.ForceTutorialFinished && this._competitionMiningSpeed > 0);
		// Example: a bonus of 15 is shown as "-" followed by the result of FormatPercent("15").
		this.CompetitionBonusTimeValue = string.Format("-{0}", Helper.FormatPercent(this._competitionMiningSpeed.ToString()));
	}

	private void CompetitionsChangedHandler()
	{
		this.UpdateCompetitionBonus();
	}

	private void HintClickHandler()
	{
		PanelData panelData = new PanelData();
		// Language.Common.TimeDicreasedOn serves as the format string, and the colour-tagged
		// percent is substituted into its placeholder.
		panelData.Set("text", string.Format("[FFE49C]" + Language.Common.TimeDicreasedOn, "[-][FEDF03]" + Helper.FormatPercent(this._competitionMiningSpeed.ToString()) + "[-]"));
		this._hint.SetData(panelData);
	}

	/// <summary>
	/// Holds the last bonus value set by UpdateCompetitionBonus; the hint text reuses it so the
	/// badge and the hint agree.
	/// </summary>
	private int _competitionMiningSpeed;

	private HintControl _hint;

	private readonly Property<int> _privateCurrentResourcesProperty = new Property<int>();

	private readonly Property<int> _privateMaxResourcesProperty = new Property<int>();

	private readonly Property<double> _privateSliderValueProperty = new Property<double>();

	private readonly Property<string> _privateTimeTextProperty = new Property<string>();

	/// <summary>
	/// Starts as a HintTargetContext built with false; the Register call in CreateControls attaches
	/// it to the hint.
	/// </summary>
	private readonly Property<HintTargetContext> _privateCompetitionBonusTimeProperty = new Property<HintTargetContext>(new HintTargetContext(false));

	private readonly Property<string> _privateCompetitionBonusTimeValueProperty = new Property<string>();

	private readonly Property<double> _privateShieldValueProperty = new Property<double>();

	private readonly Property<string> _privateShieldStatusProperty = new Property<string>();

	private readonly Property<string> _privateShieldTimeProperty = new Property<string>();
}
