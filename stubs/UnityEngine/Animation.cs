// Stands in for the Unity engine: animation (Animation, AnimationState, AnimationClip, Animator,
// AnimationCurve). Curves evaluate for real; animations keep their clips and states and move nothing.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	/// <summary>
	/// Imitates Unity's Animation, Animator and AnimationCurve: clips and states are kept by name,
	/// the Animator only remembers the hash last passed to Play for every layer, and curves are
	/// really evaluated.
	/// </summary>
	public enum WrapMode { Once = 1, Loop = 2, PingPong = 4, Default = 0, ClampForever = 8, Clamp = 1 }
	public enum PlayMode { StopSameLayer = 0, StopAll = 4 }

	public sealed class AnimationClip : Object
	{
		public float length { get; set; }
		public WrapMode wrapMode { get; set; }
	}

	public sealed class AnimationState
	{
		public AnimationClip clip { get; internal set; }
		public string name { get; internal set; }
		public bool enabled { get; set; }
		public float time { get; set; }
		public float weight { get; set; }
		public WrapMode wrapMode { get; set; }
		public float length { get { return clip != null ? clip.length : 0f; } }

		public static implicit operator bool (AnimationState exists) { return exists != null; }
	}

	public sealed class Animation : Behaviour, IEnumerable
	{
		readonly List<AnimationState> m_States = new List<AnimationState> ();

		public AnimationClip clip { get; set; }
		public bool playAutomatically { get; set; } = true;

		public AnimationState this[string name] { get { return m_States.FirstOrDefault (s => s.name == name); } }

		public void AddClip (AnimationClip clip, string newName)
		{
			RemoveClip (newName);
			m_States.Add (new AnimationState { clip = clip, name = newName, wrapMode = clip.wrapMode });
		}

		public AnimationClip GetClip (string name)
		{
			var s = this[name];
			return s != null ? s.clip : null;
		}

		public void RemoveClip (AnimationClip clip) { m_States.RemoveAll (s => s.clip == clip); }
		public void RemoveClip (string clipName) { m_States.RemoveAll (s => s.name == clipName); }

		public bool Play () { return clip != null && Play (clip.name); }
		public bool Play (string animation) { return Play (animation, PlayMode.StopSameLayer); }

		public bool Play (string animation, PlayMode mode)
		{
			var state = this[animation];
			if (state == null)
				return false;
			// The mode is ignored and every state is stopped and rewound, where Unity with
			// StopSameLayer stops only the animations on the same layer.
			Stop ();
			state.enabled = true;
			state.weight = 1f;
			return true;
		}

		public void Stop ()
		{
			foreach (var s in m_States) {
				s.enabled = false;
				s.time = 0f;
			}
		}

		/// <summary>
		/// Does nothing in this stub, unlike Unity, which applies the current animation state to
		/// the object.
		/// </summary>
		public void Sample () { }

		public IEnumerator GetEnumerator () { return m_States.ToList ().GetEnumerator (); }
	}

	public struct AnimatorStateInfo
	{
		public int shortNameHash { get; internal set; }

		// Nothing plays here, so a state is always at its end.
		public float normalizedTime { get { return 1f; } }

		public bool IsName (string name) { return Animator.StringToHash (name) == shortNameHash; }
	}

	// A script on an animator state; the engine calls it as the state is entered and left.
	public class StateMachineBehaviour : Object
	{
		public virtual void OnStateEnter (Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }

		public virtual void OnStateExit (Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
	}

	public class Animator : Behaviour
	{
		int m_State;

		public static int StringToHash (string name)
		{
			unchecked {
				int h = (int)2166136261;
				foreach (char c in name)
					h = (h ^ c) * 16777619;
				return h;
			}
		}

		public void Play (string stateName) { Play (StringToHash (stateName)); }
		public void Play (int stateNameHash) { m_State = stateNameHash; }

		public AnimatorStateInfo GetCurrentAnimatorStateInfo (int layerIndex) { return new AnimatorStateInfo { shortNameHash = m_State }; }
	}

	public struct Keyframe
	{
		public Keyframe (float time, float value) : this (time, value, 0f, 0f) { }

		public Keyframe (float time, float value, float inTangent, float outTangent)
		{
			this.time = time;
			this.value = value;
			this.inTangent = inTangent;
			this.outTangent = outTangent;
		}

		public float time { get; set; }
		public float value { get; set; }
		public float inTangent { get; set; }
		public float outTangent { get; set; }
	}

	[Serializable]
	public class AnimationCurve
	{
		public AnimationCurve (params Keyframe[] keys) { this.keys = keys.OrderBy (k => k.time).ToArray (); }

		public Keyframe[] keys { get; set; }

		// Cubic Hermite between the keys around the time, clamped at the ends.
		public float Evaluate (float time)
		{
			if (keys.Length == 0)
				return 0f;
			if (time <= keys[0].time)
				return keys[0].value;
			var last = keys[keys.Length - 1];
			if (time >= last.time)
				return last.value;
			int i = 0;
			while (keys[i + 1].time < time)
				i++;
			Keyframe k0 = keys[i], k1 = keys[i + 1];
			float dt = k1.time - k0.time;
			float s = (time - k0.time) / dt;
			float s2 = s * s, s3 = s2 * s;
			return (2f * s3 - 3f * s2 + 1f) * k0.value + (s3 - 2f * s2 + s) * k0.outTangent * dt
				+ (-2f * s3 + 3f * s2) * k1.value + (s3 - s2) * k1.inTangent * dt;
		}
	}
}
