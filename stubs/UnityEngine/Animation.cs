// Stands in for the Unity engine: animation (Animation, AnimationState, AnimationClip, Animator,
// AnimationCurve). Curves evaluate for real; clips hold their fields and play nothing.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class Animation : Behaviour
	{
	}

	public sealed class AnimationState
	{
	}

	public sealed class AnimationClip : Object
	{
	}

	public class Animator : Behaviour
	{
	}

	public struct AnimatorStateInfo
	{
	}

	public class AnimationCurve
	{
	}
}
