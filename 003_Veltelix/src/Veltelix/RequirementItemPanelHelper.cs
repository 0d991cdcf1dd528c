/*
 * Implements the requirement item panel's top border hook as a no-op, so nothing is added.
 */
using Data;


namespace Veltelix
{
    public class RequirementItemPanelHelper : IRequirementItemPanelHelper
    {
        public void AddTopBorder(DynamicControl bg)
        {
        }
    }
}
