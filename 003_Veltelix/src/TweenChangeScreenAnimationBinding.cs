using UnityEngine;

/// <summary>
/// The clouds that cover a change of view: state 1 closes them (the tweens play forward), 2 opens
/// them again (the tweens play back), 0 leaves them as they are.
/// </summary>
public class TweenChangeScreenAnimationBinding : MonoBehaviour
{
	public int State { get; private set; }

	public void SetState(int state)
	{
		State = state;
		foreach (UITweener tween in GetComponentsInChildren<UITweener>(true))
		{
			if (state == 1)
				tween.PlayForward();
			else if (state == 2)
				tween.PlayReverse();
		}
	}
}
