using System.Collections.Generic;
using EZData;

/// <summary>
/// City-view button with the number of foreign marches in the current city; opens the garrison.
/// </summary>
public class ForeignMarchButton : OutdoorMapControl
{
	private readonly Property<int> _privateCountProperty = new Property<int>();

	public Property<int> CountProperty
	{
		get { return _privateCountProperty; }
	}

	public int Count
	{
		get { return CountProperty.GetValue(); }
		set { CountProperty.SetValue(value); }
	}

	public void Click()
	{
		SoundManager.Instance.PlaySoundByName("click_base");
		PanelManager.OpenGarrisonPanel();
	}

	public override void Init()
	{
		base.Init();
		CoreBase.Game.GameStarted += UpdateStateHandler;
		ViewSwitcher.Instance.Changed += UpdateStateHandler;
		CoreBase.Game.MarchManager.ForeignMarchChanged += ForeignMarchChangedHandler;
	}

	private void ForeignMarchChangedHandler(UpdateTypes type, List<string> keys)
	{
		UpdateStateHandler();
	}

	private void UpdateStateHandler()
	{
		if (CoreBase.Game.User == null || CoreBase.Game.User.CurrentCity == null)
		{
			Visible = false;
			return;
		}
		Count = CoreBase.Game.User.CurrentCity.ForeignMarch.Count;
		Visible = ViewSwitcher.Instance.CurrentViewType == GUILocationType.City && Count > 0;
		// The bottom-right buttons are laid out again around this one.
		Ngui.gui.Common.UpdateRightBottomButtons();
	}
}
