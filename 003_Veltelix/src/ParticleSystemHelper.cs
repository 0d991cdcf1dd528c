using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Pauses the particle effects of the city while the map is dragged: each building's helper that
/// takes part (Init(true)) is stopped by Toggle(false) and resumed by Toggle(true).
/// </summary>
public class ParticleSystemHelper : MonoBehaviour
{
	private static readonly List<ParticleSystemHelper> Helpers = new List<ParticleSystemHelper>();

	private bool _pausable;

	public void Init(bool pausable)
	{
		_pausable = pausable;
		if (_pausable && !Helpers.Contains(this))
			Helpers.Add(this);
	}

	public static void Toggle(bool play)
	{
		foreach (ParticleSystemHelper helper in Helpers)
		{
			if (!helper)
				continue;
			foreach (ParticleSystem particles in helper.GetComponentsInChildren<ParticleSystem>())
			{
				if (play)
					particles.Play();
				else
					particles.Pause();
			}
		}
	}

	private void OnDestroy()
	{
		Helpers.Remove(this);
	}
}
