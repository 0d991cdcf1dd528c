// Stands in for the Unity engine: MonoBehaviour, coroutines, Invoke, Time and the player loop.
//
// The host drives the engine: call UnityEngine.PlayerLoop.RunFrame () once per frame (or RunFrame (deltaTime) for
// a fixed step). Each frame advances Time (time, deltaTime, unscaledDeltaTime, frameCount; realtimeSinceStartup
// is the wall clock), then runs, for the behaviours enabled and active in the hierarchy, in creation order:
//   Start (once, before the behaviour's first Update; a Start returning IEnumerator runs as a coroutine),
//   Update, the callbacks posted to the main thread's SynchronizationContext (as Unity's, which the player loop
//   installs on the thread that runs it), due Invoke/InvokeRepeating calls, coroutines waiting on null / WaitForSeconds / a nested coroutine /
//   a CustomYieldInstruction / an AsyncOperation, LateUpdate, coroutines waiting on WaitForEndOfFrame,
//   then the Destroy calls made during the frame.
// PlayerLoop.RunInitializeOnLoadMethods (assembly) calls the [RuntimeInitializeOnLoadMethod] methods, as the
// engine does when the game starts.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Threading;

namespace UnityEngine
{
	public static class PlayerLoop
	{
		static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour> ();
		static readonly List<Coroutine> s_Coroutines = new List<Coroutine> ();
		static readonly List<InvokeEntry> s_Invokes = new List<InvokeEntry> ();
		static readonly List<KeyValuePair<Object, float>> s_Destroys = new List<KeyValuePair<Object, float>> ();
		static readonly Stopwatch s_Clock = Stopwatch.StartNew ();
		static double s_LastFrameAt;

		internal static bool InFrame { get; private set; }

		internal static float RealTime { get { return (float)s_Clock.Elapsed.TotalSeconds; } }

		// The main thread is the one that builds the scene and runs the frames.
		static PlayerLoop () { MainThreadContext.Install (); }

