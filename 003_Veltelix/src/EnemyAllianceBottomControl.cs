/*
 * Bottom action bar shown on another alliance's page, with buttons to join or send a request, to
 * write to the leader and, in the kingdom-jump prefab, to go to the enemy kingdom. The prefab is
 * chosen before construction from the state of the current alliance battle. CreateControls sets
 * the button texts and the write and request flags, and when the user has no alliance it asks the
 * server for the user's requests. UserRequestsInfoHandler then recomputes both flags from the
 * reply. RequestsChangedHandler asks again whenever the alliance manager reports a change, and
 * Clean removes both subscriptions.
 */
using System;
using Data;
using EZData;
using Braredex.Vikings.Server.API;

public class EnemyAllianceBottomControl : DynamicControl
{
	protected readonly AllianceData _allianceData;

	private readonly Property<string> _privateEnterAllianceBtnTextProperty = new Property<string>();
	private readonly Property<string> _privateEnterKingdomBtnTextProperty = new Property<string>();
	private readonly Property<string> _privateWriteLeaderBtnTextProperty = new Property<string>();
	private readonly Property<bool> _privateCanWriteProperty = new Property<bool>();
	private readonly Property<bool> _privateCanSendRequestProperty = new Property<bool>();

	public Property<string> EnterAllianceBtnTextProperty
	{
		get { return _privateEnterAllianceBtnTextProperty; }
	}

	public string EnterAllianceBtnText
	{
		get { return EnterAllianceBtnTextProperty.GetValue(); }
		set { EnterAllianceBtnTextProperty.SetValue(value); }
	}

	public Property<string> EnterKingdomBtnTextProperty
	{
		get { return _privateEnterKingdomBtnTextProperty; }
	}

	public string EnterKingdomBtnText
	{
		get { return EnterKingdomBtnTextProperty.GetValue(); }
		set { EnterKingdomBtnTextProperty.SetValue(value); }
	}

	public Property<string> WriteLeaderBtnTextProperty
	{
		get { return _privateWriteLeaderBtnTextProperty; }
	}

	public string WriteLeaderBtnText
	{
		get { return WriteLeaderBtnTextProperty.GetValue(); }
		set { WriteLeaderBtnTextProperty.SetValue(value); }
	}

	public Property<bool> CanWriteProperty
	{
		get { return _privateCanWriteProperty; }
	}

	public bool CanWrite
	{
		get { return CanWriteProperty.GetValue(); }
		set { CanWriteProperty.SetValue(value); }
	}

	public Property<bool> CanSendRequestProperty
	{
		get { return _privateCanSendRequestProperty; }
	}

	public bool CanSendRequest
	{
		get { return CanSendRequestProperty.GetValue(); }
		set { CanSendRequestProperty.SetValue(value); }
	}

	public EnemyAllianceBottomControl(AllianceData allianceData)
		: base(GetBottomControlPrefab(allianceData))
	{
		_allianceData = allianceData;
	}

	public void EnterAllianceBtnClick()
	{
		var userAlliance = CoreBase.Game.User.Alliance;
		if (userAlliance != null)
		{
			if (userAlliance.Id != _allianceData.Id)
			{
				PanelManager.OpenAlertDialog(Language.Message.Warnings, string.Format(Language.Message.YouCantBeInSeveralClansAtTheSameTimeToJoinThisClanYouHaveToLeave, "[" + userAlliance.Tag + "] " + userAlliance.Name), PanelManager.Back, Language.Common.Close);
			}
			else
			{
				PanelManager.OpenAlertDialog(Language.Message.Warnings, Language.Message.YouAreAlreadyInThisClan, PanelManager.Back, Language.Common.Close);
			}
		}
		else
		{
			// The alliance counts as full only when the member count equals the maximum exactly.
			if (_allianceData.MembersCount == _allianceData.MaxMembers)
			{
				PanelManager.OpenAlertDialog(Language.Alliance_PlayerNotIn_Dialog.ClanIsFull, Language.Message.Warnings[38], PanelManager.Back, Language.Common.Close);
			}
			else
			{
				// Turns the request button off as soon as a request is sent;
				// UserRequestsInfoHandler recomputes it on the next reply. The sound plays only
				// for free-entry alliances, but the request is sent for every status.
				CanSendRequest = false;
				if (_allianceData.AllianceStatus == AllianceStatusType.FreeEntry)
				{
					SoundManager.Instance.PlaySoundByName("send_app_alliance");
				}
				CoreBase.Server.Alliance.SendRequestToAlliance(_allianceData.Id, Language.Types_Of_System_Messages.Message[13]);
			}
		}
	}

	public void EnterKingdomBtnClick()
	{
		// Does nothing unless a suitable alliance battle is active.
		if (AllianceBattleHelper.GetSuitable().IsActive())
		{
			CoreBase.Game.KingdomManager.NavigateToLocation(new Point(256, 512, AllianceBattleHelper.GetSuitable().EnemyKingdomId));
		}
	}

	public void WriteLeaderBtnClick()
	{
		if (!CanWrite)
			return;
		SoundManager.Instance.PlaySoundByName("click_base");
		var parameters = new PanelData();
		parameters.Set("leader", _allianceData.Leader);
		PanelManager.Instance.OpenPanel(IoCSetup.ResolveType<EnemyAllianceLeaderWriteMailPanel>(), parameters);
	}

