using EZData;

/// <summary>
/// The buttons under an alliance city on the world map: enter the player's own alliance city, or
/// attack another alliance's.
/// </summary>
public class WorldAllianceCityButtonsBlock : DialogControl
{
	private readonly Property<bool> _privateIsOwnProperty = new Property<bool>();

	public WorldAllianceCityButtonsBlock() : base("World/AllianceCity/WorldAllianceCityButtonsBlock")
	{
	}

	/// <summary>
	/// The city belongs to the player's alliance.
	/// </summary>
	public Property<bool> IsOwnProperty { get { return _privateIsOwnProperty; } }
	public bool IsOwn { get { return IsOwnProperty.GetValue(); } set { IsOwnProperty.SetValue(value); } }

	protected override void CreateControls()
	{
		base.CreateControls();
		IsOwn = DataHelper.IsAllianceMember(Data.WorldLocation);
	}

	public void EnterClick()
	{
		SoundManager.Instance.PlaySoundByName("click_base");
		PanelManager.CloseAll(true);
		CoreBase.GuiManager.ChangeLocation(GUILocationType.AllianceCity);
	}

	public void AttackClick()
	{
		SoundManager.Instance.PlaySoundByName("click_base");
		if (!MarchManager.CanAttackCity(Data.WorldLocation.Data) || !MarchManager.CanSendMarch(Data.CityId, true))
		{
			return;
		}
		PanelManager.ShowWorldSendUnitsPanel(Data.WorldLocation, Braredex.Vikings.Server.API.MarchType.Attack);
	}
}
