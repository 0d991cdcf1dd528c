/*
 * Sets the profile container's spacing: a 16-unit border spacer at the top, 9 after the profile
 * info block, and nothing for the alliance block, whose override is empty.
 */
using UnityEngine;
using DictionaryInfo;
using Braredex.Vikings.Server.API.Dictionary;

namespace Veltelix
{
	public class AllianceCityProfileContainer : global::AllianceCityProfileContainer
	{
		protected override void TopSpacing()
		{
			this.AddChild<VBorderSpacingControl>(new VBorderSpacingControl(16));
		}

		protected override void ProfileInfoBlockSpacing()
		{
			this.AddChild<VBorderSpacingControl>(new VBorderSpacingControl(9));
		}

		protected override void ProfileAllianceBlockSpacing()
		{
		}
	}
}
