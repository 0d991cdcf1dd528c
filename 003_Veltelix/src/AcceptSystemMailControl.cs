/*
 * Shows an alliance-invitation system mail with accept and decline buttons and keeps their state
 * in step with the server's list of pending requests. CreateControls builds the invitation
 * caption, subscribes RequestsRecieved to the RequestsInfo event and asks the server for the
 * user's requests. The handler unsubscribes itself, writes a "hasNotRequest" flag into the shared
 * Data store and calls UpdateData. UpdateData is where the Data flags become bound properties: the
 * accepted caption follows "hasNotRequest", and the buttons follow "AllianceNotExists". Clean
 * removes the subscription so a pending handler does not outlive the block.
 */
using System;
using System.Collections.Generic;

using EZData;

using Data;
using Braredex.Vikings.Server.API;

public class AcceptSystemMailControl : SystemCommonBlock
{
	public AcceptSystemMailControl() : base("AcceptBlock")
	{}

	/// <summary>
	/// Sound name played by DeclineClick; set it to null or empty to play nothing.
	/// </summary>
	public string DeclineClickSound = "click_base";

	/// <summary>
	/// Each Property&lt;T&gt; below is an EZData bindable value, and the plain property beside it
	/// reads and writes through GetValue and SetValue so bound widgets follow changes.
	/// </summary>
	private readonly Property<string> _privateInviteCaptionProperty = new Property<string>();
	public Property<string> InviteCaptionProperty
	{
		get { return _privateInviteCaptionProperty; }
	}

	public string InviteCaption
	{
		get { return InviteCaptionProperty.GetValue(); }
		set { InviteCaptionProperty.SetValue(value); }
	}

	private readonly Property<bool> _privateAcceptEnabledProperty = new Property<bool>();
	public Property<bool> AcceptEnabledProperty
	{
		get { return _privateAcceptEnabledProperty; }
	}

	public bool AcceptEnabled
	{
		get { return AcceptEnabledProperty.GetValue(); }
		set { AcceptEnabledProperty.SetValue(value); }
	}

	private readonly Property<bool> _privateDeclineEnabledProperty = new Property<bool>();
	public Property<bool> DeclineEnabledProperty
	{
		get { return _privateDeclineEnabledProperty; }
	}

	public bool DeclineEnabled
	{
		get { return DeclineEnabledProperty.GetValue(); }
		set { DeclineEnabledProperty.SetValue(value); }
	}

	private readonly Property<string> _privateAcceptedCaptionProperty = new Property<string>();
	public Property<string> AcceptedCaptionProperty
	{
		get { return _privateAcceptedCaptionProperty; }
	}

	public string AcceptedCaption
	{
		get { return AcceptedCaptionProperty.GetValue(); }
		set { AcceptedCaptionProperty.SetValue(value); }
	}
	
	private readonly Property<bool> _privateAcceptedCaptionVisibleProperty = new Property<bool>();
	public Property<bool> AcceptedCaptionVisibleProperty
	{
		get { return _privateAcceptedCaptionVisibleProperty; }
	}

	public bool AcceptedCaptionVisible
	{
		get { return AcceptedCaptionVisibleProperty.GetValue(); }
		set { AcceptedCaptionVisibleProperty.SetValue(value); }
	}

	private readonly Property<string> _privateDeclineTextProperty = new Property<string>();
	public Property<string> DeclineTextProperty
	{
		get { return _privateDeclineTextProperty; }
	}

	public string DeclineText
	{
		get { return DeclineTextProperty.GetValue(); }
		set { DeclineTextProperty.SetValue(value); }
	}

	private readonly Property<string> _privateAcceptTextProperty = new Property<string>();
	public Property<string> AcceptTextProperty
	{
		get { return _privateAcceptTextProperty; }
	}

	public string AcceptText
	{
		get { return AcceptTextProperty.GetValue(); }
		set { AcceptTextProperty.SetValue(value); }
	}

	public override void Clean()
	{
		// Removing a handler that RequestsRecieved already removed does nothing for a C# event, so
		// this is fine whether or not the reply arrived.
		CoreBase.Server.Alliance.RequestsInfo -= RequestsRecieved;
		base.Clean();
	}

