/*
 * Holds the resource path of the Mail/Common NoBlock prefab.
 */
namespace Veltelix
{
    public class NoBlockConst
    {
        public const string Prefab = "Mail/Common/NoBlock";
    }
}
