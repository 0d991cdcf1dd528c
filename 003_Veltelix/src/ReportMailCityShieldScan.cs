/*
 * Shows a city shield scan result: it checks the mail type, sets the action text and adds a
 * centred row holding the scan block.
 */
using Data;
using Braredex.Vikings.Server.API;
using UnityEngine;

public class ReportMailCityShieldScan : ReportMailBattleBlock
{
	public override Transform ContentTransform
	{
		get
		{
			return Find("content");
		}
	}

	public override Point PreferableSize
	{
		get
		{
			// Both height parameters are zeroed before the base computes the size.
			_preferableSizeController.SetParameter("messageHeight", 0);
			_preferableSizeController.SetParameter("additionalHeight", 0);
			return base.PreferableSize;
		}
	}

	public ReportMailCityShieldScan(string prefab = "ResourceGain")
        : base(prefab)
	{
		
	}

	protected override void CreateControls()
	{
		base.CreateControls();

		// A mail of another type only logs a warning, and the block is left without action text or
		// content.
		if (Mail.Type != MailType.CityShieldScan)
		{
			CoreBase.LogWarning("Wrong mail type " + Mail.Type);
			return;
		}

		ActionText = Language.ScannerSchild.SuccessfulBriberyOfGuard_ObtainedData;

		HorizontalLayout holder = AddChild<HorizontalLayout>(new HorizontalLayout(HorizontalAnchor.Center));
		holder.AddChild<ReportCityShieldScanBlock>(IoCSetup.Resolve<ReportCityShieldScanBlock>("Mail/Report/Block/ReportCityShieldScanBlock"));
	}
}
