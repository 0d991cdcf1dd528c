/*
 * Shows a blocking wait panel while the server reports a command in progress, shows a sign after
 * three seconds of waiting, and reports a lost connection after thirty. The server's Waiting event
 * drives it only between game start and game stop. Each accepted event restarts both timers, so a
 * Start followed by an end within three seconds hides the panel before the sign appears.
 */
using System.Collections;
using DictionaryInfo;
using EZData;
using UnityEngine;

public class WaitingPanel : Control 
{
	/// <summary>
	/// While true, waiting events are ignored and the panel keeps its current visibility; game stop
	/// clears it.
	/// </summary>
	public bool IsVisibleLocked;

	private readonly EZData.Property<bool> _privateSignVisibleProperty = new EZData.Property<bool>();
	private IEnumerator _waitSignCoroutine;
	private IEnumerator _waitTimeoutCoroutine;

	public EZData.Property<bool> SignVisibleProperty { get { return _privateSignVisibleProperty; } }

	public bool SignVisible
	{
		get { return SignVisibleProperty.GetValue(); }
		set { SignVisibleProperty.SetValue(value); }
	}

	public override void Init()
	{
		base.Init();
		CoreBase.Game.GameStarted += GameStartedHandler;
		CoreBase.Game.GameStopped += GameStoppedHandler;
	}

	private void GameStartedHandler()
	{
		Server.BasePlugin.Waiting += WaitCommandHandler;
		SignVisible = false;
	}

	private void GameStoppedHandler()
	{
		Server.BasePlugin.Waiting -= WaitCommandHandler;
		IsVisibleLocked = false;
		Visible = false;
		SignVisible = false;
		StopWaitingCoroutine();
	}

	private void WaitCommandHandler(string command, CommandWaitingType type, int error)
	{
		// Commands starting with any of these three prefixes never show the panel.
		if(command.StartsWith("act.sca")
			|| command.StartsWith("act.kns")
			|| command.StartsWith("act.knt"))
		{
			return;
		}

		if(IsVisibleLocked)
		{
			return;
		}
		
		CoreBase.LogVerbose("WaitingPanel: type={0}, command={1}", type, command);
		Visible = type == CommandWaitingType.Start;
		SignVisible = false;
		// Both timers are cancelled on every accepted event, and only a Start event starts them
		// again, so the thirty-second limit counts from the latest Start.
		StopWaitingCoroutine();
		if(type == CommandWaitingType.Start)
		{
			StartWaitingCoroutine();
		}
	}

	private void StopWaitingCoroutine()
	{
		if(_waitSignCoroutine != null)
		{
			CoreBase.Instance.StopCoroutine(_waitSignCoroutine);
		}
		_waitSignCoroutine = null;
		if(_waitTimeoutCoroutine != null)
		{
			CoreBase.Instance.StopCoroutine(_waitTimeoutCoroutine);
		}
		_waitTimeoutCoroutine = null;
	}
	private void StartWaitingCoroutine()
	{
		_waitSignCoroutine = WaitSignCoroutine();
		CoreBase.Instance.StartCoroutine(_waitSignCoroutine);
		_waitTimeoutCoroutine = WaitTimeoutCoroutine();
		CoreBase.Instance.StartCoroutine(_waitTimeoutCoroutine);	
	}

	private IEnumerator WaitSignCoroutine()
	{
		yield return new WaitForSeconds(3);
		// Clears its own reference when it finishes, so a later StopWaitingCoroutine skips it.
		_waitSignCoroutine = null;
		// The sign appears only if the panel is still visible when the wait ends.
		if(Visible)
		{
			SignVisible = true;
		}
	}

	private IEnumerator WaitTimeoutCoroutine()
	{
		yield return new WaitForSeconds(30);
		// The timeout coroutine reports the lost connection without hiding the panel; hiding is
		// left to the next event or to game stop.
		_waitTimeoutCoroutine = null;
		CoreBase.Game.ConnectionError("Connection lost", string.Empty);
	}
}
