/// <summary>
/// Tells the user about moving to the throne kingdom and offers a button that navigates the map to
/// the throne kingdom point. Initialize, called from CreateControls and overridable, reads the
/// manager's throne activator competition. The relocation hint shows while that competition exists
/// and is not Completed; otherwise the competition-over text appears, and the button is enabled
/// only when the competition exists. PreferableSize measures the rendered bounds of the child named
/// "Text" and passes the height, truncated to int, to the size controller as "messageHeight". Only
/// then does it return the base size, so the control grows with its message.
/// </summary>
public class ThroneBattleMoveToKingdomControl : DynamicControl {

    private readonly EZData.Property<string> _privateTextProperty
        = new EZData.Property<string>();

    private readonly EZData.Property<bool> _privateGoButtonEnableProperty
        = new EZData.Property<bool>();

    public ThroneBattleMoveToKingdomControl() : base("Competitions/ThroneBattle/ThroneBattleMoveToKingdomControl") {
    }

    public EZData.Property<string> TextProperty {
        get {
            return _privateTextProperty;
        }
    }

    public string Text {
        get {
            return TextProperty.GetValue();
        }
        set {
            TextProperty.SetValue(value);
        }
    }

    public EZData.Property<bool> GoButtonEnableProperty {
        get {
            return _privateGoButtonEnableProperty;
        }
    }

    public bool GoButtonEnable {
        get {
            return GoButtonEnableProperty.GetValue();
        }
        set {
            GoButtonEnableProperty.SetValue(value);
        }
    }

    public void AlliancesBtnClick() {
        CoreBase.Game.KingdomManager.NavigateToLocation(DataHelper.ThroneKingdomPoint, false, default(UnityEngine.Vector2));
    }

    public override Point PreferableSize {
        get {
            UnityEngine.Bounds a = NGUIMath.CalculateRelativeWidgetBounds(Find("Text"));
            int b = (int)a.size.y;
            _preferableSizeController.SetParameter("messageHeight", b);
            return base.PreferableSize;
        }
    }

    protected override void CreateControls() {
        base.CreateControls();
        Initialize();
    }

    protected virtual void Initialize() {
        CompetitionData a = CoreBase.Game.CompetitionsManager.ThroneActivatorCompetition;
        Text = (a != null && a.CompetitionStatus != Braredex.Vikings.Server.API.Dictionary.CompetitionStatus.Completed ? Language.EmperorKingdom.NeedRelocateTownJotunheimIfYouBattleThrone : Language.EmperorKingdom.CompetitionOverYouCanViewKingJotunheimKingdom);
        GoButtonEnable = a != null;
    }
}
