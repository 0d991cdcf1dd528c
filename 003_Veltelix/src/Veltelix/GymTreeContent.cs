using Braredex.Vikings.Server.API.Dictionary;

namespace Veltelix
{
    /// <summary>
    /// The game's improvement tree of one troop type.
    /// </summary>
    public class GymTreeContent : global::GymTreeContent
    {
        public GymTreeContent(UnitType unitType)
            : base(unitType)
        {
        }
    }
}
