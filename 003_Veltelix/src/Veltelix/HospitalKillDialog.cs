/*
 * After the base controls, adds a caption and then a HospitalKillControl built from the unitId and
 * count values in the dialog data. Adding the caption first keeps it on top.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Veltelix
{
    internal class HospitalKillDialog : global::HospitalKillDialog
	{
		public HospitalKillDialog()
        {
        }

		protected override void CreateControls()
		{
            base.CreateControls();
            DialogCaptionControl caption = new DialogCaptionControl(Language.Lazaret_Dialog.GetRidCaption);
            AddChild<DialogCaptionControl>(caption);
            var unitId = Data.Get<Braredex.Vikings.Server.API.Dictionary.UnitId>("unitId");
            var count = Data.Get<long>("count");
            var layout = new HospitalKillControl(unitId, count);
            AddChild<HospitalKillControl>(layout);
		}
	}
}
