/// <summary>
/// Shows the emperor item with a fixed emperor icon and two captions, and opens the emperor dignity
/// dialog on click. CreateControls picks the victory captions when the signed-in user is the
/// emperor and the battle-over captions otherwise, then subscribes to ThroneWinnersChanged. The
/// captions are not recomputed when that event fires; the handler only cleans the item up once
/// there is no emperor. Clean calls the base cleanup and then removes the subscription, so the item
/// keeps receiving the event until it is cleaned.
/// </summary>
public class ThroneBattleSpecialEmperorItem : DynamicControl {

    private readonly EZData.Property<string> _privateTitle1Property
        = new EZData.Property<string>();

    private readonly EZData.Property<string> _privateTitle2Property
        = new EZData.Property<string>();

    private readonly EZData.Property<UnityEngine.Texture2D> _privateIconProperty
        = new EZData.Property<UnityEngine.Texture2D>();

    public ThroneBattleSpecialEmperorItem() : base("Competitions/ThroneBattle/ThroneBattleSpecialEmperorItem") {
    }

    public EZData.Property<string> Title1Property {
        get {
            return _privateTitle1Property;
        }
    }

    public string Title1 {
        get {
            return Title1Property.GetValue();
        }
        set {
            Title1Property.SetValue(value);
        }
    }

    public EZData.Property<string> Title2Property {
        get {
            return _privateTitle2Property;
        }
    }

    public string Title2 {
        get {
            return Title2Property.GetValue();
        }
        set {
            Title2Property.SetValue(value);
        }
    }

    public EZData.Property<UnityEngine.Texture2D> IconProperty {
        get {
            return _privateIconProperty;
        }
    }

    public UnityEngine.Texture2D Icon {
        get {
            return IconProperty.GetValue();
        }
        set {
            IconProperty.SetValue(value);
        }
    }

    public void Click() {
        PanelManager.EmperorDignityInfoDialog();
    }

    protected override void CreateControls() {
        base.CreateControls();
        SetImageFromResource(IconProperty, "kingdom_emperor_for_map", false, false);
        if (DataHelper.IsMeEmperor) {
            Title1 = Language.EmperorKingdom.VictoryBattleThroneCaption;
            Title2 = Language.EmperorKingdom.VictoryBattleThroneCaption_Bonus;
        } else {
            Title1 = Language.EmperorKingdom.BattleThroneOver;
            Title2 = Language.EmperorKingdom.RulerJotunheimReceivesBonusesOpportunities;
        }
        CoreBase.Game.KingdomManager.ThroneWinnersChanged += ThroneWinnersChangedHandler;
    }

    private void ThroneWinnersChangedHandler() {
        if (DataHelper.Emperor == null) {
            Clean();
        }
    }

    public override void Clean() {
        base.Clean();
        CoreBase.Game.KingdomManager.ThroneWinnersChanged -= ThroneWinnersChangedHandler;
    }
}
