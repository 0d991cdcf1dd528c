using Braredex.Vikings.Server.API;
using Data;

/// <summary>
/// The requests of one kind (to join the clan, or invitations): who sent them, and the buttons to
/// accept or decline. Asks the server for the requests when shown, and again when one is sent or gone.
/// </summary>
public class AllianceUserRequestsControl : DynamicControl
{
	private readonly MessageType _type;
	private Scroll _scroll;

	public AllianceUserRequestsControl(MessageType type) : base("EmptyControl")
	{
		_type = type;
		IsFlexibleWidth = IsFlexibleHeight = true;
	}

	protected override void CreateControls()
	{
		base.CreateControls();
		_scroll = AddChild(new Scroll());
		CoreBase.Server.Alliance.RequestsInfo += RequestsInfoHandler;
		CoreBase.Server.Alliance.RequestsRemove += RequestsRemovedHandler;
		CoreBase.Server.Alliance.RequestsByRemove += RequestsRemovedHandler;
		CoreBase.Game.AllianceManager.RequestsChanged += RequestsChangedHandler;
		RequestsChangedHandler();
	}

	public override void Clean()
	{
		CoreBase.Server.Alliance.RequestsInfo -= RequestsInfoHandler;
		CoreBase.Server.Alliance.RequestsRemove -= RequestsRemovedHandler;
		CoreBase.Server.Alliance.RequestsByRemove -= RequestsRemovedHandler;
		CoreBase.Game.AllianceManager.RequestsChanged -= RequestsChangedHandler;
		base.Clean();
	}

	private void RequestsRemovedHandler(AllianceRequestEventData removed)
	{
		RequestsChangedHandler();
	}

	/// <summary>
	/// Asks for the requests again once one is sent or gone. One list holds both kinds: the inbox
	/// asks for it, and each tab shows its own kind from the answer.
	/// </summary>
	private void RequestsChangedHandler()
	{
		if (_type != MessageType.RequestToAlliance)
		{
			return;
		}
		if (CoreBase.Game.User.HasAlliance())
		{
			CoreBase.Server.Alliance.GetAllianceRequests();
		}
		else
		{
			CoreBase.Server.Alliance.GetUserRequests();
		}
	}

	private void RequestsInfoHandler(AllianceRequestEventData requests)
	{
		_scroll.CleanChilds();
		foreach (AllianceRequestData request in requests.List)
		{
			if (request.Type != _type)
			{
				continue;
			}
			// The clan's leaders see the player, the player the clan.
			string from = CoreBase.Game.User.HasAlliance() && request.User != null ? DataHelper.GetUserName(request.User) : request.Alliance != null ? request.Alliance.Name : string.Empty;
			var row = _scroll.AddChild(new WorldLocationTextBlock(from, "AlliancePanel/AllianceUserRequestItem"));
			string key = request.Key;
			row.Clicked += () => Accept(key);
		}
		Update();
	}

	/// <summary>
	/// A request to the clan is accepted by its leaders; an invitation by the invited player. One's
	/// own row (the player's request, the clan's invitation) is cancelled.
	/// </summary>
	private void Accept(string key)
	{
		SoundManager.Instance.PlaySoundByName("click_base");
		bool own = (_type == MessageType.RequestToAlliance) != CoreBase.Game.User.HasAlliance();
		if (_type == MessageType.RequestToAlliance)
		{
			if (own)
			{
				CoreBase.Server.Alliance.CancelRequestToAlliance(key);
			}
			else
			{
				CoreBase.Server.Alliance.AcceptMemberRequest(key);
			}
		}
		else if (own)
		{
			CoreBase.Server.Alliance.CancelRequestToUser(key);
		}
		else
		{
			CoreBase.Server.Alliance.ConfirmRequestToUser(key);
		}
	}
}
