/*
 * Shows one system mail inside a mail dialog and picks the body blocks from the mail's
 * SystemMailType. CreateControls builds the fixed frame: border spacers, a Scroll and a plain
 * DynamicControl as the two possible body hosts, and the prev/next/delete navigation block.
 * UpdateMail sets a temporary caption, marks unread mail read on the server and calls AddBlocks.
 * AddBlocks empties both hosts, shows the one that Container picks, and fills it through the
 * per-subtype builders. When no next mail is loaded, Next asks the server for one more mail and
 * waits for a single MailAdd event; a counter kept in Data under "currentStartIndex" tracks how
 * far these requests have gone.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;
using Data;

public class SystemMailDialog : MailDialog 
{
	/// <summary>
	/// Body host for every subtype except ThroneWinnerNotice; CreateControls creates it, and
	/// AddBlocks empties and refills it for each mail.
	/// </summary>
	protected Scroll _scroll;
	/// <summary>
	/// Non-scrolling body host, used only for ThroneWinnerNotice; both hosts always exist, and only
	/// the one chosen by NeedScroll is visible.
	/// </summary>
	protected DynamicControl _container;
	
	private ReportMailNavigationBlock _nav;

	/// <summary>
	/// Number of extra mails fetched through Next beyond those already loaded. It is copied to and
	/// from Data under "currentStartIndex", and NextClickedHandler uses it to work out the server
	/// offset.
	/// </summary>
	private int _currentStartIndex;
	/// <summary>
	/// True when the base dialog supplied a next mail and MailCount &gt; 0. NextClickedHandler then
	/// moves locally; otherwise it requests a mail from the server, even if the button is enabled.
	/// </summary>
	private bool _nexIsEnabled;
	/// <summary>
	/// Set while a server request for the next mail is in flight, so repeated Next clicks add no
	/// second request or subscription. It is cleared by MailAddHandler or Clean.
	/// </summary>
	private bool _nextRequestPending;
	
	/// <summary>
	/// Backing store for FullBorderVisible, exposed as a property object through
	/// FullBorderVisibleProperty.
	/// </summary>
	private readonly EZData.Property<bool> _privateFullBorderVisibleProperty = new EZData.Property<bool>();
	
	public SystemMailDialog() : base("EmptyControlWithBackgroundAndSpace") {}

	public EZData.Property<bool> FullBorderVisibleProperty
	{
		get { return _privateFullBorderVisibleProperty;  }
	}
	
	public bool FullBorderVisible
	{
		get { return this.FullBorderVisibleProperty.GetValue(); }
		set { this.FullBorderVisibleProperty.SetValue(value); }
	}

	/// <summary>
	/// Null when MailData is not a ReportMailData; most members below dereference Mail.System
	/// without a check, so the dialog needs a ReportMailData.
	/// </summary>
	protected ReportMailData Mail 
	{ 
		get { return this.MailData as ReportMailData; } 
	} 

	/// <summary>
	/// Total system mail count of the current user; it is the upper bound for fetching further
	/// mails with Next.
	/// </summary>
	private int MailCount
	{   
        get { return CoreBase.Game.User.SystemCount; }
	}

	protected Scroll Scroll
	{
		get { return this._scroll; }
	}
    
	/// <summary>
	/// Every block builder adds through this property, so blocks land in whichever host NeedScroll
	/// makes visible.
	/// </summary>
	protected DynamicControl Container 
	{ 
		get { return !this.NeedScroll ? this._container : this._scroll; } 
	} 

	protected bool NeedScroll
	{
        // False only for ThroneWinnerNotice. CreateControls and AddBlocks both read it, so host
        // visibility follows the mail that is currently shown.
        get { return Mail.System.SubType != SystemMailType.ThroneWinnerNotice; }
	}

	public override void UpdateMail()
	{		
		// Temporary caption with the sender name and mail key; AddBlocks replaces it with the
		// subtype caption during the same call.
		this.PanelCaption = string.Format("{0} (key: {1})", DataHelper.GetUserName( this.MailData.User ), Mail.Key);
		
		if (Mail.Unread)
			CoreBase.Server.Mail.MarkRead(MailGroup.System, Mail.Key);

		this.AddBlocks();
	}

	/// <summary>
	/// Enables Prev only when a previous mail exists. Next starts as local navigation (next present
	/// and MailCount &gt; 0). With no next mail, it reloads the saved counter and stays enabled
	/// while MailCount exceeds it, so a click fetches from the server. Example: MailCount 20 and
	/// counter 3 leave Next enabled; counter 20 disables it.
	/// </summary>
	public override void UpdateNavigation(Data.MailData prev, Data.MailData next) 
	{
		this._nav.IsPrevEnabled = (prev != null);
		this._nav.IsNextEnabled = this._nexIsEnabled = (next != null && MailCount > 0);

		if(next == null)
		{
			this._currentStartIndex = this.Data.Get<int>("currentStartIndex");
			this._nav.IsNextEnabled = this.MailCount > this._currentStartIndex;
		}
	}

    /// <summary>
    /// Detaches the MailAdd handler so a late server reply cannot advance a dialog that has been
    /// cleaned, and resets the pending flag so a new request can start later.
    /// </summary>
    public override void Clean()
    {
		CoreBase.Server.Mail.MailAdd -= this.MailAddHandler;
		this._nextRequestPending = false;

		// A hint may have been stored by AddBlocks for StorylineEvent3Plus; it is cleaned and its
		// Data slot cleared before base cleanup.
		HintControl hint = this.Data.Get<HintControl>("hint");

		if (hint != null) 
		{
			hint.Clean();
			this.Data.Set("hint", null);
		}

		base.Clean();
    }

	/// <summary>
	/// Fixed vertical spacer above the body hosts; subclasses can override the spacing.
	/// </summary>
	protected virtual void AddTopBorder() 
	{
		this.AddChild<SpacingControl>(new SpacingControl(0, 11));
	}

	protected virtual void AddBottomBorder()
	{
		this.AddChild<SpacingControl>(new SpacingControl(0, 12));
	}

	/// <summary>
	/// Adds into Container, so it must run after the host has been emptied; AddBlocks calls it
	/// first, so the spacer heads the body.
	/// </summary>
	protected virtual void AddScrollTopBorder() 
	{
		this.Container.AddChild<VBorderSpacingControl>(new VBorderSpacingControl(6));
	}

	/// <summary>
	/// Called between consecutive award items; it adds nothing here, and subclasses may insert a
	/// separator control.
	/// </summary>
	protected virtual void AddAwardsListSeparator(DynamicControl layout) 
	{ 
	} 

	/// <summary>
	/// Passed to InfoCaptionSystemMailControl for BonusOwnerForBattleForWonder; null here, and
	/// subclasses may return a name.
	/// </summary>
	protected virtual string GetDignityPrefabName() 
	{ 
		return null; 
	} 
	
	/// <summary>
	/// Used by CompetitionEntry and CompetitionWinner after their award list has been added, with
	/// that list handed to AddChild alongside the new info block.
	/// </summary>
	protected virtual DynamicControl AddInfoCaption(DynamicControl scroll, DynamicControl checkpointList) 
	{ 
		return scroll.AddChild<InfoSystemMailControl>(IoCSetup.Resolve<InfoSystemMailControl>(null), checkpointList); 
	} 

	protected virtual void InitBlockWonderState() 
	{
		this.Container.AddChild<WonderInfoSystemMailControl>(IoCSetup.Resolve<WonderInfoSystemMailControl>());		
	} 

	/// <summary>
	/// Shows the wonder block when the battle was over a Wonder and the throne block for any other
	/// location; InitBlockWonderCapture makes the same choice.
	/// </summary>
	protected virtual void InitBlockWonderLost() 
	{
        if (Mail.System.LocationType == LocationType.Wonder)
            this.Container.AddChild<WonderInfoSystemMailControl>(IoCSetup.Resolve<WonderInfoSystemMailControl>());
        else
            this.Container.AddChild<ThroneInfoSystemMailControl>(IoCSetup.Resolve<ThroneInfoSystemMailControl>());
	} 

	protected virtual void InitBlockWonderCapture() 
	{
        if (Mail.System.LocationType == LocationType.Wonder)
            this.Container.AddChild<WonderInfoSystemMailControl>(IoCSetup.Resolve<WonderInfoSystemMailControl>());
        else
            this.Container.AddChild<ThroneInfoSystemMailControl>(IoCSetup.Resolve<ThroneInfoSystemMailControl>());
	} 

	protected virtual void InitBlockWonderBonus() 
	{ 
		this.Container.AddChild<WonderInfoSystemMailControl>(IoCSetup.Resolve<WonderInfoSystemMailControl>());
	} 

	/// <summary>
	/// Builds the throne winner body in screen order: user info, winner info, dignity bonuses,
	/// resources, unique items, then fixed privileges. Each step appends to Container, so call
	/// order is display order.
	/// </summary>
	protected virtual void InitCompetitionThroneWinner() 
	{
		this.Container.AddChild<ThroneWinnerUserInfoSystemMailControl>(IoCSetup.Resolve<ThroneWinnerUserInfoSystemMailControl>());
		this.Container.AddChild<ThroneWinnerInfoSystemMailControl>(IoCSetup.Resolve<ThroneWinnerInfoSystemMailControl>());

		CompetitionThroneWinnerMailData winnerData = Mail.System.ThroneWinnerData;

		InitCompetitionThroneWinnerDignity(winnerData);
		InitCompetitionThroneWinnerResources(winnerData);
		InitCompetitionThroneWinnerItems(winnerData);
		InitCompetitionThroneWinnerPresents();
	}

	/// <summary>
	/// Adds the bonus list only when DignityId is found in the dictionary; an unknown id adds
	/// nothing, not even the header.
	/// </summary>
	private void InitCompetitionThroneWinnerDignity( CompetitionThroneWinnerMailData data )
	{
		DictionaryInfo.EffectDignity dignity;

		if( CoreBase.Game.Dictionary.EffectDignities.TryGetValue(data.DignityId, out dignity ) )
		{
			ThroneWinnerDignityBonusesSystemMailControl bonusList = this.Container.AddChild<ThroneWinnerDignityBonusesSystemMailControl>(IoCSetup.Resolve<ThroneWinnerDignityBonusesSystemMailControl>());
			foreach(EffectBonus bonus in dignity.Bonuses)
				bonusList.AddChild<ThroneWinnerDignityBonusItemSystemMailControl>(IoCSetup.Resolve<ThroneWinnerDignityBonusItemSystemMailControl>(bonus));
		}
	}

	/// <summary>
	/// Adds a "Resources" section and lays out the Resource and HiddenresourceC4 presents two per
	/// centered row. The header is added even when no present matches.
	/// </summary>
	private void InitCompetitionThroneWinnerResources( CompetitionThroneWinnerMailData data)
	{
		ThroneWinnerPresentsSystemMailControl container = this.Container.AddChild<ThroneWinnerPresentsSystemMailControl>(IoCSetup.Resolve<ThroneWinnerPresentsSystemMailControl>(Language.ReportsMoreDetailed_Dialogs.Resources));

		int count = 0;
		HorizontalLayout verticalGroup = null;

		foreach( PresentData present in data.Presents.List.Where( delegate( PresentData p ) 
																  { 
																		return p.Type == PresentType.Resource || p.Type == PresentType.HiddenresourceC4; 
																  }))
		{
			// The check runs before count is incremented, so the first item always opens a row and
			// verticalGroup is never null when used. Example: 5 resources open rows at counts 0, 2
			// and 4, giving rows of 2, 2 and 1.
			if (count % 2 == 0) 
				verticalGroup = container.AddChild<HorizontalLayout>(new HorizontalLayout(HorizontalAnchor.Center, "LayoutControl"));

			count++;			
			verticalGroup.AddChild<ThroneWinnerResourceItemSystemMailControl>(IoCSetup.Resolve<ThroneWinnerResourceItemSystemMailControl>(present));
		}
	}

	/// <summary>
	/// Adds a "Unique trophies" section with one centered row of up to four tiles: city skin boost,
	/// hero skin, emperor armor set and friend chests. Each tile depends on its own data check.
	/// </summary>
	private void InitCompetitionThroneWinnerItems(CompetitionThroneWinnerMailData data)
	{
		ThroneWinnerPresentsSystemMailControl communalContainer = this.Container.AddChild<ThroneWinnerPresentsSystemMailControl>(IoCSetup.Resolve<ThroneWinnerPresentsSystemMailControl>(Language.EmperorKingdom.UniqueTrophies));
		HorizontalLayout verticalGroup = communalContainer.AddChild<HorizontalLayout>(new HorizontalLayout(HorizontalAnchor.Center, "LayoutControl"));

		// First Item present whose dictionary entry is a CitySkinBoost, or null when none matches.
		PresentData citySkin = data.Presents.List.Find(delegate(PresentData s) { return s.Type == PresentType.Item && CoreBase.Game.Dictionary.Items.ContainsKey(s.ItemId) && CoreBase.Game.Dictionary.Items[s.ItemId].Type == ItemType.CitySkinBoost; });

		if( citySkin != null && CoreBase.Game.Dictionary.Items.ContainsKey(citySkin.ItemId) )
			verticalGroup.AddChild<ThroneWinnerItemPresentSystemMailControl>(IoCSetup.Resolve<ThroneWinnerItemPresentSystemMailControl>(
				CoreBase.Game.Dictionary.Items[citySkin.ItemId].IconURL, 
				"x" + Helper.FormatNumberWithSeparator(citySkin.Value), 
				new EmptyHandler(delegate()
				{
					// The lookup runs again when the tile is clicked. item.Value serves as the key
					// into CitySkins, and a missing skin makes the click do nothing.
					DictionaryInfo.Item item = CoreBase.Game.Dictionary.Items[citySkin.ItemId];
					DictionaryInfo.CityBoostSkin skin;
					if( !CoreBase.Game.Dictionary.CitySkins.TryGetValue(item.Value, out skin) )
						return;

					PanelManager.CitySkinBoostInfoDialog(skin);
				})));


		// A HeroSkinId of 0 adds no hero tile. If the skin can't be resolved, the tile is still
		// added with an empty icon.
		if( data.HeroSkinId != 0)
		{
			DictionaryInfo.HeroSkin heroSkin = DataHelper.GetHeroSkin(data.HeroSkinId, 0);
			verticalGroup.AddChild<ThroneWinnerItemPresentSystemMailControl>(IoCSetup.Resolve<ThroneWinnerItemPresentSystemMailControl>(heroSkin != null ? heroSkin.Icon : string.Empty, "x1", 
			new EmptyHandler(delegate() 
			{ 
				PanelManager.ThroneMailHeroSkinInfoDialog(data.HeroSkinId); 
			})));
		}

		// One armor tile labelled "x1", whatever the number of armors.
		if( data.Armors.Count > 0 )
			verticalGroup.AddChild<ThroneWinnerItemPresentSystemMailControl>(IoCSetup.Resolve<ThroneWinnerItemPresentSystemMailControl>("resources/emperor/awards/emperor_set.unity3d", "x1", new EmptyHandler(PanelManager.ThroneMailEmperorArmorInfoDialog)));
		// Total count over all friend present items. Example: counts 3 and 2 give a tile labelled
		// "x5", and the click opens the presents dialog with 5.
		int friendPresentsCount = data.FriendPresentItems.Sum(item => item.Count);
		if( friendPresentsCount > 0 )
			verticalGroup.AddChild<ThroneWinnerItemPresentSystemMailControl>(IoCSetup.Resolve<ThroneWinnerItemPresentSystemMailControl>("resources/emperor/awards/emperor_chests.unity3d", "x" + Helper.FormatNumberWithSeparator(friendPresentsCount), new EmptyHandler(delegate { PanelManager.ThroneMailPresentsInfoDialog(friendPresentsCount); })));
	}

	/// <summary>
	/// Privilege section with three fixed text lines and a 14-unit spacer; it reads no mail data.
	/// </summary>
	private void InitCompetitionThroneWinnerPresents()
	{
		ThroneWinnerPresentsSystemMailControl privilegeContainer = this.Container.AddChild<ThroneWinnerPresentsSystemMailControl>(IoCSetup.Resolve<ThroneWinnerPresentsSystemMailControl>(Language.EmperorKingdom.Privilege));
		privilegeContainer.AddChild<ThroneWinnerPrivilegeItemSystemMailControl>(IoCSetup.Resolve<ThroneWinnerPrivilegeItemSystemMailControl>(Language.EmperorKingdom.Privilege_Text1));
		privilegeContainer.AddChild<ThroneWinnerPrivilegeItemSystemMailControl>(IoCSetup.Resolve<ThroneWinnerPrivilegeItemSystemMailControl>(Language.EmperorKingdom.Privilege_Text2));
		privilegeContainer.AddChild<ThroneWinnerPrivilegeItemSystemMailControl>(IoCSetup.Resolve<ThroneWinnerPrivilegeItemSystemMailControl>(Language.EmperorKingdom.Privilege_Text3));

		privilegeContainer.AddChild<VBorderSpacingControl>(new VBorderSpacingControl(14));			
	}
	
	/// <summary>
	/// Maps a subtype to the panel caption. Subtypes not handled explicitly index
	/// Types_Of_System_Messages.Title by the enum's integer value, so that array needs an entry at
	/// that position. Common yields an empty caption.
	/// </summary>
	protected virtual string GetCaptionBuSubType(SystemMailType subType) 
	{
		switch (subType) 
		{
		   case SystemMailType.NotAcceptClanResponse:
				return Language.MailMoreDetailed_Dialogs.WinName_RequestDenied;
		   case SystemMailType.YouLeftClan:
				return Language.MailMoreDetailed_Dialogs.WinName_YouLeftClan;		
		   case SystemMailType.OtherAcceptedClanResponse:
				return Language.MailMoreDetailed_Dialogs.WinName_PlayerJoinedClan;
		   case SystemMailType.OtherLeftClan:
				return Language.MailMoreDetailed_Dialogs.WinName_PlayerLeftClan;
            case SystemMailType.NotAcceptClanInvitation:
				return Language.MailMoreDetailed_Dialogs.WinName_InvitationBeenDenied;
            case SystemMailType.ClanManagement:
				return Language.MailMoreDetailed_Dialogs.WinName_NewPostOnClanWall;
		   case SystemMailType.BonusForBattleForWonder:
                // At a Wonder the generic title is used. Elsewhere the caption is Success when the
                // mail's user is the current user and Capture otherwise.
                if (Mail.System.LocationType == LocationType.Wonder)
                    return Language.Types_Of_System_Messages.Title[(int)subType];
                else
                    return Mail.System.User.Id == CoreBase.Game.User.Id ? Language.ReportsMoreDetailed_Dialogs.Success : Language.ReportsMoreDetailed_Dialogs.Capture;
		   case SystemMailType.BattleForWonder:
                if (Mail.System.LocationType == LocationType.Wonder)
                    return Language.Types_Of_System_Messages.Title[(int)subType];
                else
                    return Language.ReportsMoreDetailed_Dialogs.Fail;
			case SystemMailType.Common:
				return string.Empty;
            case SystemMailType.StageCompetitionDone:
                // The title text is a format string whose {0} receives the current stage id.
                return string.Format(Language.Types_Of_System_Messages.Title[(int)subType], Mail.System.StageCompetitionMessage.CurrentStageId);

		   default:
				return Language.Types_Of_System_Messages.Title[(int)subType];
		}
	}

	protected virtual string GetRewardCaptionText() 
	{ 
		return Language.MailMoreDetailed_Dialogs.Reward; 
	} 
		
	/// <summary>
	/// Builds the frame in layout order: base, top spacer, scroll, plain container, bottom spacer,
	/// navigation. Both body hosts are created here, and only their contents change per mail.
	/// </summary>
	protected override void CreateControls()
	{
		base.CreateControls();
		this.AddTopBorder();
		
		this._scroll = this.AddChild<Scroll>();
		this._scroll.Visible = this.NeedScroll;
		
		this._container = this.AddChild<DynamicControl>(new DynamicControl(null));
		// Lets the plain container stretch in both directions to fill the body area like the
		// scroll.
		this._container.IsFlexibleHeight = this._container. IsFlexibleWidth = true;
		this._container.Visible = !this.NeedScroll;

		this.AddBottomBorder();

		this._nav = this.AddChild<ReportMailNavigationBlock>(new ReportMailNavigationBlock { DeleteString = Language.Common.DeleteLetter });
		this._nav.PrevClicked += this.PrevClickedHandler;
		this._nav.NextClicked += this.NextClickedHandler;
		// The navigation's delete and the clan invitation control's remove both end in
		// FireRemoveClicked.
		this._nav.RemoveClicked += this.RemoveClickedHandler;

		// Restores the fetch counter so paging continues where an earlier dialog instance stopped.
		this._currentStartIndex = this.Data.Get<int>("currentStartIndex");
	}

	/// <summary>
	/// Rebuilds the body with updates locked. Both hosts are emptied because the previous mail may
	/// have used the other host, and visibility is reset before anything is added.
	/// </summary>
	protected virtual void AddBlocks()
	{
		this.LockUpdate(true);

		this._scroll.CleanChilds();
		this._scroll.Visible = this.NeedScroll;
		this._container.CleanChilds();
		this._container.Visible = !this.NeedScroll;

		this.AddScrollTopBorder();
		// Every subtype starts with the top spacer and a day/time block; subtypes with no case
		// below get only these.
		this.Container.AddChild<DayTimeSystemMailControl>(new DayTimeSystemMailControl());

		// Replaces the temporary caption set in UpdateMail.
		this.PanelCaption = this.GetCaptionBuSubType(Mail.System.SubType);
		
		switch (Mail.System.SubType)
		{
			case SystemMailType.ClosedCompetitionNewTop:
				this.Container.AddChild<ItemRecieveSystemMailControl>(IoCSetup.Resolve<ItemRecieveSystemMailControl>());
				this.Container.AddChild<AllianceInfoSystemMailControl>(IoCSetup.Resolve<AllianceInfoSystemMailControl>());

				break;

			case SystemMailType.NotAcceptClanResponse:
				this.Container.AddChild<InfoSystemMailControl>(IoCSetup.Resolve<InfoSystemMailControl>("InfoBlock2"));
				this.Container.AddChild<AllianceInfoSystemMailControl>(IoCSetup.Resolve<AllianceInfoSystemMailControl>());

				break;

			case SystemMailType.YouAcceptClanResponse:
				this.Container.AddChild<InfoSystemMailControl>(IoCSetup.Resolve<InfoSystemMailControl>(null));
				this.Container.AddChild<AllianceInfoSystemMailControl>(IoCSetup.Resolve<AllianceInfoSystemMailControl>());

				break;

			case SystemMailType.YouLeftClan:
				this.Container.AddChild<InfoSystemMailControl>(IoCSetup.Resolve<InfoSystemMailControl>("InfoBlock2"));
				this.Container.AddChild<AllianceInfoSystemMailControl>(IoCSetup.Resolve<AllianceInfoSystemMailControl>());

				break;
			case SystemMailType.ClosedCompetitionEndTop:
				this.Container.AddChild<InfoSystemMailControl>(IoCSetup.Resolve<InfoSystemMailControl>(null));
				this.Container.AddChild<AllianceInfoSystemMailControl>(IoCSetup.Resolve<AllianceInfoSystemMailControl>());

				break;
			case SystemMailType.WithDrawToUser:
				this.Container.AddChild<InfoDetalSystemMailControl>(IoCSetup.Resolve<InfoDetalSystemMailControl>());
                this.Container.AddChild<UserInfoSystemMailControl>(new UserInfoSystemMailControl(false));

				break;
			case SystemMailType.WarningWithDrawToUser:
				this.Container.AddChild<InfoSystemMailControl>(IoCSetup.Resolve<InfoSystemMailControl>("InfoBlock2"));
                this.Container.AddChild<UserInfoSystemMailControl>(new UserInfoSystemMailControl(false));

				break;
			case SystemMailType.ImbaArmyCame:
			case SystemMailType.ImbaCommonEvent:
				this.Container.AddChild<InfoCaptionSystemMailControl>(IoCSetup.Resolve<InfoCaptionSystemMailControl>(null));
				break;

			case SystemMailType.OtherAcceptedClanResponse:
				this.Container.AddChild<InfoSystemMailControl>(IoCSetup.Resolve<InfoSystemMailControl>("InfoBlock2"));
                this.Container.AddChild<UserInfoSystemMailControl>(new UserInfoSystemMailControl(false));

				break;

			case SystemMailType.OtherLeftClan:
				this.Container.AddChild<InfoSystemMailControl>(IoCSetup.Resolve<InfoSystemMailControl>("InfoBlock2"));
                this.Container.AddChild<UserInfoSystemMailControl>(new UserInfoSystemMailControl(false));

				break;

			case SystemMailType.UserClanResponse:
				// The "withComment" layout is chosen only when the mail carries a non-empty
				// message text.
				if (!string.IsNullOrEmpty(Mail.System.MessageText))
					this.Container.AddChild<InfoSystemMailControl>(IoCSetup.Resolve<InfoSystemMailControl>("InfoBlock2withComment"));
				else
					this.Container.AddChild<InfoSystemMailControl>(IoCSetup.Resolve<InfoSystemMailControl>("InfoBlock2"));

                this.Container.AddChild<UserInfoSystemMailControl>(new UserInfoSystemMailControl(false));

				break;

			case SystemMailType.NotAcceptClanInvitation:
				this.Container.AddChild<InfoSystemMailControl>(IoCSetup.Resolve<InfoSystemMailControl>("InfoBlock2"));
                this.Container.AddChild<UserInfoSystemMailControl>(new UserInfoSystemMailControl(false));

				break;

			case SystemMailType.ClanManagement:
				// Mail.Message is parsed as JSON, and its "aid" value is stored in Data as
				// "alliance_id" before the view block is added; this is skipped when the message
				// or its user is null.
				if (Mail.MessageUser != null && Mail.Message != null)
				{
					SimpleJson.JSONNode jsonMessage = SimpleJson.JSON.Parse(Mail.Message);
					this.Data.Set("alliance_id", jsonMessage["aid"].AsInt);
				}
				this.Container.AddChild<InfoViewSystemMailControl>(IoCSetup.Resolve<InfoViewSystemMailControl>());
                this.Container.AddChild<UserInfoSystemMailControl>(new UserInfoSystemMailControl(false));

				break;
			case SystemMailType.Common:
				this.Container.AddChild<InfoCaptionSystemMailControl>(IoCSetup.Resolve<InfoCaptionSystemMailControl>(null));
				break;	

			case SystemMailType.YouAcceptClanInvitation:
				if (!string.IsNullOrEmpty(Mail.System.MessageText))
					this.Container.AddChild<InfoSystemMailControl>(IoCSetup.Resolve<InfoSystemMailControl>("InfoBlock2withComment"));
				else
					this.Container.AddChild<InfoSystemMailControl>(IoCSetup.Resolve<InfoSystemMailControl>("InfoBlock2"));

				this.Container.AddChild<AllianceInfoSystemMailControl>(IoCSetup.Resolve<AllianceInfoSystemMailControl>());

				break;

			case SystemMailType.ClanInvitation:

				// A decline sound is set, and the control's remove event is routed to the same
				// handler as the navigation delete.
				AcceptSystemMailControl acceptClanInvitationControl = IoCSetup.Resolve<AcceptSystemMailControl>();
				acceptClanInvitationControl.DeclineClickSound = "alliance_invitation_cancel";
				this.Container.AddChild<AcceptSystemMailControl>(acceptClanInvitationControl);
				acceptClanInvitationControl.RemoveClicked += this.RemoveClickedHandler;

				this.Container.AddChild<AllianceInfoSystemMailControl>(IoCSetup.Resolve<AllianceInfoSystemMailControl>());

				break;
			case SystemMailType.CompetitionAwards:
				this.Container.AddChild<InfoSystemMailControl>(IoCSetup.Resolve<InfoSystemMailControl>(null));

				BonusListCaptionSystemMailControl awardsContainer = this.Container.AddChild<BonusListCaptionSystemMailControl>(new BonusListCaptionSystemMailControl { Caption = this.GetRewardCaptionText() });

				// Each present gets one item, with a separator hook before every item but the
				// first. Example: 3 presents give item, separator, item, separator, item. The
				// other award loops below follow the same pattern.
				for (int i = 0; i < Mail.System.CompetitionMessage.Presents.List.Count; i++) 
				{
					PresentData present = Mail.System.CompetitionMessage.Presents[i];
					if (i != 0)
						this.AddAwardsListSeparator(awardsContainer);

					awardsContainer.AddChild<CompetitionAwardsListItemControl>(IoCSetup.Resolve<CompetitionAwardsListItemControl>(present, true));
				}

				break;
			case SystemMailType.CompetitionEntry:
				this.Container.AddChild<SystemCompetitionInfoControl>(IoCSetup.Resolve<SystemCompetitionInfoControl>(Mail.System.CompetitionMessage.ImageURL));

				// The award list and its info caption appear only when presents exist;
				// CompetitionWinner gets the same result by breaking early.
				if (Mail.System.CompetitionMessage.Presents.Count > 0)
				{
					CompetitionAwardsListShortControl awardsList = this.Container.AddChild<CompetitionAwardsListShortControl>(new CompetitionAwardsListShortControl { Title = this.GetRewardCaptionText() });
					this.AddInfoCaption(this.Container, awardsList);

					for (int i = 0; i < Mail.System.CompetitionMessage.Presents.List.Count; i++)
					{
						PresentData present = Mail.System.CompetitionMessage.Presents[i];
						if (i != 0)
							this.AddAwardsListSeparator(awardsList);

						awardsList.AddChild<CompetitionAwardsListItemControl>(IoCSetup.Resolve<CompetitionAwardsListItemControl>(present, true));
					}
				}
				break;
			case SystemMailType.CompetitionWinner:
				this.Container.AddChild<SystemCompetitionInfoControl>(IoCSetup.Resolve<SystemCompetitionInfoControl>(Mail.System.CompetitionMessage.ImageURL));

				if (Mail.System.CompetitionMessage.Presents.Count == 0)
					break;

				CompetitionAwardsListShortControl winnerAwardsList = this.Container.AddChild<CompetitionAwardsListShortControl>(new CompetitionAwardsListShortControl { Title = this.GetRewardCaptionText() });
				this.AddInfoCaption(this.Container, winnerAwardsList);

				for (int i = 0; i < Mail.System.CompetitionMessage.Presents.List.Count; i++) 
				{
					PresentData present = Mail.System.CompetitionMessage.Presents[i];
					if (i != 0)
						this.AddAwardsListSeparator(winnerAwardsList);

					winnerAwardsList.AddChild<CompetitionAwardsListItemControl>(IoCSetup.Resolve<CompetitionAwardsListItemControl>(present, true));
				}

				break;
			case SystemMailType.CompetitionSending:
				this.Container.AddChild<InfoSystemMailControl>(IoCSetup.Resolve<InfoSystemMailControl>(null));

				if (Mail.System.CompetitionMessage.Presents.Count > 0)
				{
					BonusListCaptionSystemMailControl sendList = this.Container.AddChild<BonusListCaptionSystemMailControl>(new BonusListCaptionSystemMailControl { Caption = this.GetRewardCaptionText() });

					for (int i = 0; i < Mail.System.CompetitionMessage.Presents.List.Count; i++) 
					{
						PresentData present = Mail.System.CompetitionMessage.Presents[i];
						if (i != 0)
							this.AddAwardsListSeparator(sendList);

						sendList.AddChild<CompetitionAwardsListItemControl>(IoCSetup.Resolve<CompetitionAwardsListItemControl>(present, true));
					}
				}

				break;

			case SystemMailType.CompetitionAllianceResult:
            case SystemMailType.CompetitionAllianceMilitaryPowerResult:
				this.Container.AddChild<SystemCompetitionInfoControl>(IoCSetup.Resolve<SystemCompetitionInfoControl>(new object[] { Mail.System.CompetitionMessage.ImageURL }));
				this.Container.AddChild<InfoSystemMailControl>(IoCSetup.Resolve<InfoSystemMailControl>(null));

				if (Mail.System.CompetitionMessage.Presents.Count == 0)
					break;

				CompetitionAwardsListShortControl competitionAwardsList = this.Container.AddChild<CompetitionAwardsListShortControl>(new CompetitionAwardsListShortControl { Title = this.GetRewardCaptionText() });				

				for (int i = 0; i < Mail.System.CompetitionMessage.Presents.List.Count; i++) 
				{
					PresentData present = Mail.System.CompetitionMessage.Presents[i];
					if (i != 0)
						this.AddAwardsListSeparator(competitionAwardsList);

					competitionAwardsList.AddChild<CompetitionAwardsListItemControl>(IoCSetup.Resolve<CompetitionAwardsListItemControl>(present, true));
				}

				break;
			
			case SystemMailType.BattleForWonder:
				this.InitBlockWonderLost();
				break;

			case SystemMailType.BonusForBattleForWonder:
				this.InitBlockWonderCapture();
				break;
				
			case SystemMailType.BonusForBattleForWonderPoint:
				this.InitBlockWonderState();
				break;

			case SystemMailType.CompetitorWonderWithDraw:
				this.Container.AddChild<WonderInfoSystemMailControl>(IoCSetup.Resolve<WonderInfoSystemMailControl>());
				BonusListCaptionSystemMailControl leavyContainer = this.Container.AddChild<BonusListCaptionSystemMailControl>(new BonusListCaptionSystemMailControl { Caption = Language.MailMoreDetailed_Dialogs.Levy });
                // Shows a single silver levy line built from SilverBonus.
                leavyContainer.AddChild<CompetitionAwardsListItemControl>(IoCSetup.Resolve<CompetitionAwardsListItemControl>(Mail.System.SilverBonus, PresentType.Resource, ResourceType.Silver, false, true));
				break;
				
			case SystemMailType.BonusOwnerForBattleForWonder:
				this.Container.AddChild<WonderInfoSystemMailControl>(IoCSetup.Resolve<WonderInfoSystemMailControl>());
				this.Container.AddChild<InfoCaptionSystemMailControl>(IoCSetup.Resolve<InfoCaptionSystemMailControl>(GetDignityPrefabName()));
				break;			

			case SystemMailType.EffectDignity:			
				this.Container.AddChild<WonderInfoSystemMailControl>(IoCSetup.Resolve<WonderInfoSystemMailControl>());
                this.Container.AddChild<DignityEffectListSystemMailControl>(IoCSetup.Resolve<DignityEffectListSystemMailControl>(null));
				break;
            
			case SystemMailType.BonusForBattleForWonderSuccess:
				this.InitBlockWonderBonus();	
				BonusListCaptionSystemMailControl bonustContainer = this.Container.AddChild<BonusListCaptionSystemMailControl>(new BonusListCaptionSystemMailControl { Caption = this.GetRewardCaptionText() });

				// Two reward lines, valor then silver, with one separator hook between them.
				bonustContainer.AddChild<CompetitionAwardsListItemControl>(IoCSetup.Resolve<CompetitionAwardsListItemControl>(Mail.System.ValorBonus, PresentType.Famepoint, ResourceType.Valor, true, true));
				AddAwardsListSeparator(bonustContainer);
                bonustContainer.AddChild<CompetitionAwardsListItemControl>(IoCSetup.Resolve<CompetitionAwardsListItemControl>(Mail.System.SilverBonus, PresentType.Resource, ResourceType.Silver, true, true));
                break;

		case SystemMailType.MarketFeedbackReceived:
		case SystemMailType.MarketFeedbackCanceled:
				this.Container.AddChild<InfoSystemMailControl>(IoCSetup.Resolve<InfoSystemMailControl>("InfoBlock2"));
				break;

			case SystemMailType.StorylineEvent:
			case SystemMailType.StorylineEventPlus:
                this.Container.AddChild<SystemCompetitionInfoControl>(new SystemCompetitionInfoControl(Mail.System.CompetitionMessage.ImageURL, "Mail/System/Block/CompetitionInfoBlock"));
                this.Container.AddChild<InfoBlockKingdomBattle>(IoCSetup.Resolve<InfoBlockKingdomBattle>());
                break;
            
            case SystemMailType.StorylineEvent3Plus:
                this.Container.AddChild<SystemCompetitionInfoControl>(new SystemCompetitionInfoControl(Mail.System.CompetitionMessage.ImageURL, "Mail/System/Block/CompetitionInfoBlock"));
                this.Container.AddChild<InfoBlockKingdomBattle>(IoCSetup.Resolve<InfoBlockKingdomBattle>());

                // Any hint from an earlier rebuild of this dialog is cleaned before a new one
                // replaces it in Data; Clean disposes the last stored hint.
                HintControl hint = this.Data.Get<HintControl>("hint");

                if (hint != null)
                    hint.Clean();

                this.Data.Set("hint", new HintControl(this.Container.Instance, 50));

                // Regular and leader present blocks are added independently, each only when its
                // list is non-empty.
                if (Mail.System.CompetitionMessage.Presents.Count > 0)
                    this.Container.AddChild<AllianceBattlePresentsSystemMailControl>(IoCSetup.Resolve<AllianceBattlePresentsSystemMailControl>(Mail.System.CompetitionMessage.Presents.List));

                if (Mail.System.CompetitionMessage.LeaderPresents.Count > 0)
                    this.Container.AddChild<AllianceBattlePresentsSystemMailControl>(IoCSetup.Resolve<AllianceBattlePresentsSystemMailControl>(Mail.System.CompetitionMessage.LeaderPresents.List, "LeaderPresentsBlock"));

                break;
			
			case SystemMailType.StorylineResult:
			case SystemMailType.StorylineResultPlus:
			case SystemMailType.WheelMarketControll:
			case SystemMailType.TurningPlatformsEvent:
                // These four subtypes share one layout: an info block, then a reward list only
                // when presents exist.
                this.Container.AddChild<InfoSystemMailControl>(IoCSetup.Resolve<InfoSystemMailControl>(null));

                if (Mail.System.CompetitionMessage.Presents.Count == 0)
					break;

                BonusListCaptionSystemMailControl stPresentsContainer = this.Container.AddChild<BonusListCaptionSystemMailControl>(new BonusListCaptionSystemMailControl { Caption = this.GetRewardCaptionText() });

				for (int i = 0; i < Mail.System.CompetitionMessage.Presents.List.Count; i++)
				{
					PresentData present = Mail.System.CompetitionMessage.Presents[i];
					if (i != 0)
						this.AddAwardsListSeparator(stPresentsContainer);

                    stPresentsContainer.AddChild<CompetitionAwardsListItemControl>(IoCSetup.Resolve<CompetitionAwardsListItemControl>(present, true));
				}

				break;

            case SystemMailType.StageCompetitionDone:
                {
                    this.Container.AddChild<SystemCompetitionInfoControl>(IoCSetup.Resolve<SystemCompetitionInfoControl>(Mail.System.StageCompetitionMessage.ImageURL));
                    this.Container.AddChild<StageCompetitionPointsMailControl>(IoCSetup.Resolve<StageCompetitionPointsMailControl>());
                    break;
                }
            case SystemMailType.ThroneWinner:
                {
                    this.InitCompetitionThroneWinner();
                    break;
                }
            case SystemMailType.ThroneWinnerNotice:
                this.Container.AddChild<ThroneWinnerNoticeSystemMailControl>(IoCSetup.Resolve<ThroneWinnerNoticeSystemMailControl>());
                break;

            case SystemMailType.ExchangeRating:
                this.Container.AddChild<InfoSystemMailControl>(IoCSetup.Resolve<InfoSystemMailControl>("InfoBlock2"));
                break;

            case SystemMailType.CostumesSetReminder:
                this.Container.AddChild<InfoSystemMailControlWithPoint>(IoCSetup.Resolve<InfoSystemMailControlWithPoint>());
                this.Container.AddChild<UserInfoSystemMailControl>(new UserInfoSystemMailControl(false));
                break;

            case SystemMailType.PlayerReceiveAdditionalResource:
                this.Container.AddChild<InfoSystemMailControl>(IoCSetup.Resolve<InfoSystemMailControl>("InfoBlock2"));
                break;
            case SystemMailType.ThroneConquest:
                this.Container.AddChild<ThroneInfoSystemMailControl>(IoCSetup.Resolve<ThroneInfoSystemMailControl>());
                break;
            case SystemMailType.ThroneWinnerReminder:
                this.Container.AddChild<SystemCompetitionInfoControl>(IoCSetup.Resolve<SystemCompetitionInfoControl>(Mail.System.CompetitionMessage.ImageURL));
                this.Container.AddChild<InfoCaptionSystemMailControl>(IoCSetup.Resolve<InfoCaptionSystemMailControl>("InfoCaptionBlock2"));
                break;
			case SystemMailType.DropAttackBlockReason:
				this.Container.AddChild<InfoSystemMailControl>(IoCSetup.Resolve<InfoSystemMailControl>("InfoBlock2"));
				break;
		}

		// Starts with the details section collapsed, hiding every body child that follows the
		// first ReportMailDetails.
		this.DetailsChangedHandler(false);

		this.LockUpdate(false);
	}

	/// <summary>
	/// Sets visibility for every Container child after the first ReportMailDetails; that control
	/// and all children before it are left alone, and with no such control nothing changes. It
	/// locks updates only when the caller has not already done so, so the call inside AddBlocks
	/// does not unlock early. Example: children [DayTime, Details, A, B] with false hide A and B.
	/// </summary>
	protected void DetailsChangedHandler(bool visible)
	{
		bool isLocked = this.IsUpdateLocked;

		if (!isLocked) 
			this.LockUpdate(true);

		bool skipFlag = false;

		for (int index = 0; index < this.Container.ChildCount; index++)
		{
			DynamicControl child = this.Container.GetChild(index);
			if (!skipFlag)
			{
				ReportMailDetails v = child as ReportMailDetails;
				if (v != null)
					skipFlag = true;
			}
			else
			{
				child.Visible = visible;
			}
		}

		if (!isLocked)
			this.LockUpdate(false);
	}
	
	private void PrevClickedHandler() 
	{
		this.FirePrevClicked();
	}

	/// <summary>
	/// With a locally loaded next mail it just fires NextClicked. Otherwise it subscribes to
	/// MailAdd and requests one mail at offset MailCount - counter - 1, then advances and saves the
	/// counter. Example: MailCount 20 and counter 0 request offset 19, count 1, and store counter
	/// 1.
	/// </summary>
	private void NextClickedHandler()
	{
		if (!this._nexIsEnabled)
		{
			if (this._nextRequestPending)
				return;
			this._nextRequestPending = true;
			CoreBase.Server.Mail.MailAdd += this.MailAddHandler;
			CoreBase.Server.Mail.RequestDialogs(MailGroup.System, this.MailCount - this._currentStartIndex - 1, 1);

			this._currentStartIndex++;
			this.Data.Set("currentStartIndex", this._currentStartIndex);
		}
		else
			this.FireNextClicked();		
	}
		
	private void RemoveClickedHandler() 
	{
		this.FireRemoveClicked();
	}
	
	/// <summary>
	/// Unsubscribes first so it runs once per request, clears the pending flag, then moves to the
	/// next mail.
	/// </summary>
	private void MailAddHandler(MailReportEventData data)
	{
		CoreBase.Server.Mail.MailAdd -= this.MailAddHandler;
		this._nextRequestPending = false;
		this.FireNextClicked();
	}
}
