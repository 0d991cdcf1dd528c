/*
 * Shows the shield notice for a protected city, with text that depends on whether the city is the
 * user's own, and an icon taken from the AttackProtectionInhour2 boost. The detail button asks
 * EnemyManager for the owner's statistics and opens the enemy player panel when they arrive; the
 * scan button opens the scan-shield dialog.
 */
using Data;
using EZData;
using Braredex.Vikings.Server.API.Dictionary;
using UnityEngine;

public class WorldDefenceInfoBlock : DialogControl
{
	private readonly Property<string> _privateInformationTextProperty = new Property<string>();

	private readonly Property<string> _privateScanButtonTextProperty = new Property<string>();

	private readonly Property<Texture2D> _privateImageProperty = new Property<Texture2D>();

	public Property<string> InformationTextProperty => _privateInformationTextProperty;

	public string InformationText
	{
		get
		{
			return InformationTextProperty.GetValue();
		}
		set
		{
			InformationTextProperty.SetValue(value);
		}
	}

	public Property<string> ScanButtonTextProperty => _privateScanButtonTextProperty;

	public string ScanButtonText
	{
		get
		{
			return ScanButtonTextProperty.GetValue();
		}
		set
		{
			ScanButtonTextProperty.SetValue(value);
		}
	}

	public Property<Texture2D> ImageProperty => _privateImageProperty;

	public Texture2D Image
	{
		get
		{
			return ImageProperty.GetValue();
		}
		set
		{
			ImageProperty.SetValue(value);
		}
	}

	public WorldDefenceInfoBlock()
		: base("World/DefenceInfoBlock")
	{
	}

	public void DetailBtnClick()
	{
		// Subscribes before the request so a quick reply is not lost; the handler unsubscribes
		// itself after the reply for this user.
		CoreBase.Game.EnemyManager.StatisticReceived += EnemyManager_StatisticReceived;
		CoreBase.Game.EnemyManager.RequestStatistic(Data.WorldLocation.Data.User.Id);
	}

	protected override void CreateControls()
	{
		base.CreateControls();
		InformationText = (Data.WorldLocation.IsMyLocation ? Language.Locations_Dialog.InCityRunsPeaceTreatyAttackOrEspionageIsImpossible : Language.Locations_Dialog.OtherPlayerCityActiveShield);
		ScanButtonText = Language.ScannerSchild.GuardPayoff_Btn;
		string iconPath = CoreBase.Game.Dictionary.BoostTypes[BoostType.AttackProtectionInhour2].IconPath;
		SetImage(ImageProperty, iconPath);
	}

	public override void Clean()
	{
		base.Clean();
		// Drops a statistics subscription that is still waiting if the block is cleaned before a
		// reply comes.
		CoreBase.Game.EnemyManager.StatisticReceived -= EnemyManager_StatisticReceived;
	}

	private void EnemyManager_StatisticReceived(UserStatistic v)
	{
		// Statistics of other players, asked for elsewhere, are not this block's.
		if (v.User.Id != Data.WorldLocation.Data.User.Id)
			return;
		CoreBase.Game.EnemyManager.StatisticReceived -= EnemyManager_StatisticReceived;
		// Opens the player panel only if this block's panel is still on top, so a late reply does
		// not open over another panel.
		if (PanelManager.Instance.ActivePanel == ParentPanel)
		{
			PanelManager.ShowEnemyPlayerPanel(v, EnemyPlayerPanel.EnemyPlayerPanelTab.Info);
		}
	}

	public void ScanButtonClicked()
	{
		// The scan-shield dialog receives the whole location data, not just the user id.
		PanelManager.OpenScanShieldDialog(Data.WorldLocation);
	}
}
