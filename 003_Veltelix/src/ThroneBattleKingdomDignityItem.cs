/// <summary>
/// Shows one kingdom dignity as a clickable item, with a title caption and an icon chosen by the
/// dignity id given to the constructor. CreateControls formats the appointed-title caption with
/// that dignity's name from Titles_Name. It loads the icon from the dictionary's EffectDignities
/// entry for the same id, so the id must be valid in both tables. Click opens the info dialog for
/// that dignity.
/// </summary>
public class ThroneBattleKingdomDignityItem : DynamicControl {

    private readonly int _dignityId;

    private readonly EZData.Property<string> _privateTitleProperty
        = new EZData.Property<string>();

    private readonly EZData.Property<UnityEngine.Texture2D> _privateIconProperty
        = new EZData.Property<UnityEngine.Texture2D>();

    public ThroneBattleKingdomDignityItem(int dignityId) : base("Competitions/ThroneBattle/KingdomDignityInfo/ThroneBattleKingdomDignityItem") {
            _dignityId = dignityId;
    }

    public EZData.Property<string> TitleProperty {
        get {
            return _privateTitleProperty;
        }
    }

    public string Title {
        get {
            return TitleProperty.GetValue();
        }
        set {
            TitleProperty.SetValue(value);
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
        PanelManager.KingdomDignityInfoDialog(_dignityId);
    }

    protected override void CreateControls() {
        base.CreateControls();
        Title = string.Format(Language.EmperorKingdom.KingdomAppointedTitleCaption, Language.EmperorKingdom.Titles_Name[_dignityId].Value);
        SetImage(IconProperty, CoreBase.Game.Dictionary.EffectDignities[_dignityId].Image, false);
    }
}
