/*
 * Shows the throne kingdom's wonder icon, the user who holds or rules it, a status line and a
 * time, all bound to a prefab through properties. While a throne competition is active, the shown
 * user is whoever holds the current world location; otherwise it is the emperor from DataHelper.
 * CreateControls fills everything once from that user and from the location's WonderState.
 * FrameUpdate keeps refreshing the time while the shown user is not a winner. InfoBtnClick picks
 * the same user, requests their statistics and opens the enemy player panel with them.
 */
using EZData;
using Braredex.Vikings.Server.API.Dictionary;
using UnityEngine;
using DictionaryInfo;
using Data;

public class ThroneInfoBlock : DynamicControl
{
    /// <summary>
    /// Bindable backing properties for the prefab; each public pair below exposes one of them for
    /// binding and as a plain get/set value.
    /// </summary>
    private readonly Property<Texture2D> _privateIconProperty = new Property<Texture2D>();
    private readonly Property<string> _privateUserTextProperty = new Property<string>();
    private readonly Property<bool> _privateUserVisibleProperty = new Property<bool>();
    private readonly Property<bool> _privateIsAllianceProperty = new Property<bool>();
    private readonly Property<Texture2D> _privateUserAvatarProperty = new Property<Texture2D>();
    private readonly Property<string> _privateStatusProperty = new Property<string>();
    private readonly Property<string> _privateTimeProperty = new Property<string>();
    private readonly Property<bool> _privateTimeVisibleProperty = new Property<bool>();
    private readonly Property<bool> _privateIsWinnerProperty = new Property<bool>();

    public ThroneInfoBlock() : base("WorldThrone/ThroneInfoBlock")
    {
    }

    public Property<Texture2D> IconProperty
    {
        get { return _privateIconProperty; }
    }

    public Texture2D Icon
    {
        get { return IconProperty.GetValue(); }
        set { IconProperty.SetValue(value); }
    }

    public Property<string> UserTextProperty
    {
        get { return _privateUserTextProperty; }
    }

    public string UserText
    {
        get { return UserTextProperty.GetValue(); }
        set { UserTextProperty.SetValue(value); }
    }

    public Property<bool> UserVisibleProperty
    {
        get { return _privateUserVisibleProperty; }
    }

    public bool UserVisible
    {
        get { return UserVisibleProperty.GetValue(); }
        set { UserVisibleProperty.SetValue(value); }
    }

    public Property<bool> IsAllianceProperty
    {
        get { return _privateIsAllianceProperty; }
    }

    public bool IsAlliance
    {
        get { return IsAllianceProperty.GetValue(); }
        set { IsAllianceProperty.SetValue(value); }
    }

    public Property<Texture2D> UserAvatarProperty
    {
        get { return _privateUserAvatarProperty; }
    }

    public Texture2D UserAvatar
    {
        get { return UserAvatarProperty.GetValue(); }
        set { UserAvatarProperty.SetValue(value); }
    }

    public Property<string> StatusProperty
    {
        get { return _privateStatusProperty; }
    }

    public string Status
    {
        get { return StatusProperty.GetValue(); }
        set { StatusProperty.SetValue(value); }
    }

    public Property<string> TimeProperty
    {
        get { return _privateTimeProperty; }
    }

    public string Time
    {
        get { return TimeProperty.GetValue(); }
        set { TimeProperty.SetValue(value); }
    }

    public Property<bool> TimeVisibleProperty
    {
        get { return _privateTimeVisibleProperty; }
    }

    public bool TimeVisible
    {
        get { return TimeVisibleProperty.GetValue(); }
        set { TimeVisibleProperty.SetValue(value); }
    }

    public Property<bool> IsWinnerProperty
    {
        get { return _privateIsWinnerProperty; }
    }

    public bool IsWinner
    {
        get { return IsWinnerProperty.GetValue(); }
        set { IsWinnerProperty.SetValue(value); }
    }

    public void InfoBtnClick()
    {
        CompetitionData activeThroneCompetition = CoreBase.Game.CompetitionsManager.ActiveThroneCompetition;
        // Same rule as CreateControls: the location holder during an active competition, the
        // emperor otherwise; with no user the click does nothing.
        IUser user = activeThroneCompetition != null ? UserInLocation : DataHelper.EmperorUser;

        if (user != null)
        {
            RequestUserStatistic(user.Id, (UserStatistic data) =>
            {
                PanelManager.ShowEnemyPlayerPanel(data, EnemyPlayerPanel.EnemyPlayerPanelTab.Info);
            });
        }
    }

