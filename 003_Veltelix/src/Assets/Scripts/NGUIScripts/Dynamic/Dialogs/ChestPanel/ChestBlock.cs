/*
 * Shows the daily-bonus chest, either offering the prize or counting down until it is ready.
 * CreateControls stores the current bonus data, follows later bonuses through DailyBonusAdded and
 * calls CheckState. CheckState compares RemainingTime with 0.5 seconds and picks the prize or wait
 * state. In the wait state UpdateTime refreshes the time text and subscribes itself to the Common
 * ChestUpdate event, then drops that subscription once the prize state is reached. Clean also
 * removes it. The public properties are EZData bindings that the prefab's widgets read.
 */
using Assets.Scripts.Data;
using EZData;
using UnityEngine;

namespace Assets.Scripts.NGUIScripts.Dynamic.Dialogs.ChestPanel
{
	public class ChestBlock : DynamicControl
	{
		/// <summary>
		/// Values are cast to int and stored in PrizeState; the checks in UpdateTime and CheckState
		/// compare against these casts.
		/// </summary>
		private enum State
		{
			Undefined,
			PrizeState,
			WaitState
		}

		private readonly Property<UnityEngine.Texture2D> _privatePrizeIconProperty = new Property<UnityEngine.Texture2D>();

		private readonly Property<string> _privatePrizeCountProperty = new Property<string>();

		private readonly Property<string> _privatePrizeTitleProperty = new Property<string>();

		private readonly Property<int> _privatePrizeStateProperty = new Property<int>();

		private readonly Property<string> _privateTimeProperty = new Property<string>();

		private readonly Property<bool> _privatePrizeEnabledProperty = new Property<bool>();

		private DailyBonusData _dailyBonusData;

		/// <summary>
		/// True while UpdateTime is attached to ChestUpdate, so the handler is added at most once
		/// and removed only if it was added.
		/// </summary>
		private bool _updating;

		public ChestBlock() : base("ChestPanel/ChestPanel")
		{}

		public Property<UnityEngine.Texture2D> PrizeIconProperty
		{
			get {
				return this._privatePrizeIconProperty;
			}
		}

		public UnityEngine.Texture2D PrizeIcon
		{
			get
			{
				return this.PrizeIconProperty.GetValue();
			}
			set
			{
				this.PrizeIconProperty.SetValue(value);
			}
		}

		public Property<string> PrizeCountProperty
		{
			get {
				return this._privatePrizeCountProperty;
			}
		}

		public string PrizeCount
		{
			get
			{
				return this.PrizeCountProperty.GetValue();
			}
			set
			{
				this.PrizeCountProperty.SetValue(value);
			}
		}

		public Property<string> PrizeTitleProperty
		{
			get {
				return this._privatePrizeTitleProperty;
			}
		}

		public string PrizeTitle
		{
			get
			{
				return this.PrizeTitleProperty.GetValue();
			}
			set
			{
				this.PrizeTitleProperty.SetValue(value);
			}
		}

		public Property<int> PrizeStateProperty
		{
			get {
				return this._privatePrizeStateProperty;
			}
		}

		public int PrizeState
		{
			get
			{
				return this.PrizeStateProperty.GetValue();
			}
			set
			{
				this.PrizeStateProperty.SetValue(value);
			}
		}

		public Property<string> TimeProperty
		{
			get {
				return this._privateTimeProperty;
			}
		}

		public string Time
		{
			get
			{
				return this.TimeProperty.GetValue();
			}
			set
			{
				this.TimeProperty.SetValue(value);
			}
		}

		public Property<bool> PrizeEnabledProperty
		{
			get {
				return this._privatePrizeEnabledProperty;
			}
		}

		public bool PrizeEnabled
		{
			get
			{
				return this.PrizeEnabledProperty.GetValue();
			}
			set
			{
				this.PrizeEnabledProperty.SetValue(value);
			}
		}

		public override void Clean()
		{
			base.Clean();

			Ngui.gui.Common.ChestUpdate -= UpdateTime;
		}

		protected override void CreateControls()
		{
			base.CreateControls();

		    // Must be set before CheckState, which reads RemainingTime from it.
		    this._dailyBonusData = CoreBase.Game.DailyBonusManager.DailyBonus;
			CoreBase.Game.DailyBonusManager.DailyBonusAdded += DailyBonusAddHandler;
			CheckState();
		}

	    /// <summary>
	    /// Only swaps the reference; the new remaining time is picked up on the next UpdateTime
	    /// tick, not here.
	    /// </summary>
	    private void DailyBonusAddHandler(DailyBonusData data)
	    {
	        this._dailyBonusData = data;
	    }

	    public void GetPrizeClick()
		{
		    // The award is claimed before the panel closes, so the claim runs while this control
		    // is still shown.
		    CoreBase.Game.DailyBonusManager.GetDailyBonuseAward();
			SoundManager.Instance.PlaySoundByName("pick_up_award");
			PanelManager.Back();
		}

		public void CancelClick()
		{
			PanelManager.Back();

			Ngui.gui.Common.CloseChest();
		}

		private void SetState(State state)
		{
			// Set before the switch because WaitState calls UpdateTime, whose CheckState would
			// otherwise still see the old state and call SetState again.
			PrizeState = (int) state;

			switch (state)
			{
				case State.PrizeState:
					// Takes the first entry of the award list keyed by DailyAwardId, read from the
					// manager rather than from _dailyBonusData.
					var award = CoreBase.Game.Dictionary.Awards[CoreBase.Game.DailyBonusManager.DailyBonus.DailyAwardId].List[0];
					
					this.PrizeTitle = award.GetLocalizedDescription();
					this.PrizeCount = Helper.FormatAwardValueWithSeparator(award.Value);
					SetImage(PrizeIconProperty, award.GetIconPath());

					PrizeEnabled = true;
					break;

				case State.WaitState:
					UpdateTime();

					PrizeEnabled = false;
					break;
			}
		}

		private void UpdateTime()
		{
			Time = Helper.SecondsToString(_dailyBonusData.RemainingTime, " ");
			// May switch to the prize state when time runs out, and the else-if below then
			// unsubscribes. Example: RemainingTime 10 gives WaitState and a subscription; a later
			// tick at 0.3 gives PrizeState and removes it.
			CheckState();
			if (PrizeState == (int) State.WaitState && !_updating)
			{
				Ngui.gui.Common.ChestUpdate += UpdateTime;
				_updating = true;
			}
			else if (PrizeState == (int) State.PrizeState && _updating)
			{
				Ngui.gui.Common.ChestUpdate -= UpdateTime;
				_updating = false;
			}
		}

		private void CheckState()
		{
			// With 0.4 seconds left the prize is shown, and with 0.6 the countdown is shown; each
			// branch skips SetState if already in that state.
			if (_dailyBonusData.RemainingTime <= 0.5f && PrizeState != (int) State.PrizeState)
			{
				SetState(State.PrizeState);
			}
			else if (_dailyBonusData.RemainingTime > 0.5f && PrizeState != (int) State.WaitState)
			{
				SetState(State.WaitState);
			}
		}
	}
}
