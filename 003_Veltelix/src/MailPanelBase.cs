/// <summary>
/// The mail screen: a tab control (laid out by the game's IMailPanelHelper) holding the mail tabs.
/// Back first closes a mail opened in the selected tab.
/// </summary>
public class MailPanelBase : CaptionPanel
{
	protected TabControl _tabs;

	public TabControl Tabs
	{
		get { return _tabs; }
	}

	protected override void CreateControls()
	{
		base.CreateControls();
		Caption = Language.Information_AboutOtherPlayers_Dialog.Tab_Mail;
		_tabs = IoCSetup.Resolve<IMailPanelHelper>().AddTabControl(this);
		AddTabs();
		if (Data != null && Data.Contain("tabIndex"))
		{
			_tabs.SetSelectedIndex(Data.Get<int>("tabIndex"), false);
		}
	}

	protected virtual void AddTabs()
	{
	}

	public override bool Back()
	{
		if (_tabs != null)
		{
			foreach (var content in _tabs.GetChilds<MailContent>(true))
			{
				if (content.Visible && content.Back())
				{
					return true;
				}
			}
		}
		return base.Back();
	}

	public override void Clean()
	{
		_tabs = null;
		base.Clean();
	}
}
