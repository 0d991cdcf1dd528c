/// <summary>
/// Shows one row of the throne battle rating for a single member, with every value filled in the
/// constructor rather than in CreateControls. The place is shown as text, and Top3 is true only for
/// place 1 or lower. Points goes through SecondsToString with a space separator, so it appears as a
/// time value. Selected marks the signed-in user's row by comparing user ids. ShowInfoClick
/// requests that member's statistics by id and opens the enemy player info panel when the reply
/// arrives.
/// </summary>
public class ThroneBattleRatingMemberControl : DynamicControl {

    private UserCompetitionMemberData _member;

    private readonly EZData.Property<bool> _privateTop3Property
        = new EZData.Property<bool>();

    private readonly EZData.Property<string> _privatePlaceValueProperty
        = new EZData.Property<string>();

    private readonly EZData.Property<string> _privateNicknameProperty
        = new EZData.Property<string>();

    private readonly EZData.Property<string> _privateTimeProperty
        = new EZData.Property<string>();

    private readonly EZData.Property<UnityEngine.Texture2D> _privateAvatarProperty
        = new EZData.Property<UnityEngine.Texture2D>();

    private readonly EZData.Property<bool> _privateSelectedProperty
        = new EZData.Property<bool>();

    public ThroneBattleRatingMemberControl(UserCompetitionMemberData member) : base("Competitions/ThroneBattle/ThroneBattleRatingMemberControl") {
            _member = member;
            PlaceValue = _member.Place.ToString();
            Top3 = _member.Place <= 1;
            Nickname = DataHelper.GetUserNameWithAllianceTag(_member.User);
            Time = Helper.SecondsToString(_member.Points, " ");
            Helper.LoadUserAvatar(_member.User, AvatarProperty);
            Selected = member.User.Id == CoreBase.Game.User.Id;
    }

    public EZData.Property<bool> Top3Property {
        get {
            return _privateTop3Property;
        }
    }

    public bool Top3 {
        get {
            return Top3Property.GetValue();
        }
        set {
            Top3Property.SetValue(value);
        }
    }

    public EZData.Property<string> PlaceValueProperty {
        get {
            return _privatePlaceValueProperty;
        }
    }

    public string PlaceValue {
        get {
            return PlaceValueProperty.GetValue();
        }
        set {
            PlaceValueProperty.SetValue(value);
        }
    }

    public EZData.Property<string> NicknameProperty {
        get {
            return _privateNicknameProperty;
        }
    }

    public string Nickname {
        get {
            return NicknameProperty.GetValue();
        }
        set {
            NicknameProperty.SetValue(value);
        }
    }

    public EZData.Property<string> TimeProperty {
        get {
            return _privateTimeProperty;
        }
    }

    public string Time {
        get {
            return TimeProperty.GetValue();
        }
        set {
            TimeProperty.SetValue(value);
        }
    }

    public EZData.Property<UnityEngine.Texture2D> AvatarProperty {
        get {
            return _privateAvatarProperty;
        }
    }

    public UnityEngine.Texture2D Avatar {
        get {
            return AvatarProperty.GetValue();
        }
        set {
            AvatarProperty.SetValue(value);
        }
    }

    public EZData.Property<bool> SelectedProperty {
        get {
            return _privateSelectedProperty;
        }
    }

    public bool Selected {
        get {
            return SelectedProperty.GetValue();
        }
        set {
            SelectedProperty.SetValue(value);
        }
    }

    public void ShowInfoClick() {
        RequestUserStatistic(_member.User.Id, new ParameterHandler<Data.UserStatistic> (
            (Data.UserStatistic data) =>
        {
            PanelManager.ShowEnemyPlayerPanel(data, EnemyPlayerPanel.EnemyPlayerPanelTab.Info);
            return;
        }
        ));
    }
}
