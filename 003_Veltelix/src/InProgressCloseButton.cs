/// <summary>
/// Close button whose click returns to the previous panel through PanelManager.Back.
/// </summary>
public class InProgressCloseButton : DynamicControl
{
	public InProgressCloseButton() : base("BuildingsStorePanel/CloseButton")
	{
	}

	public void OnCloseClick()
	{
		PanelManager.Back();
	}
}
