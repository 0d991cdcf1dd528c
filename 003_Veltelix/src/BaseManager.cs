using System.Collections;
using System.Collections.Generic;
using Data;
using UnityEngine;

/// <summary>
/// Base of the game's managers: the game state they keep in step with the server, and the timers
/// of their queues. Once a second every timer that has run out is marked fired and PerSecondEvent
/// is raised; the first manager made starts that clock on the core object.
/// </summary>
public class BaseManager
{
	public static event EmptyHandler PerSecondEvent;

	static readonly List<ITimerData> Timers = new List<ITimerData>();
	static bool _clockStarted;

	public BaseManager()
	{
		if (_clockStarted || CoreBase.Instance == null)
			return;
		_clockStarted = true;
		CoreBase.Instance.StartCoroutine(PerSecondCoroutine());
	}

	public static Game Game
	{
		get { return CoreBase.Game; }
	}

	public static User User
	{
		get { return Game != null ? Game.User : null; }
	}

	public static DictionaryInfo.Dictionary Dictionary
	{
		get { return Game != null ? Game.Dictionary : null; }
	}

	public static CityData GetCity(int cityId)
	{
		return User.GetCity(cityId);
	}

	protected void AddTimer(ITimerData timer)
	{
		if (timer != null && !Timers.Contains(timer))
			Timers.Add(timer);
	}

	protected void RemoveTimer(ITimerData timer)
	{
		Timers.Remove(timer);
	}

	static IEnumerator PerSecondCoroutine()
	{
		var second = new WaitForSeconds(1f);
		while (true)
		{
			yield return second;
			PerSecond();
		}
	}

	static void PerSecond()
	{
		foreach (ITimerData timer in Timers.ToArray())
		{
			if (!timer.Fired && timer.RemainingTime <= 0)
				timer.Fired = true;
		}
		EmptyHandler handler = PerSecondEvent;
		if (handler != null)
			handler();
	}
}
