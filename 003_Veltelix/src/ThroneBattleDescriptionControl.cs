/// <summary>
/// Binds a fixed localized throne battle description to its layout text. CreateControls leaves the
/// text unset when the user has no opened competition; otherwise it calls UpdateText, and the
/// compressed flag passed there does not change the assigned text.
/// </summary>
public class ThroneBattleDescriptionControl : DynamicControl {

    private int _messageHeight;

    private readonly EZData.Property<string> _privateTextProperty
        = new EZData.Property<string>();

    public ThroneBattleDescriptionControl() : base("Competitions/ThroneBattle/ThroneBattleDescriptionControl") {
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

    protected override void CreateControls() {
        base.CreateControls();
        CompetitionData a = CoreBase.Game.User.CompetitionOpened;
        if (a == null) {
            return;
        }
        UpdateText(false);
    }

    public void UpdateText(bool compressed) {
        Text = Language.EmperorKingdom.BattleOfThrone_Discription_Competition;
    }
}
