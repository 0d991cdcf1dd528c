/*
 * After the base controls, adds an "Attention" caption and then a removal control for the unitId
 * and count read from the dialog data, with a confirmation description. Adding the caption first
 * puts it on top.
 */
using UnityEngine;
using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;


namespace Veltelix
{
	public class BarrackRemoveDialog : global::BarrackRemoveDialog
    {
		public BarrackRemoveDialog()
        {
        }

        protected override void CreateControls()
        {
			base.CreateControls();
			UnitId unitId = Data.Get<UnitId>("unitId");
			long count = Data.Get<long>("count");
			
			DialogCaptionControl caption = new DialogCaptionControl(Language.Message.Attention);
			AddChild<DialogCaptionControl>(caption);
			BarrackRemoveControl contr = new BarrackRemoveControl (unitId, count);
			contr.DescriptionText = Language.Message.YouSureYouWantToDismissTroopOfWarriors;
			AddChild<BarrackRemoveControl>(contr);
        }
    }
}
