/*
 * Shows a map button only while technical works are announced. Each server alert sets the start
 * moment from its seconds, and a coroutine refreshes the remaining time once a second. When the
 * time runs out, the button hides and the loop ends. A click shows the last time that was shown in
 * an alert.
 */
using System;
using EZData;

/// <summary>
/// Button that appears when the server announces technical works; it counts down to their start
/// and tells the player about them when pressed.
/// </summary>
public class EngineeringWorksButton : OutdoorMapControl
{
	private readonly Property<string> _privateTimeProperty = new Property<string>();
	private DateTime _startTime;

	public Property<string> TimeProperty
	{
		get { return _privateTimeProperty; }
	}

	public string Time
	{
		get { return TimeProperty.GetValue(); }
		set { TimeProperty.SetValue(value); }
	}

	public override void Init()
	{
		base.Init();
		Visible = false;
		CoreBase.Server.Game.EngineeringWorksAlert += EngineeringWorksAlertHandler;
	}

	private void EngineeringWorksAlertHandler(EngineeringWorksData data)
	{
		// Start on the local clock: an alert of 90 seconds sets it to now plus 90 s.
		_startTime = DateTime.Now.AddSeconds(data.SecondsToStart);
		UpdateTime();
		// An alert of zero or fewer seconds hides the button and starts no countdown.
		Visible = data.SecondsToStart > 0;
		if (Visible)
		{
			CoreBase.Instance.StartCoroutine(CountDown());
		}
	}

	private System.Collections.IEnumerator CountDown()
	{
		// The loop ends once UpdateTime has hidden the button at or after the start.
		while (Visible)
		{
			yield return new UnityEngine.WaitForSeconds(1f);
			UpdateTime();
		}
	}

	private void UpdateTime()
	{
		double left = (_startTime - DateTime.Now).TotalSeconds;
		if (left <= 0)
		{
			Visible = false;
			return;
		}
		Time = left.SecondsToString();
	}

	public void Click()
	{
		SoundManager.Instance.PlaySoundByName("click_base");
		PanelManager.OpenAlertDialog(Language.MaintenanceAndForcedUpdate_Dialog.TechnicalWorks,
			Language.MaintenanceAndForcedUpdate_Dialog.TextOfTechnicalWorksPart1 + " " + Time, PanelManager.Back, Language.Common.Close);
	}
}