		public static void RunInitializeOnLoadMethods (Assembly assembly)
		{
			var methods = assembly.GetTypes ()
				.SelectMany (t => t.GetMethods (BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				.Select (m => new { m, a = (RuntimeInitializeOnLoadMethodAttribute)m.GetCustomAttribute (typeof (RuntimeInitializeOnLoadMethodAttribute)) })
				.Where (x => x.a != null && x.m.GetParameters ().Length == 0)
				.OrderBy (x => x.a.loadType == RuntimeInitializeLoadType.BeforeSceneLoad ? 0 : 1);
			foreach (var x in methods.ToList ())
				x.m.Invoke (null, null);
		}

		// Runs one frame with the real time elapsed since the last frame (at most Time.maximumDeltaTime).
		public static void RunFrame ()
		{
			double now = s_Clock.Elapsed.TotalSeconds;
			float dt = Time.frameCount == 0 ? 0.02f : (float)Math.Min (now - s_LastFrameAt, Time.maximumDeltaTime);
			RunFrame (dt);
		}

		public static void RunFrame (float deltaTime)
		{
			if (InFrame)
				throw new InvalidOperationException ("RunFrame called from inside a frame.");
			s_LastFrameAt = s_Clock.Elapsed.TotalSeconds;
			InFrame = true;
			MainThreadContext.Install ();
			try {
				// The deltaTime given to RunFrame (float) is used as is here, with no cap at
				// maximumDeltaTime; Unity clamps Time.deltaTime to maximumDeltaTime.
				Time.Advance (deltaTime);
				foreach (var b in s_Behaviours.ToArray ())
					if (!b.m_Started && !b.m_Destroyed && b.isActiveAndEnabled) {
						b.m_Started = true;
						var routine = Messages.Call (b, "Start") as IEnumerator;
						if (routine != null)
							b.StartCoroutine (routine);
					}
				// No FixedUpdate pass runs in this frame, unlike Unity, which calls FixedUpdate on
				// its fixed timestep during the frame.
				Each ("Update");
				MainThreadContext.RunPosted ();
				RunInvokes ();
				RunCoroutines (false);
				Each ("LateUpdate");
				RunCoroutines (true);
			} finally {
				InFrame = false;
				RunDestroys ();
			}
		}

		static void Each (string message)
		{
			foreach (var b in s_Behaviours.ToArray ())
				if (b.m_Started && !b.m_Destroyed && b.isActiveAndEnabled)
					Messages.Call (b, message);
		}

		// Work posted from other threads (a worker's callback) runs on the main thread in the next frame.
		sealed class MainThreadContext : SynchronizationContext
		{
			static readonly MainThreadContext s_Context = new MainThreadContext ();
			static readonly System.Collections.Concurrent.ConcurrentQueue<KeyValuePair<SendOrPostCallback, object>> s_Posted =
				new System.Collections.Concurrent.ConcurrentQueue<KeyValuePair<SendOrPostCallback, object>> ();

			public static void Install ()
			{
				if (Current != s_Context)
					SetSynchronizationContext (s_Context);
			}

			public override void Post (SendOrPostCallback d, object state)
			{
				s_Posted.Enqueue (new KeyValuePair<SendOrPostCallback, object> (d, state));
			}

			public static void RunPosted ()
			{
				// Only what was posted before this frame's turn; what these post waits for the next frame.
				for (int n = s_Posted.Count; n > 0 && s_Posted.TryDequeue (out var posted); n--) {
					try {
						posted.Key (posted.Value);
					} catch (Exception e) {
						Debug.LogException (e);
					}
				}
			}
		}

		internal static void Register (MonoBehaviour b) { s_Behaviours.Add (b); }

		internal static void Unregister (MonoBehaviour b)
		{
			s_Behaviours.Remove (b);
			StopCoroutines (b, null);
			s_Invokes.RemoveAll (i => i.owner == b);
		}

		internal static void DestroyLater (Object obj, float at) { s_Destroys.Add (new KeyValuePair<Object, float> (obj, at)); }

		static void RunDestroys ()
		{
			var due = s_Destroys.Where (d => d.Value <= Time.time).ToList ();
			s_Destroys.RemoveAll (due.Contains);
			foreach (var d in due)
				if (d.Key)
					Object.DestroyNow (d.Key);
		}

		// Coroutines.

		internal static Coroutine Start (MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			if (routine == null)
				throw new NullReferenceException ("routine is null");
			if (!owner.gameObject.activeInHierarchy) {
				Debug.LogError (string.Format ("Coroutine couldn't be started because the the game object '{0}' is inactive!", owner.name));
				return null;
			}
			var c = new Coroutine { owner = owner, routine = routine, methodName = methodName };
			Step (c);
			if (!c.done)
				s_Coroutines.Add (c);
			return c;
		}

		internal static void StopCoroutines (MonoBehaviour owner, Func<Coroutine, bool> match)
		{
			foreach (var c in s_Coroutines.Where (c => c.owner == owner && (match == null || match (c))).ToList ()) {
				c.done = true;
				s_Coroutines.Remove (c);
			}
		}

		static void Step (Coroutine c)
		{
			c.steppedFrame = Time.frameCount;
			try {
				if (!c.routine.MoveNext ()) {
					c.done = true;
					return;
				}
			} catch (Exception e) {
				c.done = true;
				Debug.LogException (e, c.owner);
				return;
			}
			var y = c.routine.Current;
			c.wait = y;
			c.resumeAt = 0f;
			var seconds = y as WaitForSeconds;
			if (seconds != null)
				c.resumeAt = Time.time + seconds.m_Seconds;
			var nested = y as IEnumerator;
			if (nested != null && !(y is CustomYieldInstruction))
				c.wait = Start (c.owner, nested, null);
		}

		static bool Ready (Coroutine c, bool endOfFrame)
		{
			var y = c.wait;
			if (y is WaitForEndOfFrame)
				return endOfFrame;
			if (endOfFrame)
				return false;
			if (y is WaitForSeconds)
				return Time.time >= c.resumeAt;
			var custom = y as CustomYieldInstruction;
			if (custom != null)
				return !custom.keepWaiting;
			var nested = y as Coroutine;
			if (nested != null)
				return nested.done;
			var op = y as AsyncOperation;
			if (op != null)
				return op.isDone;
			return true;
		}

		static void RunCoroutines (bool endOfFrame)
		{
			foreach (var c in s_Coroutines.ToArray ()) {
				if (c.done || !endOfFrame && c.steppedFrame == Time.frameCount || !Ready (c, endOfFrame))
					continue;
				if (!c.owner || !c.owner.gameObject.activeInHierarchy)
					continue;
				Step (c);
				if (c.done)
					s_Coroutines.Remove (c);
			}
		}

		// Invoke and InvokeRepeating.

		internal class InvokeEntry
		{
			public MonoBehaviour owner;
			public string method;
			public float at, repeatRate;
		}

		internal static void AddInvoke (MonoBehaviour owner, string method, float time, float repeatRate)
		{
			s_Invokes.Add (new InvokeEntry { owner = owner, method = method, at = Time.time + time, repeatRate = repeatRate });
		}

		internal static void CancelInvokes (MonoBehaviour owner, string method)
		{
			s_Invokes.RemoveAll (i => i.owner == owner && (method == null || i.method == method));
		}

		static void RunInvokes ()
		{
			foreach (var i in s_Invokes.Where (i => i.at <= Time.time).ToList ()) {
				if (!s_Invokes.Contains (i))
					continue;
				if (i.repeatRate > 0f)
					i.at += i.repeatRate;
				else
					s_Invokes.Remove (i);
				if (!i.owner)
					continue;
				if (!Messages.Has (i.owner, i.method))
					Debug.LogError (string.Format ("Trying to Invoke method: {0}.{1} couldn't be called.", i.owner.GetType ().Name, i.method));
				else
					Messages.Call (i.owner, i.method);
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool m_Started;

		public Coroutine StartCoroutine (IEnumerator routine) { return PlayerLoop.Start (this, routine, null); }
		public Coroutine StartCoroutine (string methodName) { return StartCoroutine (methodName, null); }

		public Coroutine StartCoroutine (string methodName, object value)
		{
			var m = Messages.Find (GetType (), methodName, 1);
			if (m == null || !typeof (IEnumerator).IsAssignableFrom (m.ReturnType)) {
				Debug.LogError (string.Format ("Coroutine '{0}' couldn't be started!", methodName));
				return null;
			}
			var routine = (IEnumerator)m.Invoke (this, m.GetParameters ().Length == 0 ? null : new[] { value });
			return PlayerLoop.Start (this, routine, methodName);
		}

		public void StopCoroutine (IEnumerator routine) { PlayerLoop.StopCoroutines (this, c => c.routine == routine); }
		public void StopCoroutine (Coroutine routine) { PlayerLoop.StopCoroutines (this, c => c == routine); }
		public void StopCoroutine (string methodName) { PlayerLoop.StopCoroutines (this, c => c.methodName == methodName); }
		public void StopAllCoroutines () { PlayerLoop.StopCoroutines (this, null); }

		public void Invoke (string methodName, float time) { PlayerLoop.AddInvoke (this, methodName, time, 0f); }
		public void InvokeRepeating (string methodName, float time, float repeatRate) { PlayerLoop.AddInvoke (this, methodName, time, repeatRate); }
		public void CancelInvoke () { PlayerLoop.CancelInvokes (this, null); }
		public void CancelInvoke (string methodName) { PlayerLoop.CancelInvokes (this, methodName); }
	}

	public class YieldInstruction
	{
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal string methodName;
		internal object wait;
		internal float resumeAt;
		internal bool done;
		internal int steppedFrame;

		internal Coroutine () { }
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float m_Seconds;

		public WaitForSeconds (float seconds) { m_Seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction
	{
	}

	public abstract class CustomYieldInstruction : IEnumerator
	{
		public abstract bool keepWaiting { get; }

		public object Current { get { return null; } }
		public bool MoveNext () { return keepWaiting; }
		public virtual void Reset () { }
	}

	public class AsyncOperation : YieldInstruction
	{
		/// <summary>
		/// An AsyncOperation here starts out done, and progress is only 0 or 1; in Unity, an
		/// operation can still be running, and its progress moves through fractional values while
		/// it loads.
		/// </summary>
		public bool isDone { get; internal set; } = true;
		public float progress { get { return isDone ? 1f : 0f; } }
	}

	public static class Time
	{
		static float s_Time, s_DeltaTime, s_UnscaledDeltaTime;
		static int s_FrameCount;

		public static float time { get { return s_Time; } }
		public static float deltaTime { get { return s_DeltaTime; } }
		public static float unscaledDeltaTime { get { return s_UnscaledDeltaTime; } }
		public static int frameCount { get { return s_FrameCount; } }
		public static float realtimeSinceStartup { get { return PlayerLoop.RealTime; } }
		public static float timeScale { get; set; } = 1f;
		public static float maximumDeltaTime { get; set; } = 0.3333333f;

		internal static void Advance (float dt)
		{
			s_FrameCount++;
			s_UnscaledDeltaTime = dt;
			s_DeltaTime = dt * timeScale;
			s_Time += s_DeltaTime;
		}
	}
}