    /// <summary>
    /// States not listed leave Status unchanged.
    /// </summary>
    protected virtual void SetStatusText()
    {
        switch (Data.WorldLocation.Data.WonderState)
        {
            case WonderLocationState.Free:
                Status = Language.EmperorKingdom.Status_NotCaptured;
                break;
            case WonderLocationState.CapturedByAlliance:
                // The status says captured by you only when the location holder is the current
                // user.
                Status =
                    UserInLocation != null &&
                    UserInLocation.Id == CoreBase.Game.User.Id
                        ? Language.EmperorKingdom.Status_CapturedByYou
                        : Language.EmperorKingdom.Status_Captured;
                break;
            case WonderLocationState.Blocked:
                Status = Language.EmperorKingdom.Status_Unavailable;
                break;
        }
    }

    protected virtual void SetUserText()
    {
        switch (Data.WorldLocation.Data.WonderState)
        {
            case WonderLocationState.Free:
                UserText = Language.EmperorKingdom.ThroneJotunheimNotCaptured;
                break;
            case WonderLocationState.CapturedByAlliance:
                // With no holder, the enemy jarl text is used; another user's holder text shows
                // them with their alliance tag.
                if (UserInLocation == null)
                    UserText = Language.EmperorKingdom.ThroneJotunheimCapturedEnemyJarl;
                else if (UserInLocation.Id == CoreBase.Game.User.Id)
                    UserText = Language.EmperorKingdom.YouCapturedThroneJotunheim;
                else
                    UserText = string.Format(Language.EmperorKingdom.ThroneJotunheimWasCapturedBy,
                        GetUserName(UserInLocation));
                break;
            case WonderLocationState.Blocked:
                // A blocked location names the emperor when one exists and otherwise reuses the
                // not-captured text.
                var emperorUser = DataHelper.EmperorUser;
                UserText = emperorUser != null
                    ? string.Format(Language.EmperorKingdom.RulerJotunheimPlayer, emperorUser.Name)
                    : Language.EmperorKingdom.ThroneJotunheimNotCaptured;
                break;
        }
    }

    public string GetUserName(UserData user)
    {
        // For example, tag X and name Y give "[X] Y".
        return string.Format("[{0}] {1}", user.Alliance.Tag, user.Name);
    }

    protected override void CreateControls()
    {
        base.CreateControls();

        // The icon comes from the wonder of the kingdom given by the Z coordinate of the
        // location's point.
        SetImage(IconProperty, DataHelper.GetWonderByKingdom(Data.WorldLocation.Data.Point.Z).Icon);

        var competitionData = CoreBase.Game.CompetitionsManager.ActiveThroneCompetition;
        var emperorUser = DataHelper.EmperorUser;

        IUser user = competitionData != null ? UserInLocation : emperorUser;

        UserVisible = user != null;

        if (UserVisible)
        {
            Helper.LoadUserAvatar(user, UserAvatarProperty);

            var emperor = DataHelper.Emperor;

            // && binds before ||, so the time shows when the current user holds the location
            // during a competition, or whenever an emperor exists; with a competition running,
            // another holder and no emperor it stays hidden.
            TimeVisible = competitionData != null && user.Id == CoreBase.Game.User.Id || emperor != null;
            // A winner means no competition is running and the shown user is the emperor; its time
            // is the fixed capture duration, not a live countdown.
            IsWinner = competitionData == null;

            if (IsWinner && emperor != null)
                Time = Helper.SecondsToString(emperor.CaptureDuration, " ");
            // Flags another user who shares the current user's alliance; the current user is never
            // flagged.
            IsAlliance = user.Id != CoreBase.Game.User.Id && user.Alliance != null && CoreBase.Game.User.HasAlliance() &&
                         user.Alliance.Id == CoreBase.Game.User.Alliance.Id;
        }

        // Text and status are set even when no user is shown, because they depend only on
        // WonderState and the holder.
        SetUserText();
        SetStatusText();
    }

    protected override void FrameUpdate()
    {
        base.FrameUpdate();

        // Only a visible, non-winner time is refreshed each frame; the winner's capture duration
        // set in CreateControls stays fixed.
        if (Data == null || !TimeVisible) return;
        if (IsWinner)
            return;

        Time = Helper.SecondsToString(
            Data.WorldLocation.Data.ThroneOwnerChangeTime, " ");
    }

    /// <summary>
    /// Read from the current world location on every access, so it follows location changes.
    /// </summary>
    private UserData UserInLocation
    {
        get { return Data.WorldLocation.Data.User; }
    }
}
