/*
 * Shows the top row of an assault's details and drives its start, cancel, speed-up and info
 * buttons. An AssaultStartChecker built in the constructor reports changes through
 * CheckerChangeHandler, which copies its state into the EZData properties the view binds to. The
 * info buttons ask EnemyManager for player statistics and listen to StatisticReceived, keeping
 * only the reply for the last asked user. Clean disposes the checker and drops that subscription.
 */
using System;

public class AssaultDetailsListTopItem : AssaultListItem
{
		/// <summary>
		/// showButtons picks the prefab: with buttons it loads "Assault/AssaultDetailsListTopItem",
		/// without them prefabWoButtons. AssaultDetailsPanel passes true only when the current user
		/// created the assault.
		/// </summary>
		public AssaultDetailsListTopItem (AssaultData assaultData, bool showButtons, string prefabWoButtons = "Assault/AssaultListItem") : base (assaultData, showButtons ? "Assault/AssaultDetailsListTopItem" : prefabWoButtons)
		{
				// CheckerChangeHandler is the checker's change callback and is the only place the
				// bound properties get their start state.
				_checker = new AssaultStartChecker (_assaultData, new EmptyHandler (CheckerChangeHandler));
		}

		private AssaultStartChecker _checker;

		// The player whose statistics were asked for last.
		private int _statisticUserId;

		public EZData.Property<bool> CanStartProperty { get { return _privateCanStartProperty; } }

		public bool CanStart
		{
				get { return CanStartProperty.GetValue (); }
				set { CanStartProperty.SetValue (value); }
		}

		public EZData.Property<bool> IsAttackStartedProperty { get { return _privateIsAttackStartedProperty; } }

		public bool IsAttackStarted
		{
				get { return IsAttackStartedProperty.GetValue (); }
				set { IsAttackStartedProperty.SetValue (value); }
		}

		public EZData.Property<string> StartInfoProperty { get { return _privateStartInfoProperty; } }

		public string StartInfo
		{
				get { return StartInfoProperty.GetValue (); }
				set { StartInfoProperty.SetValue (value); }
		}

		public EZData.Property<string> NeedUtintsToStartProperty { get { return _privateNeedUtintsToStartProperty; } }

		public string NeedUtintsToStart
		{
				get { return NeedUtintsToStartProperty.GetValue (); }
				set { NeedUtintsToStartProperty.SetValue (value); }
		}

		public EZData.Property<bool> InfoBtnVisibleProperty { get { return _privateInfoBtnVisibleProperty; } }

		private readonly EZData.Property<bool> _privateCanStartProperty = new EZData.Property<bool> ();
		private readonly EZData.Property<bool> _privateIsAttackStartedProperty = new EZData.Property<bool> ();
		private readonly EZData.Property<string> _privateStartInfoProperty = new EZData.Property<string> ();
		private readonly EZData.Property<string> _privateNeedUtintsToStartProperty = new EZData.Property<string> ();
		private readonly EZData.Property<bool> _privateInfoBtnVisibleProperty = new EZData.Property<bool> ();

		public bool InfoBtnVisible
		{
				get { return InfoBtnVisibleProperty.GetValue (); }
				set { InfoBtnVisibleProperty.SetValue (value); }
		}

		#region OVERRIDED METHODS
		/// <summary>
		/// Empty overrides, so this item adds no behaviour of its own on press start or end.
		/// </summary>
		public override void PressStart()
		{
		}

		public override void PressEnd()
		{
		}

		public void StartClick ()
		{
				// A troop below MaxUnits goes through the start dialog first; a full one starts at
				// once. With MaxUnits 50, 40 units in the city opens the dialog, while 50 calls
				// Start.
				if (_checker.CurrentUnitsInCity < _checker.AssaultData.MaxUnits)
				{
						PanelManager.OpenAssaultStartDialog (_assaultData);
				}
				else
				{
						_checker.Start ();
				}
		}

		public void CancelClick ()
		{
				// Yes runs CancelAssault, and No just closes the alert with PanelManager.Back.
				PanelManager.OpenAlertDialog (Language.Message.Attention, Language.Message.AreYouSureCancelTheOnslaught, CancelAssault, Language.Common.Yes, PanelManager.Back, Language.Common.Noo, false);
		}

