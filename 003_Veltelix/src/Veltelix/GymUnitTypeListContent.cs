namespace Veltelix
{
    /// <summary>
    /// The game's list of troop types in the gym.
    /// </summary>
    public class GymUnitTypeListContent : global::GymUnitTypeListContent
    {
        public GymUnitTypeListContent()
        {
        }
    }
}
