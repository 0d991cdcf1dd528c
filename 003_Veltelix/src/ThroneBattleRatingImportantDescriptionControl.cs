/// <summary>
/// Static control that only loads the rating tab's important-note layout.
/// </summary>
public class ThroneBattleRatingImportantDescriptionControl : DynamicControl {

    public ThroneBattleRatingImportantDescriptionControl() : base("Competitions/ThroneBattle/ThroneBattleRatingImportantDescriptionControl") {
    }
}
