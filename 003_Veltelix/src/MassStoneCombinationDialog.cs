/*
 * Wraps a mass stone combination block in a captioned dialog, with 16 units of spacing above and
 * below. The block is resolved through IoCSetup. It receives the stone, material class, count and
 * callback that the opener put into panel data.
 */
using Braredex.Vikings.Server.API.Dictionary;
using EZData;
using Braredex.Vikings.Server.API;

public class MassStoneCombinationDialog : CompactDialog
{
	/// <summary>
	/// Keys the opener must set in PanelData. CreateControls reads them with matching string
	/// literals, so renaming a constant alone does not change what is read.
	/// </summary>
	public const string StoneKey = "stone";

	public const string ClassTypeKey = "classType";

	public const string CountKey = "count";

	public const string CallbackKey = "callback";

	/// <summary>
	/// Assigned in CreateControls before either spacing method runs. Both methods add children to
	/// it, so they must not be called earlier.
	/// </summary>
	protected DynamicControl _modalBg;

	public MassStoneCombinationDialog()
		: base("EmptyDialogWithShading")
	{
	}

	protected override void CreateControls()
	{
		base.CreateControls();
		AddCompactControl(AddChild<DialogCaptionControl>(new DialogCaptionControl(Language.Jewellery_Dialog.TabName_Combine, null, 570)));
		_modalBg = AddChild<ModalBackground>(new ModalBackground());
		AddTopSpacing();
		// The typed reads here must match the types stored under each key, i.e. Stone,
		// MaterialClassType, int and a ParameterHandler of CombinationStoneData.
		AddCompactControl(_modalBg.AddChild<MassStoneCombinationBlock>(IoCSetup.Resolve<MassStoneCombinationBlock>(base.Data.Get<DictionaryInfo.Stone>("stone"), base.Data.Get<MaterialClassType>("classType"), base.Data.Get<int>("count"), base.Data.Get<ParameterHandler<CombinationStoneData>>("callback"))));
		AddBottomSpacing();
	}

	protected virtual void AddTopSpacing()
	{
		AddCompactControl(_modalBg.AddChild<VBorderSpacingControl>(new VBorderSpacingControl(16)));
	}

	protected virtual void AddBottomSpacing()
	{
		AddCompactControl(_modalBg.AddChild<VBorderSpacingControl>(new VBorderSpacingControl(16)));
	}
}
