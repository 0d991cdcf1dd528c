/// <summary>
/// Fixed 590 by 522 Attention dialog for disassembling armor. Its background is resolved as
/// DisassembleAlertBackground and holds a DisassembleitemControl built from Data's ArmorData, its
/// "mainText" string and its "isEquiped" flag.
/// </summary>
public class DisassembleItemDialog : DynamicDialog
{
    DynamicControl _back;
    private Data.ArmorData _armorData;

    private string _text;
    public DisassembleItemDialog()
        :base("EmptyDialogWithShading", new Point(590, 522, 0))
	{ }

	protected override void CreateControls()
	{
		base.CreateControls();

		// Caption
        this.AddChild<DialogCaptionControl>(new DialogCaptionControl(Language.Message.Attention));

        var bg = this.AddChild<DynamicControl>(_back = IoCSetup.Resolve<DisassembleAlertBackground>());

        _back.AddChild<DisassembleitemControl>(
            new DisassembleitemControl(
                Data.ArmorData,
                Data.Get<string>("mainText"),
                Data.Get<bool>("isEquiped")
                )
                );
		
	}
}
