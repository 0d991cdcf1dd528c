/// <summary>
/// Static control that only loads the rating tab's description layout.
/// </summary>
public class ThroneBattleRatingDescriptionControl : DynamicControl {

    public ThroneBattleRatingDescriptionControl() : base("Competitions/ThroneBattle/ThroneBattleRatingDescriptionControl") {
    }
}
