/*
 * Lists the city's ordinary reinforcements, or with isWonderPanel a wonder's defenders, and opens
 * a detail panel for the clicked entry. The detail panel receives the panel mode and the world
 * location. Back shows the tabs and passes navigation to the caller unless a selected-defence view
 * is open.
 */
using Data;
using static Language;

/// <summary>
/// Класс посольства
/// </summary>
public class EmbassyContent : BuildingContentControl
{
	private readonly TabControl _tabControl;
	private EmbassyClassListContent _listClass;
	private EmbassyItemSelectedContent _selectedDefence;
	private readonly bool _isWonderPanel;

	public EmbassyContent(TabControl tabControl, bool isWonderPanel = false, string prefab = "EmptyControlWithBackground")
		: base(prefab)
	{
		_tabControl = tabControl;
		_isWonderPanel = isWonderPanel;
	}

	private CaptionPanel CaptionPanel
	{
		get { return ParentPanel as CaptionPanel; }
	}

	public override bool Back()
	{
		if (_selectedDefence == null)
		{
			SetTabsVisibility(true);
			return false;
		}

		if (_selectedDefence != null)
		{
			_selectedDefence.Clean();
			_selectedDefence = null;
			SetTabsVisibility(true);
			_listClass.Visible = true;
		}

		UpdateCaption();
		return true;
	}

	public void SelectDefence(ReinforceData reinforce)
	{
		PanelManager.OpenEmbassyReinforceDetails(reinforce, withTop: true, isWonderPanel: _isWonderPanel, worldLocation: Data.WorldLocation);
	}

	public void UpdateCaption()
	{
		CaptionPanel panel = CaptionPanel;

		if (panel == null)
		{
			return;
		}

		// The caption changes only while a defence is selected; otherwise the panel's existing
		// caption is left alone.
		if (_selectedDefence != null)
		{
			panel.Caption = Embassy_Dialog.Connected_Win_Name;
		}

	}

	protected override void CreateControls()
	{
		base.CreateControls();

		// The list control is resolved with false and this panel's wonder flag, so one list class
		// serves both the embassy view and the wonder view.
		_listClass = IoCSetup.Resolve<EmbassyClassListContent>(false, _isWonderPanel);
		_listClass.Clicked += DefenceClickedHandler;
		AddChild(_listClass);
		UpdateCaption();
	}

	private void DefenceClickedHandler(ReinforceData reinforce)
	{
		SoundManager.Instance.PlaySoundByName("click_base");
		SelectDefence(reinforce);
	}

	private void SetTabsVisibility(bool value)
	{
		if (_tabControl != null)
		{
			_tabControl.SetTabsVisibility(value);
		}
	}
}
