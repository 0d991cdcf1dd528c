/*
 * Veltelix variant of the assault list top item that keeps the base construction and only replaces
 * the count color codes.
 */
namespace Veltelix
{
    public class AssaultDetailsListTopItem : global::AssaultDetailsListTopItem
    {
        public AssaultDetailsListTopItem(AssaultData assaultData, bool showButtons, string prefabWoButtons = "Assault/AssaultListItem") : base(assaultData, showButtons, prefabWoButtons)
        {
        }

        /// <summary>
        /// The default and not-max colors are the same, so only a maximum count shows a different
        /// color.
        /// </summary>
        protected override string DefaultCountColor => "[553615]";
        protected override string NotMaxCountColor => "[553615]";
        protected override string MaxCountColor => "[EE1A04]";
    }
}
