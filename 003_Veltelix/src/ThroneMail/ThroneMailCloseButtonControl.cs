/*
 * A close button for the ThroneMail dialogs; a click calls PanelManager.Back.
 */
namespace ThroneMail
{
	public class ThroneMailCloseButtonControl : DynamicControl
	{
		public ThroneMailCloseButtonControl() : base("ThroneMail/ThroneMailCloseButtonControl")
		{
		}

		public void Click()
		{
			PanelManager.Back();
		}
	}
}
