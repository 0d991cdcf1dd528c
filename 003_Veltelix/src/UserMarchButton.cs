using System.Collections.Generic;
using Braredex.Vikings.Server.API;
using EZData;

/// <summary>
/// World-view button with the number of the current city's marches on their way; opens the
/// command center's marches tab.
/// </summary>
public class UserMarchButton : OutdoorMapControl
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
		PanelManager.OpenMarchPanel();
	}

	public override void Init()
	{
		base.Init();
		CoreBase.Game.GameStarted += UpdateStateHandler;
		ViewSwitcher.Instance.Changed += UpdateStateHandler;
		CoreBase.Game.MarchManager.QueueChanged += QueueChangedHandler;
		CoreBase.Game.MarchManager.ReinforceChanged += QueueChangedHandler;
	}

	/// <summary>
	/// True for the marches this button counts.
	/// </summary>
	protected virtual bool IsCounted(MarchDirection direction)
	{
		return direction == MarchDirection.Forward || direction == MarchDirection.Backward;
	}

	/// <summary>
	/// The city's troops counted besides its marches.
	/// </summary>
	protected virtual int CountOthers(CityData city)
	{
		return 0;
	}

	private void QueueChangedHandler(UpdateTypes type, int cityId, List<string> keys)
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
		int count = CountOthers(CoreBase.Game.User.CurrentCity);
		foreach (var march in CoreBase.Game.User.CurrentCity.March.Values)
		{
			if (IsCounted(march.Direction))
			{
				count++;
			}
		}
		Count = count;
		Visible = ViewSwitcher.Instance.CurrentViewType == GUILocationType.World && Count > 0;
	}
}
