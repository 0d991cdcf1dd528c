/*
 * Fills the header of a battle report for one side, with the Attacker flag choosing which party is
 * shown. CreateControls sets the action label, then, if the party has a user, the avatar, the
 * victory flag, the kingdom markers, the onslaught march count, the name and power or an
 * unavailable message, and finally the map position. The kingdom markers compare the CityPhantom
 * and alliance data of both users against the competition type. The info button requests the
 * user's statistics and opens the enemy panel from the callback. Go-to-position moves the kingdom
 * map to the user's coordinates.
 */
using System;
using UnityEngine;
using EZData;
using Data;
using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;

public class DefenceSummaryMailUser : DefenceSummaryBlock
{
    /// <summary>
    /// Whole battle record. Both sides are read from it, not only the shown party.
    /// </summary>
    protected readonly Data.DefenceSummaryMailData.BattleData Battle;
    /// <summary>
    /// True when this block shows the attacking side.
    /// </summary>
    protected readonly bool Attacker;
    
    private readonly Property<string> _privateActionTextProperty = new Property<string>();

    
    private readonly Property<string> _privateNicknameProperty = new Property<string>();

    
    private readonly Property<Texture2D> _privateAvatarProperty = new Property<Texture2D>();

    
    private readonly Property<string> _privatePositionProperty = new Property<string>();

    
    private readonly Property<int> _privatePositionXProperty = new Property<int>();

    
    private readonly Property<int> _privatePositionYProperty = new Property<int>();

    
    private readonly Property<string> _privatePowerProperty = new Property<string>();

    
    private readonly Property<string> _privatePowerDeltaProperty = new Property<string>();

    
    private readonly Property<string> _privatePowerLabelProperty = new Property<string>();

    
    private readonly Property<bool> _privateInfoExistsProperty = new Property<bool>();

    
    private readonly Property<string> _privateInfoTextProperty = new Property<string>();

    
    private readonly Property<int> _privateReinforceCountProperty = new Property<int>();

    
    private readonly Property<string> _privateReinforceCountTextProperty = new Property<string>();

    
    private readonly Property<bool> _privateIsEnemyKingdomProperty = new Property<bool>();

    
    private readonly Property<bool> _privateIsNeutralKingdomProperty = new Property<bool>();

    
    private readonly Property<bool> _privateIsKvKIgnoreKingdomProperty = new Property<bool>();

    
    private readonly Property<bool> _privateVictoryProperty = new Property<bool>();

    
    private readonly Property<bool> _privateClickEffectEnableProperty = new Property<bool>();

    public DefenceSummaryMailUser(DefenceSummaryMailData.BattleData battle, bool attacker) : base("Mail/Report/Block/User", true)
    {
        Battle = battle;
        Attacker = attacker;
    }

    public BattlePartyData Party
    {
        get
        {
            // Selects the side this block displays.
            return Attacker ? Battle.Attacker : Battle.Defender;
        }
    }

    public Property<string> ActionTextProperty
    {
        get
        {
            return _privateActionTextProperty;
        }
    }

    public string ActionText
    {
        get
        {
            return ActionTextProperty.GetValue();
        }
        set
        {
            ActionTextProperty.SetValue(value);
        }
    }

    public Property<string> NicknameProperty
    {
        get
        {
            return _privateNicknameProperty;
        }
    }

    public string Nickname
    {
        get
        {
            return NicknameProperty.GetValue();
        }
        set
        {
            NicknameProperty.SetValue(value);
        }
    }

    public Property<Texture2D> AvatarProperty
    {
        get
        {
            return _privateAvatarProperty;
        }
    }

    public Texture2D Avatar
    {
        get
        {
            return AvatarProperty.GetValue();
        }
        set
        {
            AvatarProperty.SetValue(value);
        }
    }

    public Property<string> PositionProperty
    {
        get
        {
            return _privatePositionProperty;
        }
    }

    /// <summary>
    /// Write-only. It sets the display string and the separate X and Y properties together.
    /// </summary>
    public Point Position
    {
        set
        {
            PositionProperty.SetValue(value.CoordToUIString());
            PositionX = value.X;
            PositionY = value.Y;
        }
    }