	protected override void CreateControls()
	{
		base.CreateControls();
		// The alliance tag and name go on a new line as the format argument, e.g. tag ABC and name
		// Wolves give "[ABC] Wolves" inside the inner color tag.
		InviteCaption = " [dca563]" + String.Format(Language.MailMoreDetailed_Dialogs.YouAreInvitedToJoinClan, "\n[ffe49c][" + Alliance.Tag + "] " + Alliance.Name + "[-]") + "[-] ";
		// Subscribing before GetUserRequests ensures the handler is in place when the server's
		// reply is raised.
		CoreBase.Server.Alliance.RequestsInfo += RequestsRecieved;
		CoreBase.Server.Alliance.GetUserRequests();
		AcceptedCaption = Language.MailMoreDetailed_Dialogs.YouAreAlreadyInThisClan;
		AllianceShortRequestData userRequestAlliancesList;
		// The cached local request list is used only when Data has no flag yet, so a flag stored
		// earlier is not overwritten. The flag becomes true when this alliance's Id is absent from
		// the cached AllianceRequest entry.
		if (!Data.Contain("hasNotRequest") && CoreBase.Game.User.Requests.Dictionary.TryGetValue(MessageType.AllianceRequest, out userRequestAlliancesList))
		{
			bool invite = userRequestAlliancesList.Alliances.Exists(id => id == Alliance.Id);
			Data.Set("hasNotRequest", !invite);
		}
        AcceptText = Language.Common.AcceptInvitation;
        DeclineText = Language.Common.RejectInvitation;
        // Applies the flag known now; RequestsRecieved calls UpdateData again when the server
        // replies.
        UpdateData();
	}

	public event EmptyHandler RemoveClicked;

	/// <summary>
	/// Accepting is refused with a warning dialog while the current city has a CityPhantom, or
	/// while the user is in an alliance with Id above 0. Otherwise the request is confirmed, the
	/// buttons are turned off, the accepted caption is shown and the panel goes back.
	/// </summary>
	public void AcceptClick()
	{
        if (CoreBase.Game.User.CurrentCity.CityPhantom != null)
        {
            PanelManager.OpenAlertDialog(Language.Message.Warnings, Language.Message.Warnings[107], PanelManager.Back,
               Language.Common.Close, null);
            return;
        }
        if (CoreBase.Game.User.Alliance != null && CoreBase.Game.User.Alliance.Id > 0)
		{
			PanelManager.OpenAlertDialog(Language.Message.Warnings, String.Format(Language.Message.YouCantBeInSeveralClansAtTheSameTimeToJoinThisClanYouHaveToLeave, "[" + CoreBase.Game.User.Alliance.Tag + "] " + CoreBase.Game.User.Alliance.Name), PanelManager.Back,
				Language.Common.Close, null);
			return;
		}

		CoreBase.Server.Alliance.ConfirmRequestToUser(System.RequestKey);
		// Both buttons are turned off locally without waiting for the server; a later UpdateData
		// call recomputes them from Data.
		AcceptEnabled = DeclineEnabled = false;
		AcceptedCaptionVisible = true;
		PanelManager.Back();
	}

	/// <summary>
	/// Declines without the checks AcceptClick makes, plays the configured sound and raises
	/// RemoveClicked so the owner can drop this block.
	/// </summary>
	public void DeclineClick()
	{
		CoreBase.Server.Alliance.DeclineRequestToUser(System.RequestKey);
		AcceptEnabled = DeclineEnabled = false;
		AcceptedCaptionVisible = true;
		if (!String.IsNullOrEmpty(DeclineClickSound))
		{
			SoundManager.Instance.PlaySoundByName(DeclineClickSound, false, String.Empty, null);
		}
		if (RemoveClicked != null)
			RemoveClicked();
	}

	/// <summary>
	/// One-shot handler for the requests reply: it unsubscribes first, then stores "hasNotRequest"
	/// as true when no request in the list has this mail's RequestKey. Example: keys {5, 9} with
	/// RequestKey 9 store false, so the accepted caption stays hidden.
	/// </summary>
	private void RequestsRecieved(AllianceRequestEventData allianceRequestEventData)
	{
		CoreBase.Server.Alliance.RequestsInfo -= RequestsRecieved;
		bool hasNotRequest = allianceRequestEventData.List.Exists(req => req.Key == System.RequestKey);
		if (Data != null)
			Data.Set("hasNotRequest", !hasNotRequest);
		UpdateData();
	}

	protected override void UpdateControls()
	{
		base.UpdateControls();
		UpdateData();
	}

	/// <summary>
	/// A missing key counts as false for the caption and keeps both buttons off; the buttons are
	/// enabled only once "AllianceNotExists" is stored as false.
	/// </summary>
	protected virtual void UpdateData()
	{
		AcceptedCaptionVisible = Data.Contain("hasNotRequest") && Data.Get<bool>("hasNotRequest");
		bool visible = Data.Contain("AllianceNotExists") && !Data.Get<bool>("AllianceNotExists");
        DeclineEnabled = visible;
        AcceptEnabled = visible;
    }
}