		public override void Clean()
		{
				base.Clean();
				_checker.Dispose();

				// Removes the statistics subscription in case a requested reply never came back
				// before the item was cleaned.
				CoreBase.Game.EnemyManager.StatisticReceived -= EnemyManager_StatisticReceived;
		}

		public void SpeedClick ()
		{
				PanelManager.ShowMarchSpeedup (CoreBase.Game.User.CurrentCityId, _assaultData.Key);
		}

		protected override void CreateControls ()
		{
				base.CreateControls ();

				InfoBtnVisible = true;
				// Refreshes the checker now that the controls exist.
				_checker.Update ();
		}

		public void LeftInfoBtnClick ()
		{
				RequestStatistic (_assaultData.UserCreator.Id);
		}

		public void RightInfoBtnClick ()
		{
				var location = _assaultData.UserDestination.Location;

				// A wonder destination has no player behind it, so its own panel is shown instead
				// of statistics. Wonder types other than these two do nothing.
				if (location.IsWonder)
				{
						switch (location.Type)
						{
								case Braredex.Vikings.Server.API.Dictionary.LocationType.WorldThrone:
										PanelManager.ShowWorldThronePanel (null);

										break;
								case Braredex.Vikings.Server.API.Dictionary.LocationType.WorldWonder:
										// Point.Z is the kingdom of the wonder.
										PanelManager.ShowWorldWonderPanel (null, _assaultData.UserDestination.Location.Point.Z);

										break;
						}
				}
				else
				{
						// An ordinary destination shows the defending player's statistics.
						RequestStatistic (_assaultData.UserDestination.Id);
				}
		}
		#endregion

		#region Methods

		private void RequestStatistic (int userId)
		{
				// Subscribing before the request means a reply raised during the call is not
				// missed; the handler unsubscribes itself on this user's reply, so it opens one panel.
				_statisticUserId = userId;
				CoreBase.Game.EnemyManager.StatisticReceived += EnemyManager_StatisticReceived;
				CoreBase.Game.EnemyManager.RequestStatistic (userId);
		}

		protected override void InitIsAvailable ()
		{
				// This item is never marked as not available.
				NotAvailable = false;
		}

		protected virtual string FormatUnitsCount (int count)
		{
				// Wraps the number, with thousands separators, in bold and colour tags for the
				// label markup.
				return string.Format ("[b][8E0802]{0}[-][/b]", Helper.FormatNumberWithSeparator (count));
		}

		protected virtual void CheckerChangeHandler ()
		{
				IsAttackStarted = _checker.IsAttackStarted;

				// Once the attack has started, the unit count, start flag and start text keep
				// their last values.
				if (IsAttackStarted)
						return;

				// Past the threshold the checker's need is negative: none are needed.
				NeedUtintsToStart = FormatUnitsCount (System.Math.Max (0, _checker.NeedUtintsToStart));

				CanStart = _checker.CanStart;

				if (CanStart)
				{
						// A startable troop below MaxUnits gets the "incomplete structure" text; a
						// full one gets the "troop formed" text.
						StartInfo = _checker.CurrentUnitsInCity < _checker.AssaultData.MaxUnits ? Language.OnslaughtMoreDetailed_Dialog.AvailableStormIncompleteStructure : Language.OnslaughtMoreDetailed_Dialog.AnOnslaughtTroopHasBeenFormed;
				}
				else
				{
						// Here the need is passed as the checker gives it, without the clamp to
						// zero used above.
						StartInfo = string.Format (Language.OnslaughtMoreDetailed_Dialog.ToStartOnslaunghtNeedWarriors, FormatUnitsCount (_checker.NeedUtintsToStart));
				}
		}

		private void CancelAssault ()
		{
				// Closes the confirmation alert before the cancel request is sent.
				PanelManager.Back ();
				CoreBase.Server.Assault.CancelAssault (_assaultData.Id, CoreBase.Game.User.CurrentCityId);
		}

		private void EnemyManager_StatisticReceived (Data.UserStatistic v)
		{
				// Statistics of other players, asked for elsewhere, are not this item's.
				if (v.User.Id != _statisticUserId)
						return;

				CoreBase.Game.EnemyManager.StatisticReceived -= EnemyManager_StatisticReceived;

				PanelManager.ShowEnemyPlayerPanel (v, EnemyPlayerPanel.EnemyPlayerPanelTab.Info);
		}
		#endregion
}