    public Property<int> PositionXProperty
    {
        get
        {
            return _privatePositionXProperty;
        }
    }

    public int PositionX
    {
        set
        {
            PositionXProperty.SetValue(value);
        }
    }

    public Property<int> PositionYProperty
    {
        get
        {
            return _privatePositionYProperty;
        }
    }

    public int PositionY
    {
        set
        {
            PositionYProperty.SetValue(value);
        }
    }

    public Property<string> PowerProperty
    {
        get
        {
            return _privatePowerProperty;
        }
    }

    public string Power
    {
        get
        {
            return PowerProperty.GetValue();
        }
        set
        {
            PowerProperty.SetValue(value);
        }
    }

    public Property<string> PowerDeltaProperty
    {
        get
        {
            return _privatePowerDeltaProperty;
        }
    }

    public string PowerDelta
    {
        get
        {
            return PowerDeltaProperty.GetValue();
        }
        set
        {
            PowerDeltaProperty.SetValue(value);
        }
    }

    public Property<string> PowerLabelProperty
    {
        get
        {
            return _privatePowerLabelProperty;
        }
    }

    public string PowerLabel
    {
        get
        {
            return PowerLabelProperty.GetValue();
        }
        set
        {
            PowerLabelProperty.SetValue(value);
        }
    }

    public Property<bool> InfoExistsProperty
    {
        get
        {
            return _privateInfoExistsProperty;
        }
    }

    public bool InfoExists
    {
        get
        {
            return InfoExistsProperty.GetValue();
        }
        set
        {
            InfoExistsProperty.SetValue(value);
        }
    }

    public Property<string> InfoTextProperty
    {
        get
        {
            return _privateInfoTextProperty;
        }
    }
    
    public string InfoText
    {
        get
        {
            return InfoTextProperty.GetValue();
        }
        set
        {
            InfoTextProperty.SetValue(value);
        }
    }

    public Property<int> ReinforceCountProperty
    {
        get
        {
            return _privateReinforceCountProperty;
        }
    }

    public int ReinforceCount
    {
        get
        {
            return ReinforceCountProperty.GetValue();
        }
        set
        {
            ReinforceCountProperty.SetValue(value);
        }
    }

    public Property<string> ReinforceCountTextProperty
    {
        get
        {
            return _privateReinforceCountTextProperty;
        }
    }

    public string ReinforceCountText
    {
        get
        {
            return ReinforceCountTextProperty.GetValue();
        }
        set
        {
            ReinforceCountTextProperty.SetValue(value);
        }
    }
    
    public Property<bool> IsEnemyKingdomProperty
    {
        get
        {
            return _privateIsEnemyKingdomProperty;
        }
    }

    public bool IsEnemyKingdom
    {
        get
        {
            return IsEnemyKingdomProperty.GetValue();
        }
        set
        {
            IsEnemyKingdomProperty.SetValue(value);
        }
    }
    
    public Property<bool> IsNeutralKingdomProperty
    {
        get
        {
            return _privateIsNeutralKingdomProperty;
        }
    }

    public bool IsNeutralKingdom
    {
        get
        {
            return IsNeutralKingdomProperty.GetValue();
        }
        set
        {
            IsNeutralKingdomProperty.SetValue(value);
        }
    }
    
    public Property<bool> IsKvKIgnoreKingdomProperty
    {
        get
        {
            return _privateIsKvKIgnoreKingdomProperty;
        }
    }

    public bool IsKvKIgnoreKingdom
    {
        get
        {
            return IsKvKIgnoreKingdomProperty.GetValue();
        }
        set
        {
            IsKvKIgnoreKingdomProperty.SetValue(value);
        }
    }

    public Property<bool> VictoryProperty
    {
        get
        {
            return _privateVictoryProperty;
        }
    }

    public bool Victory
    {
        get
        {
            return VictoryProperty.GetValue();
        }
        set
        {
            VictoryProperty.SetValue(value);
        }
    }

    public Property<bool> ClickEffectEnableProperty
    {
        get
        {
            return _privateClickEffectEnableProperty;
        }
    }

    public bool ClickEffectEnable
    {
        get
        {
            return ClickEffectEnableProperty.GetValue();
        }
        set
        {
            ClickEffectEnableProperty.SetValue(value);
        }
    }

