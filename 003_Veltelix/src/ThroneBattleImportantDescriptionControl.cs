/// <summary>
/// Static control that only loads its throne battle important-note layout.
/// </summary>
public class ThroneBattleImportantDescriptionControl : DynamicControl {

    public ThroneBattleImportantDescriptionControl() : base("Competitions/ThroneBattle/ThroneBattleImportantDescriptionControl") {
    }
}
