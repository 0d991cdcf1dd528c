/*
 * Sets the vertical spacing added to the world location background in each layout case. It adds 8
 * before a monster description, 28 and 20 around an empty location's text, 15 and 25 before the
 * elder teleport blocks, and none above the empty-location text block. Each spacer is registered
 * with AddCompactControl.
 */
using UnityEngine;
using Data;
using Braredex.Vikings.Server.API.Dictionary;

namespace Veltelix
{
    public class WorldLocationDialog : global::WorldLocationDialog
    {
		 
		public WorldLocationDialog()
        {
        }

        protected override void AddMonsterBeforeDescriptionSpacing()
        {
			AddCompactControl(_bg.AddChild<VBorderSpacingControl>(new VBorderSpacingControl(8)));
        }

        protected override void AddEmptyLocationTextTopBlockSpacing()
        {
        }

        protected override void AddEmptyLocationTopSpacing()
        {
			AddCompactControl(_bg.AddChild<VBorderSpacingControl>(new VBorderSpacingControl(28)));
        }

        protected override void AddEmptyLocationTextBlockSpacing()
        {
			AddCompactControl(_bg.AddChild<VBorderSpacingControl>(new VBorderSpacingControl(20)));
        }

		protected override void AddElderTeleportBeforeBlockSpacing()
		{
			AddCompactControl(_bg.AddChild<VBorderSpacingControl>(new VBorderSpacingControl(15)));
		}
		
		protected override void AddElderTeleportBeforeKingdomBlockSpacing()
		{
			AddCompactControl(_bg.AddChild<VBorderSpacingControl>(new VBorderSpacingControl(25)));
		}
    }
}