    public void InfoBtnClick()
    {
        OpenEnemyPanel();
    }

    public void GoToPosition()
    {
        NavigateToLocation();
    }

    public void PressStart()
    {
        ClickEffectEnable = true;
    }

    public void PressEnd()
    {
        ClickEffectEnable = false;
    }

    protected override void CreateControls()
    {
        base.CreateControls();

        // Battle types not listed here leave ActionText at its default.
        switch (Battle.Type)
        {
            case BattleMailType.Attack:
                ActionText = Attacker ? Language.ReportsMoreDetailed_Dialogs.Attacked : Language.ReportsMoreDetailed_Dialogs.Defended;
                break;

            case BattleMailType.Spy:
                ActionText = Attacker ? Language.ReportsMoreDetailed_Dialogs.Spied : Language.ReportsMoreDetailed_Dialogs.Defended;
                break;

            case BattleMailType.BlitzGroup:
                ActionText = Attacker ? Language.ReportsMoreDetailed_Dialogs.Attacked : Language.ReportsMoreDetailed_Dialogs.Defended;
                break;
        }

        var user = Party.User;
        // Without a user, every property after the action text keeps its default.
        if (user == null)
        {
            return;
        }

        user.LoadUserAvatar(AvatarProperty);
        // == binds tighter than ^, so this is (Success) XOR Attacker. On a successful battle the
        // defender block gets true and the attacker block gets false. On any other result it is
        // the reverse.
        Victory = Battle.ResultType == BattleResultType.Success ^ Attacker;

        InitEnemyMarker();

        // The march count is shown only on the attacking side of a blitz group that has more than
        // one member.
        if (Attacker && Battle.Type == BattleMailType.BlitzGroup && Party.MembersCount > 1)
        {
            ReinforceCountText = Language.ReportsMoreDetailed_Dialogs.NumberOfMarchesInOnslaught;
            ReinforceCount = Party.MembersCount;
        }

        // User id 0 means there is no real player. Name and power are blanked, and an info text is
        // shown in their place.
        if (user.Id == 0)
        {
            Nickname = string.Empty;
            Power = string.Empty;
            PowerDelta = string.Empty;
            PowerLabel = string.Empty;
            InfoExists = true;
            InfoText = UserInfoUnavailable ? Language.EmperorKingdom.InformationAboutJarleUnavailable_Report : Language.ReportsMoreDetailed_Dialogs.NoDefenders;

        }
        else
        {
            Nickname = user.GetUserName();
            Power = Helper.FormatNumberWithSeparator(user.PowerTotal);
            // Power shows the user's total. The delta shows the power this party received in the
            // battle.
            SetPower(Party.ReceivePower);
            PowerLabel = Language.Stronghold_Dialog.Power;
        }

        // Set in both branches, so even an id-0 user gets a location.
        Position = user.Location.Point;
    }

    protected bool UserInfoUnavailable
    {
        get
        {
            // True only when the mail owner's location is a Jarl and either the battle did not
            // succeed or it was a blitz wall.
            return Mail.User.Location.Type == LocationType.Jarl && (Battle.ResultType != BattleResultType.Success || Battle.Type == BattleMailType.BlitzWall);
        }
    }

    protected virtual void SetPower(int power)
    {
        // Positive power gives "(-" + formatted number + ")". Zero or a negative value leaves the
        // delta empty.
        PowerDelta = power > 0 ? "(-" + Helper.FormatNumberWithSeparator(power) + ")" : string.Empty;
    }

