/*
 * Protected constructor that defaults the prefab to Gym/UnitImproveDescription and passes both
 * arguments to the base block.
 */
namespace Veltelix
{
    public class GymImproveDescriptionBlock : global::GymImproveDescriptionBlock
    {
        protected GymImproveDescriptionBlock(bool isResearch, string prefab = "Gym/UnitImproveDescription") : base(isResearch, prefab)
        {
        }
    }
}
