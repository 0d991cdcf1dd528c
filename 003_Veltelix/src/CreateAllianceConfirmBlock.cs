/// <summary>
/// The button that founds the clan with the choices of the menu above it.
/// </summary>
public class CreateAllianceConfirmBlock : DynamicControl
{
	private CreateAllianceMenuControl _menu;

	public CreateAllianceConfirmBlock() : base("AlliancePanel/CreateAllianceConfirmBlock")
	{
	}

	public void SetMenuControl(CreateAllianceMenuControl menu)
	{
		_menu = menu;
	}

	public void CreateClick()
	{
		if (_menu == null || string.IsNullOrEmpty(_menu.AllianceName) || string.IsNullOrEmpty(_menu.Tag))
		{
			PanelManager.OpenWarningDialog(Language.Alliance_PlayerNotIn_Dialog.ClanNameMax20);
			return;
		}
		SoundManager.Instance.PlaySoundByName("click_base");
		CoreBase.Server.Alliance.CreateAlliance(_menu.AllianceName, _menu.Tag, _menu.Crest ?? string.Empty, _menu.Description ?? string.Empty, _menu.Language ?? string.Empty);
	}
}