    /// <summary>
    /// Markers apply only to attack, spy and blitz group battles, and only on the attacker block,
    /// when at least one side has a CityPhantom. The competition type is taken from the defender's
    /// phantom, or from the attacker's if the defender has none. Alliance capital battles use the
    /// alliance pair check, and a party with a phantom that is not an enemy is marked neutral. For
    /// fast peace and king battles, an attacker who teleported after the competition was announced
    /// is marked as ignored. Every other case uses the kingdom check.
    /// </summary>
    private void InitEnemyMarker()
    {
        switch (Battle.Type)
        {
            case BattleMailType.Attack:
            case BattleMailType.Spy:
            case BattleMailType.BlitzGroup:

                if (Attacker && SombodyFromOtherKingdom())
                {
                    switch (GetCompetionType(Battle.Defender.User))
                    {
                        case CompetitionsType.AllianceCapitalAttack:
                            IsEnemyKingdom = IsCvCEnemy(Battle.Defender.User);
                            // Party.User is the attacker here, because markers are set only on the
                            // attacker block.
                            IsNeutralKingdom = Party.User.CityPhantom != null && !IsEnemyKingdom;
                            break;

                        case CompetitionsType.FastPeaceAttack:
                        case CompetitionsType.KingAttackDefence:

                            var attacker = Battle.Attacker.User;
                            // Uses the attacker's phantom and falls back to the defender's. The
                            // check before this switch guarantees that at least one of them
                            // exists.
                            var tpInfo = attacker.CityPhantom ?? Battle.Defender.User.CityPhantom;

                            if (tpInfo != null && attacker.LastKingdomTeleportUnixTime > tpInfo.CompetitionAnnounceUnixTime)
                            {
                                IsKvKIgnoreKingdom = true;
                            }
                            else
                            {
                                IsEnemyKingdom = IsKvKEnemy(Battle.Defender.User);
                            }
                            break;

                        default:
                            IsEnemyKingdom = IsKvKEnemy(Battle.Defender.User);
                            break;
                    }
                }
                break;
        }
    }

    private bool SombodyFromOtherKingdom()
    {
        // GetCompetionType relies on this check. If the defender has no phantom, the attacker's
        // must exist.
        return Battle.Defender.User.CityPhantom != null || Battle.Attacker.User.CityPhantom != null;
    }

    private CompetitionsType GetCompetionType(UserData user)
    {
        return Battle.Defender.User.CityPhantom != null ? Battle.Defender.User.CityPhantom.CompetitionType : Battle.Attacker.User.CityPhantom.CompetitionType;
    }

    private bool IsKvKEnemy(UserData user)
    {
        // True when exactly one of the two users has a CityPhantom. For example, the defender has
        // one and this party does not. If both have one, or neither does, it is false.
        return user.CityPhantom != null && Party.User.CityPhantom == null || user.CityPhantom == null && Party.User.CityPhantom != null;
    }

    private bool IsCvCEnemy(UserData user)
    {
        // Needs both alliances present with non-zero ids, plus a battle pair whose two ids are
        // non-zero. The two alliances must match the pair in either order. With the pair (5, 9), a
        // user in 9 against a party in 5 is an enemy, and two users both in 5 are not.
        return user.Alliance != null && Party.User.Alliance != null && user.Alliance.Id != 0 && Party.User.Alliance.Id != 0 && Mail.CompetitionAllianceBattlePair != null && Mail.CompetitionAllianceBattlePair.AllianceId1 != 0 && Mail.CompetitionAllianceBattlePair.AllianceId2 != 0 && (user.Alliance.Id == Mail.CompetitionAllianceBattlePair.AllianceId1 && Party.User.Alliance.Id == Mail.CompetitionAllianceBattlePair.AllianceId2 || Party.User.Alliance.Id == Mail.CompetitionAllianceBattlePair.AllianceId1 && user.Alliance.Id == Mail.CompetitionAllianceBattlePair.AllianceId2);
    }

    private void OpenEnemyPanel()
    {
        var user = Party.User;
        if (user == null)
        {
            return;
        }

        RequestUserStatistic(user.Id,
            new ParameterHandler<Data.UserStatistic>((UserStatistic u) =>
                {
                    // The panel opens only from the callback, with the statistic it received, and
                    // starts on the Info tab.
                    PanelManager.ShowEnemyPlayerPanel(u, EnemyPlayerPanel.EnemyPlayerPanelTab.Info);
                }));
    }

    private void NavigateToLocation()
    {
        var user = Party.User;
        if (user == null)
        {
            return;
        }

        // The target carries the kingdom id along with X and Y.
        var target = new Point(user.Location.Point.X, user.Location.Point.Y, user.Location.KingdomId);
        CoreBase.Game.KingdomManager.NavigateToLocation(target);
    }
}
