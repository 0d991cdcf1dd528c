/*
 * Command center march row that sets a description color on its shared helper and places its
 * progress bar according to whether a march is attached.
 */
using Data;
using UnityEngine;

namespace Veltelix
{
    public class CommandCenterMarchItem : global::CommandCenterMarchItem
    {
        public CommandCenterMarchItem(MarchBaseData march)
            : base(march)
        {
            _helper.DescriptionColor = "553615";
        }
        
        protected override void UpdateProgressPosition()
        {
            // With no march the bar sits 30 units lower, at y -72 instead of -42.
            if (March == null)
            {
                ProgressPosition = new Vector3(-20f, -72f, 0f);
            }
            else
            {
                ProgressPosition = new Vector3(-20f, -42f, 0f);
            }
        }
    }
}
