/*
 * Holds a single fixed height value for the building-in-process container.
 */
namespace Veltelix
{
    public class BuildingIsInProcessContainerConst
    {
        public const int Height = 500;
    }
}
