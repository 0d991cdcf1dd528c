/*
 * Shows the throne kingdom's wonder icon and the user named in the mail. The user's name with
 * alliance tag and avatar are included. The info button fetches that user's statistics and opens
 * the player panel on its Info tab.
 */
using Data;

using EZData;

using UnityEngine;

public class ThroneWinnerUserInfoSystemMailControl : SystemCommonBlock {
    private readonly Property<Texture2D> _privateIconProperty = new Property<Texture2D>();
    private readonly Property<string> _privateUserTextProperty = new Property<string>();
    private readonly Property<Texture2D> _privateUserAvatarProperty = new Property<Texture2D>();

    public ThroneWinnerUserInfoSystemMailControl() : base("ThroneWinner/ThroneWinnerUserInfoSystemMailControl") {
    }

    public Property<Texture2D> IconProperty {
        get { return _privateIconProperty; }
    }

    public Texture2D Icon {
        get { return IconProperty.GetValue(); }
        set { IconProperty.SetValue(value); }
    }

    public Property<string> UserTextProperty {
        get { return _privateUserTextProperty; }
    }

    public string UserText {
        get { return UserTextProperty.GetValue(); }
        set { UserTextProperty.SetValue(value); }
    }

    public Property<Texture2D> UserAvatarProperty {
        get { return _privateUserAvatarProperty; }
    }

    public Texture2D UserAvatar {
        get { return UserAvatarProperty.GetValue(); }
        set { UserAvatarProperty.SetValue(value); }
    }

    public void InfoBtnClick() {
        // The reply comes to a callback, so no event handler needs removing later.
        RequestUserStatistic(Mail.System.User, delegate(UserStatistic data) {
            PanelManager.ShowEnemyPlayerPanel(data, EnemyPlayerPanel.EnemyPlayerPanelTab.Info);
        });
    }

    protected override void CreateControls() {
        base.CreateControls();

        // The icon is set before the user check, so it shows even when the mail has no user.
        SetImage(IconProperty, DataHelper.GetWonderByKingdom(DataHelper.ThroneKingdomId).Icon, false);

        UserData user = Mail.System.User;
        // Without a user, the text and avatar stay empty.
        if(user == null)
            return;

        UserText = string.Format(Language.EmperorKingdom.GloryRulerJotunheim_Parameter, DataHelper.GetUserNameWithAllianceTag(user));
        Helper.LoadUserAvatar(user, UserAvatarProperty);
    }
}
