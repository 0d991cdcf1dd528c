using System;
using System.Collections;
using System.Collections.Generic;
using Braredex.Vikings.Server.API.Dictionary;
using Data;
using UnityEngine;

/// <summary>
/// The helpers that work on the running game: delayed calls on the core object and boosts.
/// </summary>
public static partial class Helper
{
	static readonly Dictionary<object, IEnumerator> Waits = new Dictionary<object, IEnumerator>();

	public static bool HasBoost(Dictionary<BoostType, LocationBoostData> boosts, BoostType type)
	{
		LocationBoostData boost;
		return boosts != null && boosts.TryGetValue(type, out boost) && boost != null && boost.RemainingTime > 0;
	}

	#region Waits

	/// <summary>
	/// Calls action after the given seconds on the core object. A wait with a key can be stopped
	/// with StopWait; a new wait under a key still pending replaces it, or with restart false is
	/// dropped and the pending one kept.
	/// </summary>
	public static void Wait(float seconds, Action action, object key = null, bool restart = true)
	{
		StartWait(seconds, 0, action, key, restart);
	}

	public static void Wait1Frame(Action action, object key = null, bool restart = true)
	{
		StartWait(0f, 1, action, key, restart);
	}

	public static void WaitFrame(int frames, Action action, object key = null)
	{
		StartWait(0f, frames, action, key, true);
	}

	public static void StopWait(object key)
	{
		IEnumerator routine;
		if (key == null || !Waits.TryGetValue(key, out routine))
			return;
		Waits.Remove(key);
		if (CoreBase.Instance != null)
			CoreBase.Instance.StopCoroutine(routine);
	}

	static void StartWait(float seconds, int frames, Action action, object key, bool restart)
	{
		if (key != null && Waits.ContainsKey(key))
		{
			if (!restart)
				return;
			StopWait(key);
		}
		IEnumerator routine = WaitRoutine(seconds, frames, action, key);
		if (key != null)
			Waits[key] = routine;
		CoreBase.Instance.StartCoroutine(routine);
	}

	static IEnumerator WaitRoutine(float seconds, int frames, Action action, object key)
	{
		if (seconds > 0f)
			yield return new WaitForSeconds(seconds);
		for (int i = 0; i < frames; i++)
			yield return null;
		if (key != null)
			Waits.Remove(key);
		if (action != null)
			action();
	}

	#endregion
}
