/*
 * Builds the march-cancel dialog: a caption, then an alert background holding the blocks in order.
 * They are a spacer, the status block, another spacer, an optional shield block, the cancel block,
 * the return block and the bottom spacing. Each block is resolved through IoCSetup with the same
 * march data, and the order of the AddChild calls sets their vertical order.
 */
using UnityEngine;

public class MarchCancelDialog : CompactDialog
{
    public MarchCancelDialog() : base(null)
	{
    }

    protected override void CreateControls()
    {
        base.CreateControls();

        AddCompactControl(AddChild(new DialogCaptionControl(Language.CommandCenter_Dialog.Connected_Win_Name_CancelMarch, null, 570)));
        var bg = this.AddChild(new AlertBackgroundControl());

        // The dialog's Data must hold a MarchData under the key "march", and every block receives
        // it.
        var data = Data.Get<Data.MarchData>("march");

        //Отступ
        AddCompactControl(bg.AddChild(new VBorderSpacingControl(14)));
		//Информация о походе
		AddCompactControl(bg.AddChild<MarchCancelStatusBlock>(IoCSetup.Resolve<MarchCancelStatusBlock>(data)));
        //Отступ
        AddCompactControl(bg.AddChild(new VBorderSpacingControl(4)));
		//Рассказ про щит
        if (data.Direction == Braredex.Vikings.Server.API.MarchDirection.ReturnTribute && Helper.HasBoost(data.Boosts, Braredex.Vikings.Server.API.Dictionary.BoostType.CollectShield))
        {    
			// Added only for a tribute return with a CollectShield boost. The block also hides
			// itself if that stops being true.
			AddCompactControl(bg.AddChild<MarchCancelMiningShieldBlock>(IoCSetup.Resolve<MarchCancelMiningShieldBlock>(data)));
        }
		//Отмена
		AddCompactControl(bg.AddChild<MarchCancelCancelBlock>(IoCSetup.Resolve<MarchCancelCancelBlock>(data)));
        //Возвратить
		AddCompactControl(bg.AddChild<MarchCancelReturnBlock>(IoCSetup.Resolve<MarchCancelReturnBlock>(data)));

        AddBottomSpacing(bg);
    }

    /// <summary>
    /// Virtual so that a subclass can change the bottom padding of 24.
    /// </summary>
    protected virtual void AddBottomSpacing(DynamicControl layout)
    {
        AddCompactControl(layout.AddChild(new VBottomBorderSpacingControl(24)));
    }
}