	/// <summary>
	/// Static because it runs inside the base-constructor call, before _allianceData is assigned.
	/// The jump prefab is chosen only when a battle is active, its enemy kingdom id is non-zero and
	/// its enemy alliance id equals this alliance's id.
	/// </summary>
	private static string GetBottomControlPrefab(AllianceData allianceData)
	{
		return (AllianceBattleHelper.GetSuitable().IsActive() && (AllianceBattleHelper.GetSuitable().EnemyKingdomId != 0) && (AllianceBattleHelper.GetSuitable().EnemyAllianceId == allianceData.Id)) ? "AlliancePanel/EnemyAllianceKingdomJumpBottomControl" : "AlliancePanel/EnemyAllianceBottomControl";
	}

	public override void Clean()
	{
		base.Clean();
		CoreBase.Server.Alliance.RequestsInfo -= UserRequestsInfoHandler;
		CoreBase.Game.AllianceManager.RequestsChanged -= RequestsChangedHandler;
	}

	protected override void CreateControls()
	{
		base.CreateControls();
		EnterAllianceBtnText = (_allianceData.AllianceStatus == AllianceStatusType.ByInvitation) ? Language.Common.JoinClan : Language.Common.SendRequest;
		WriteLeaderBtnText = Language.Common.WriteToLeader;
		// Writing is blocked only for a user who is in an alliance and is this alliance's leader.
		CanWrite = (CoreBase.Game.User.Alliance == null) || !(_allianceData.Leader.Id == CoreBase.Game.User.Id);
		CoreBase.Server.Alliance.RequestsInfo += UserRequestsInfoHandler;
		CoreBase.Game.AllianceManager.RequestsChanged += RequestsChangedHandler;
		// Kingdom check. The leader's kingdom comes from the Z of the phantom city point if there
		// is one, and from Location.KingdomId otherwise. It must match the user's current city
		// kingdom and, when the user's city has a phantom, that phantom's Z as well. On a mismatch
		// requests stay off and the server is not queried.
		if (_allianceData.Leader.CityPhantom != null)
		{
			if ((CoreBase.Game.User.CurrentCity.CityPhantom != null && _allianceData.Leader.CityPhantom.Point.Z != CoreBase.Game.User.CurrentCity.CityPhantom.Point.Z) || _allianceData.Leader.CityPhantom.Point.Z != CoreBase.Game.User.CurrentCity.KingdomId)
			{
				CanSendRequest = false;
				return;
			}
		}
		else if ((CoreBase.Game.User.CurrentCity.CityPhantom != null && _allianceData.Leader.Location.KingdomId != CoreBase.Game.User.CurrentCity.CityPhantom.Point.Z) || _allianceData.Leader.Location.KingdomId != CoreBase.Game.User.CurrentCity.KingdomId)
		{
			CanSendRequest = false;
			return;
		}
		// A user without an alliance cannot send until UserRequestsInfoHandler has checked the
		// pending requests. A user in an alliance can send unless it is this alliance.
		if (CoreBase.Game.User.Alliance == null)
		{
			CanSendRequest = false;
			CoreBase.Server.Alliance.GetUserRequests();
		}
		else
		{
			CanSendRequest = !(_allianceData.Id == CoreBase.Game.User.Alliance.Id);
		}
	}

	private void UserRequestsInfoHandler(AllianceRequestEventData data)
	{
		if (data == null || data.List == null || _allianceData == null)
		{
			return;
		}
		// Starts true when the user is in no alliance or in a different one, then the request list
		// may turn it off.
		bool flag = (CoreBase.Game.User.Alliance == null) || !(_allianceData.Id == CoreBase.Game.User.Alliance.Id);
		for (int i = 0; i < data.List.Count; i++)
		{
			AllianceRequestData allianceRequestData = data.List[i];
			// A request blocks sending only when it concerns this alliance, or has no alliance,
			// and its user is in this alliance or in none, and its type is not AllianceAccepted.
			// For example, a pending request to this alliance from a user with no alliance sets
			// flag to false.
			if (allianceRequestData.Alliance != null && allianceRequestData.Alliance.Id != _allianceData.Id)
			{
				continue;
			}
			if (allianceRequestData.User.Alliance != null && allianceRequestData.User.Alliance.Id != _allianceData.Id)
			{
				continue;
			}
			if (allianceRequestData.Type == MessageType.AllianceAccepted)
			{
				continue;
			}
			flag = false;
			break;
		}
		if (flag)
		{
			// Repeats the kingdom check from CreateControls, so a request is possible only in the
			// leader's kingdom.
			if (_allianceData.Leader.CityPhantom != null)
			{
				if ((CoreBase.Game.User.CurrentCity.CityPhantom != null && _allianceData.Leader.CityPhantom.Point.Z != CoreBase.Game.User.CurrentCity.CityPhantom.Point.Z) || _allianceData.Leader.CityPhantom.Point.Z != CoreBase.Game.User.CurrentCity.KingdomId)
				{
					flag = false;
				}
			}
			else if ((CoreBase.Game.User.CurrentCity.CityPhantom != null && _allianceData.Leader.Location.KingdomId != CoreBase.Game.User.CurrentCity.CityPhantom.Point.Z) || _allianceData.Leader.Location.KingdomId != CoreBase.Game.User.CurrentCity.KingdomId)
			{
				flag = false;
			}
		}
		else
		{
			flag = false;
		}
		CanSendRequest = flag;
		CanWrite = (CoreBase.Game.User.Alliance == null) || !(_allianceData.Leader.Id == CoreBase.Game.User.Id);
	}

	private void RequestsChangedHandler()
	{
		CoreBase.Server.Alliance.GetUserRequests();
	}
}
