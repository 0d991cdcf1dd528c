/// <summary>
/// Shows the winner of a completed throne battle competition (avatar, name with alliance tag and a
/// caption) and opens that player's info panel on click. CreateControls reads the status from the
/// "competitionData" entry and the winner from "competitionDataDetails". It shows the user block
/// only when the status is Completed and GetWinner(256, 512) returns a point that has a user. Each
/// displayed value lives in an EZData property that the layout binds to, with a plain wrapper
/// property over it.
/// </summary>
public class ThroneBattleCompetitionImageControl : CompetitionImageControl {

    private readonly EZData.Property<bool> _privateUserVisibleProperty
        = new EZData.Property<bool>();

    private readonly EZData.Property<UnityEngine.Texture2D> _privateUserAvatarProperty
        = new EZData.Property<UnityEngine.Texture2D>();

    private readonly EZData.Property<string> _privateUserTextProperty
        = new EZData.Property<string>();

    private readonly EZData.Property<string> _privateUserNameProperty
        = new EZData.Property<string>();

    public ThroneBattleCompetitionImageControl() : base("Competitions/ThroneBattle/ThroneBattleCompetitionImageControl") {
            // Hidden by default, so the block stays invisible until CreateControls has confirmed a
            // completed competition with a winner.
            UserVisible = false;
    }

    public EZData.Property<bool> UserVisibleProperty {
        get {
            return _privateUserVisibleProperty;
        }
    }

    public bool UserVisible {
        get {
            return UserVisibleProperty.GetValue();
        }
        set {
            UserVisibleProperty.SetValue(value);
        }
    }

    public EZData.Property<UnityEngine.Texture2D> UserAvatarProperty {
        get {
            return _privateUserAvatarProperty;
        }
    }

    public UnityEngine.Texture2D UserAvatar {
        get {
            return UserAvatarProperty.GetValue();
        }
        set {
            UserAvatarProperty.SetValue(value);
        }
    }

    public EZData.Property<string> UserTextProperty {
        get {
            return _privateUserTextProperty;
        }
    }

    public string UserText {
        get {
            return UserTextProperty.GetValue();
        }
        set {
            UserTextProperty.SetValue(value);
        }
    }

    public EZData.Property<string> UserNameProperty {
        get {
            return _privateUserNameProperty;
        }
    }

    public string UserName {
        get {
            return UserNameProperty.GetValue();
        }
        set {
            UserNameProperty.SetValue(value);
        }
    }

    public void UserClicked() {
        // Looks the winner up again from the details data instead of keeping it from
        // CreateControls, so a click quietly does nothing if the data or the winner is absent.
        CompetitionData a = this.Data.Get<CompetitionData>("competitionDataDetails");
        if (a == null) {
            return;
        }
        ThroneBattleCapturePoint b = a.ThroneBattle.GetWinner(256, 512);
        if (b == null) {
            return;
        }
        // The enemy player panel opens only inside the callback, after the statistic request has
        // answered.
        RequestUserStatistic(b.User, new ParameterHandler<Data.UserStatistic> (
            (Data.UserStatistic data) =>
        {
            PanelManager.ShowEnemyPlayerPanel(data, EnemyPlayerPanel.EnemyPlayerPanelTab.Info);
            return;
        }
        ));
    }

    protected override void CreateControls() {
        base.CreateControls();
        CompetitionData a = this.Data.Get<CompetitionData>("competitionData");
        CompetitionData b = this.Data.Get<CompetitionData>("competitionDataDetails");
        if (a == null || b == null) {
            return;
        }
        // Any status other than Completed hides the block and skips the winner lookup entirely.
        UserVisible = a.CompetitionStatus == Braredex.Vikings.Server.API.Dictionary.CompetitionStatus.Completed;
        if (!UserVisible) {
            return;
        }
        ThroneBattleCapturePoint c = b.ThroneBattle.GetWinner(256, 512);
        // A winner point with no user also hides the block, so avatar, name and text are loaded
        // only for a real user.
        UserVisible = c != null && c.User != null;
        if (!UserVisible) {
            return;
        }
        Helper.LoadUserAvatar(c.User, UserAvatarProperty);
        UserName = DataHelper.GetUserNameWithAllianceTag(c.User);
        // Picks one of two captions by comparing the winner's Id with the signed-in user's Id.
        UserText = (c.User.Id != CoreBase.Game.User.Id ? Language.EmperorKingdom.BecameRulerJotunheim : Language.EmperorKingdom.GloryRulerJotunheim);
    }
}
