/*
 * Shows one competition participant as a row with nickname, rounded point rating, avatar and a
 * highlight when the row is the signed-in user. Each public constructor funnels through the
 * UserData constructor, which stores _user, and the member-data overloads then keep their own
 * record; only the competition-member overload supplies points. CreateControls fills the bound
 * properties from _user. ShowInfoClick asks the enemy manager for that user's statistics and opens
 * the enemy info panel when the matching reply arrives, and Clean detaches that handler if the row
 * goes away first.
 */
using System;
using UnityEngine;

public class CompetitionAllianceMemberControl : DynamicControl
{
    private readonly UserCompetitionMemberData _member;
    private readonly Data.AllianceMemberData _allianceMember;
    protected Data.UserData _user;

    protected CompetitionAllianceMemberControl(string prefab = "Competitions/CompetitionAllianceMemberControl")
        : base(prefab)
    {
    }

    /// <summary>
    /// Passing null yields a row with no user, which CreateControls leaves blank and ShowInfoClick
    /// ignores.
    /// </summary>
    public CompetitionAllianceMemberControl(UserCompetitionMemberData member)
        : this(member != null ? member.User : null)
    {
        _member = member;
    }

    public CompetitionAllianceMemberControl(Data.AllianceMemberData member)
        : this(member != null ? member.User : null)
    {
        _allianceMember = member;
    }

    public CompetitionAllianceMemberControl(Data.UserData user) : this("Competitions/CompetitionAllianceMemberControl")
    {
        _user = user;
    }

    /// <summary>
    /// Each value is held in an EZData property that the prefab binds to; the plain C# property
    /// beside it reads and writes that same property.
    /// </summary>
    private readonly EZData.Property<string> _privateNicknameProperty = new EZData.Property<string>();
    public EZData.Property<string> NicknameProperty
    {
        get { return _privateNicknameProperty; }
    }

    public string Nickname
    {
        get { return NicknameProperty.GetValue(); }
        set { NicknameProperty.SetValue(value); }
    }

    private readonly EZData.Property<string> _privateRatingProperty = new EZData.Property<string>();
    public EZData.Property<string> RatingProperty
    {
        get { return _privateRatingProperty; }
    }

    public string Rating
    {
        get { return RatingProperty.GetValue(); }
        set { RatingProperty.SetValue(value); }
    }

    private readonly EZData.Property<bool> _privateSelectedProperty = new EZData.Property<bool>();
    public EZData.Property<bool> SelectedProperty
    {
        get { return _privateSelectedProperty; }
    }

    public bool Selected
    {
        get { return SelectedProperty.GetValue(); }
        set { SelectedProperty.SetValue(value); }
    }

    private readonly EZData.Property<bool> _privateClickEffectEnableProperty = new EZData.Property<bool>();
    public EZData.Property<bool> ClickEffectEnableProperty
    {
        get { return _privateClickEffectEnableProperty; }
    }

    public bool ClickEffectEnable
    {
        get { return ClickEffectEnableProperty.GetValue(); }
        set { ClickEffectEnableProperty.SetValue(value); }
    }

    private readonly EZData.Property<Texture2D> _privateAvatarProperty = new EZData.Property<Texture2D>();
    public EZData.Property<Texture2D> AvatarProperty
    {
        get { return _privateAvatarProperty; }
    }

    public Texture2D Avatar
    {
        get { return AvatarProperty.GetValue(); }
        set { AvatarProperty.SetValue(value); }
    }

    /// <summary>
    /// Does nothing, not even the click sound, for a row built without a user.
    /// </summary>
    public void ShowInfoClick()
    {
        if (_user == null)
        {
            return;
        }
        SoundManager.Instance.PlaySoundByName("kb_player_info", false, "click_base");
        // Subscribes before the request so a reply is not missed; the handler unsubscribes on
        // receipt of this user's.
        CoreBase.Game.EnemyManager.StatisticReceived += UserStatisticReceivedHandler;
        CoreBase.Game.EnemyManager.RequestStatistic(_user.Id);
    }

    /// <summary>
    /// PressStart and PressEnd keep the click effect on for the length of a press.
    /// </summary>
    public void PressStart()
    {
        ClickEffectEnable = true;
    }

    public void PressEnd()
    {
        ClickEffectEnable = false;
    }

    public override void Clean()
    {
        base.Clean();
        // Detaches the statistics handler in case the row is cleaned before the reply comes, so a
        // late reply opens no panel for a row that is gone.
        CoreBase.Game.EnemyManager.StatisticReceived -= UserStatisticReceivedHandler;
    }

    protected override void CreateControls()
    {
        base.CreateControls();

        if (_user == null)
        {
            return;
        }

        Nickname = _user.Name;
        // Points are rounded to a whole number before separator formatting, and Math.Round sends
        // halves to the even neighbour, so 2.5 shows as 2 and 3.5 as 4. Rows built without
        // competition member data show 0.
        Rating = Helper.FormatNumberWithSeparator(Math.Round(_member != null ? _member.Points : 0d), ",");
        Helper.LoadUserAvatar(_user, AvatarProperty);
        // Marks the row when it belongs to the signed-in user.
        Selected = _user.Id == CoreBase.Game.User.Id;
    }

    private void UserStatisticReceivedHandler(Data.UserStatistic user)
    {
        // Statistics of other players, asked for elsewhere, are not this member's.
        if (user.User.Id != _user.Id)
        {
            return;
        }
        // Unsubscribes on the first matching reply, so one request opens the panel once.
        CoreBase.Game.EnemyManager.StatisticReceived -= UserStatisticReceivedHandler;
        PanelManager.ShowEnemyPlayerPanel(user, EnemyPlayerPanel.EnemyPlayerPanelTab.Info);
    }
}
