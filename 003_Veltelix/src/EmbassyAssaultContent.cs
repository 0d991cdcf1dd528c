/*
 * Lists the assault teams stationed in the city and opens a detail panel for the team the player
 * clicks, with a click sound. The list control is resolved with the argument true. Back passes
 * navigation to the owning panel unless a selected-defence view is open.
 */
using Data;
using static Language;

/// <summary>
/// Класс посольства
/// </summary>
public class EmbassyAssaultContent : BuildingContentControl
{
	private readonly TabControl _tabControl;
	private EmbassyClassListContent _listClass;
	private EmbassyItemSelectedContent _selectedDefence;

	public EmbassyAssaultContent(TabControl tabControl, string prefab = "EmptyControlWithBackground")
		: base(prefab)
	{
		_tabControl = tabControl;
	}
	
	private CaptionPanel CaptionPanel
	{
		get { return ParentPanel as CaptionPanel; }
	}

	/// <summary>
	/// With nothing selected it shows the tabs and returns false, so the caller does the normal
	/// back step. Otherwise it clears the selection, restores the tabs and the list, and reports
	/// the press as handled.
	/// </summary>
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
		PanelManager.OpenEmbassyReinforceDetails(reinforce, true, false, true, null);
	}

	public void UpdateCaption()
	{
		CaptionPanel panel = CaptionPanel;

		if (panel == null)
		{
			return;
		}

		if (_selectedDefence != null)
		{
			panel.Caption = Embassy_Dialog.Connected_Win_Name;
		}

	}

	protected override void CreateControls()
	{
		base.CreateControls();

		_listClass = IoCSetup.Resolve<EmbassyClassListContent>(true);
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
