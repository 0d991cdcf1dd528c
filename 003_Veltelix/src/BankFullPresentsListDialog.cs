using Data;

/// <summary>
/// Everything an offer holds (PanelData "proposal", captioned by "caption"), with the button that
/// buys it.
/// </summary>
public class BankFullPresentsListDialog : CompactDialog
{
	public BankFullPresentsListDialog() : base("EmptyDialogWithShading")
	{
	}

	public ProposalData Proposal { get; private set; }

	protected override void CreateControls()
	{
		base.CreateControls();
		Proposal = Data.Get<ProposalData>("proposal");
		AddCompactControl(AddChild(new DialogCaptionControl(Data.Get<string>("caption"))));
		var bg = AddChild(new ModalBackground());
		if (Proposal.AdditionalMoney > 0)
			AddCompactControl(bg.AddChild(new BankAdditionalGoldBlock(Proposal.AdditionalMoney)));
		foreach (PresentData present in Proposal.Presents.List)
		{
			AddCompactControl(bg.AddChild(new BankBonusItem(present, true)));
		}
	}

	public void BuyClick()
	{
		InAppBilling.instance.Buy(Proposal);
	}
}
