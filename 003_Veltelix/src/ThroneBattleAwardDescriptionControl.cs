/// <summary>
/// An award description block defined entirely by its prefab, with no logic.
/// </summary>
public class ThroneBattleAwardDescriptionControl : DynamicControl
{
    public ThroneBattleAwardDescriptionControl() : base("Competitions/ThroneBattle/ThroneBattleAwardDescriptionControl")
    {
    }
}
