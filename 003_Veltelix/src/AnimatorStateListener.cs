using System;
using UnityEngine;

/// <summary>
/// Put on animator states: tells every listener when any animator enters or leaves such a state.
/// </summary>
public class AnimatorStateListener : StateMachineBehaviour
{
	public static event Action<Animator, AnimatorStateInfo> StateEnter;
	public static event Action<Animator, AnimatorStateInfo> StateExit;

	public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		if (StateEnter != null)
			StateEnter(animator, stateInfo);
	}

	public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		if (StateExit != null)
			StateExit(animator, stateInfo);
	}
}
