// Stands in for the Unity engine: the object model (Object, GameObject, Component, Behaviour).
// Objects hold real state: a GameObject owns its components; AddComponent runs Awake and OnEnable when the
// object is active in the hierarchy; SetActive runs OnEnable/OnDisable down the hierarchy; Destroy runs
// OnDisable/OnDestroy and makes the object compare equal to null; Instantiate clones a GameObject with its
// components (serialized fields copied, references inside the copied hierarchy remapped) and its children.
// Objects made by Resources.Load are assets: they stay out of the scene and get no messages until cloned.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		static int s_NextInstanceID;
		int m_InstanceID = ++s_NextInstanceID;
		string m_Name = string.Empty;
		internal bool m_Destroyed;

		public string name {
			get { var c = this as Component; return c != null && c.m_GameObject != null ? c.m_GameObject.name : m_Name; }
			set { var c = this as Component; if (c != null && c.m_GameObject != null) c.m_GameObject.name = value; else m_Name = value; }
		}

		public override string ToString () { return string.Format ("{0} ({1})", name, GetType ().FullName); }
		public override bool Equals (object other) { return other is Object ? this == (Object)other : other == null && !this; }
		public override int GetHashCode () { return m_InstanceID; }

		internal Object CloneObject ()
		{
			var copy = (Object)MemberwiseClone ();
			copy.m_InstanceID = ++s_NextInstanceID;
			return copy;
		}

		static bool IsNull (Object o) { return ReferenceEquals (o, null) || o.m_Destroyed; }

		public static implicit operator bool (Object exists) { return !IsNull (exists); }

		public static bool operator == (Object x, Object y)
		{
			bool xn = IsNull (x), yn = IsNull (y);
			return xn || yn ? xn && yn : ReferenceEquals (x, y);
		}

		public static bool operator != (Object x, Object y) { return !(x == y); }

		// Destroy takes effect at the end of the current frame (at once when no frame is running), or after t seconds.
		public static void Destroy (Object obj, float t)
		{
			if (IsNull (obj))
				return;
			if (t > 0f)
				PlayerLoop.DestroyLater (obj, Time.time + t);
			else if (PlayerLoop.InFrame)
				PlayerLoop.DestroyLater (obj, -1f);
			else
				DestroyNow (obj);
		}

		public static void Destroy (Object obj) { Destroy (obj, 0f); }
		public static void DestroyImmediate (Object obj) { if (!IsNull (obj)) DestroyNow (obj); }
		/// <summary>
		/// allowDestroyingAssets is ignored, so an asset is destroyed like any other object, unlike
		/// Unity, which refuses to destroy assets unless that flag is true.
		/// </summary>
		public static void DestroyImmediate (Object obj, bool allowDestroyingAssets) { DestroyImmediate (obj); }
		[Obsolete ("use Object.Destroy instead.")]
		public static void DestroyObject (Object obj) { Destroy (obj, 0f); }

		public static void DontDestroyOnLoad (Object target)
		{
			var go = target as GameObject ?? (target is Component ? ((Component)target).gameObject : null);
			if (go != null)
				go.transform.root.gameObject.m_DontDestroyOnLoad = true;
		}

		internal static void DestroyNow (Object obj)
		{
			if (obj.m_Destroyed)
				return;
			var go = obj as GameObject;
			var comp = obj as Component;
			if (go != null)
				go.DestroyGameObject ();
			else if (comp != null) {
				if (comp is Transform) {
					Debug.LogError ("Destroying the transform component is not permitted. Destroy the GameObject instead.");
					return;
				}
				comp.DestroyComponent ();
				comp.m_GameObject.m_Components.Remove (comp);
			} else
				obj.m_Destroyed = true;
		}

		public static Object Instantiate (Object original) { return Cloner.Clone (original, null, false, null); }
		public static Object Instantiate (Object original, Transform parent) { return Cloner.Clone (original, parent, false, null); }
		public static Object Instantiate (Object original, Transform parent, bool instantiateInWorldSpace) { return Cloner.Clone (original, parent, instantiateInWorldSpace, null); }
		public static Object Instantiate (Object original, Vector3 position, Quaternion rotation) { return Cloner.Clone (original, null, false, Tuple.Create (position, rotation)); }
		public static Object Instantiate (Object original, Vector3 position, Quaternion rotation, Transform parent) { return Cloner.Clone (original, parent, false, Tuple.Create (position, rotation)); }
		public static T Instantiate<T> (T original) where T : Object { return (T)Instantiate ((Object)original); }
		public static T Instantiate<T> (T original, Transform parent) where T : Object { return (T)Instantiate ((Object)original, parent); }
		public static T Instantiate<T> (T original, Transform parent, bool worldPositionStays) where T : Object { return (T)Instantiate ((Object)original, parent, worldPositionStays); }
		public static T Instantiate<T> (T original, Vector3 position, Quaternion rotation) where T : Object { return (T)Instantiate ((Object)original, position, rotation); }
		public static T Instantiate<T> (T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object { return (T)Instantiate ((Object)original, position, rotation, parent); }

		public static T FindObjectOfType<T> () where T : Object { return (T)FindObjectOfType (typeof (T)); }
		public static Object FindObjectOfType (Type type) { return FindObjectsOfType (type).FirstOrDefault (); }

		internal static Object[] FindObjectsOfType (Type type)
		{
			var found = new List<Object> ();
			foreach (var go in GameObject.s_SceneObjects.ToArray ()) {
				if (!go.activeInHierarchy)
					continue;
				if (type.IsInstanceOfType (go))
					found.Add (go);
				foreach (var c in go.m_Components)
					if (type.IsInstanceOfType (c) && (!(c is Behaviour) || ((Behaviour)c).enabled))
						found.Add (c);
			}
			return found.ToArray ();
		}
	}

	public sealed class GameObject : Object
	{
		internal static readonly List<GameObject> s_SceneObjects = new List<GameObject> ();

		internal readonly List<Component> m_Components = new List<Component> ();
		internal bool m_ActiveSelf = true;
		internal bool m_IsAsset;
		internal bool m_DontDestroyOnLoad;

		public GameObject () : this ("New Game Object") { }

		public GameObject (string name, params Type[] components) : this (name, false)
		{
			foreach (var t in components)
				AddComponent (t);
		}

		internal GameObject (string name, bool asset)
		{
			this.name = name;
			m_IsAsset = asset;
			var t = new Transform ();
			t.m_GameObject = this;
			m_Components.Add (t);
			if (!asset)
				s_SceneObjects.Add (this);
		}

		public Transform transform { get { return (Transform)m_Components[0]; } }
		public GameObject gameObject { get { return this; } }
		/// <summary>
		/// Any int is accepted, unlike Unity, which logs an error for a layer outside 0 to 31.
		/// </summary>
		public int layer { get; set; }
		/// <summary>
		/// Any string is accepted as a tag here, unlike Unity, where setting a tag that is not
		/// defined in the project is an error.
		/// </summary>
		public string tag { get; set; } = "Untagged";
		public bool activeSelf { get { return m_ActiveSelf; } }

		public bool activeInHierarchy {
			get {
				if (m_IsAsset || m_Destroyed)
					return false;
				for (var t = transform; t != null; t = t.m_Parent)
					if (!t.m_GameObject.m_ActiveSelf)
						return false;
				return true;
			}
		}

		public bool CompareTag (string tag) { return this.tag == tag; }

		public void SetActive (bool value)
		{
			if (m_ActiveSelf == value)
				return;
			bool was = activeInHierarchy;
			m_ActiveSelf = value;
			bool now = activeInHierarchy;
			if (was != now) {
				if (now)
					Activate ();
				else
					Deactivate ();
			}
		}

		// Runs Awake (first time) and OnEnable on the components of this object and its active children.
		internal void Activate ()
		{
			foreach (var c in m_Components.ToArray ()) {
				if (!activeInHierarchy)
					return;
				if (!c.m_Destroyed)
					c.Wake ();
			}
			foreach (var child in transform.m_Children.ToArray ())
				if (child.m_GameObject.m_ActiveSelf && activeInHierarchy)
					child.m_GameObject.Activate ();
		}

		internal void Deactivate ()
		{
			foreach (var c in m_Components.ToArray ()) {
				var b = c as Behaviour;
				if (b != null)
					b.Disable ();
				var mb = c as MonoBehaviour;
				if (mb != null)
					PlayerLoop.StopCoroutines (mb, null);
			}
			foreach (var child in transform.m_Children.ToArray ())
				if (child.m_GameObject.m_ActiveSelf)
					child.m_GameObject.Deactivate ();
		}

		internal void DestroyGameObject ()
		{
			if (activeInHierarchy)
				Deactivate ();
			foreach (var c in m_Components.ToArray ())
				c.DestroyComponent ();
			foreach (var child in transform.m_Children.ToArray ())
				child.m_GameObject.DestroyGameObject ();
			var parent = transform.m_Parent;
			if (parent != null)
				parent.m_Children.Remove (transform);
			s_SceneObjects.Remove (this);
			m_Destroyed = true;
		}

		public T AddComponent<T> () where T : Component { return (T)AddComponent (typeof (T)); }

		public Component AddComponent (Type componentType)
		{
			foreach (RequireComponent req in componentType.GetCustomAttributes (typeof (RequireComponent), true))
				foreach (var t in new[] { req.m_Type0, req.m_Type1, req.m_Type2 })
					if (t != null && GetComponent (t) == null)
						AddComponent (t);
			if (componentType == typeof (RectTransform) || componentType == typeof (Transform)) {
				if (componentType == typeof (RectTransform) && !(transform is RectTransform))
					transform.ReplaceWith (new RectTransform ());
				return transform;
			}
			var c = (Component)Activator.CreateInstance (componentType, true);
			c.m_GameObject = this;
			m_Components.Add (c);
			if (!m_IsAsset && c is MonoBehaviour)
				PlayerLoop.Register ((MonoBehaviour)c);
			if (activeInHierarchy)
				c.Wake ();
			return c;
		}

		public T GetComponent<T> () { return (T)(object)GetComponent (typeof (T)); }

		public Component GetComponent (Type type)
		{
			foreach (var c in m_Components)
				if (type.IsInstanceOfType (c))
					return c;
			return null;
		}

		public Component GetComponent (string type)
		{
			foreach (var c in m_Components)
				if (c.GetType ().Name == type)
					return c;
			return null;
		}

		public T[] GetComponents<T> () { return m_Components.OfType<T> ().ToArray (); }
		public Component[] GetComponents (Type type) { return m_Components.Where (type.IsInstanceOfType).ToArray (); }

		public T GetComponentInChildren<T> () { return GetComponentInChildren<T> (false); }
		public T GetComponentInChildren<T> (bool includeInactive) { return (T)(object)GetComponentInChildren (typeof (T), includeInactive); }
		public Component GetComponentInChildren (Type type) { return GetComponentInChildren (type, false); }

		public Component GetComponentInChildren (Type type, bool includeInactive)
		{
			if (includeInactive || activeInHierarchy) {
				var c = GetComponent (type);
				if (c != null)
					return c;
			}
			foreach (var child in transform.m_Children) {
				var c = child.m_GameObject.GetComponentInChildren (type, includeInactive);
				if (c != null)
					return c;
			}
			return null;
		}

		public T[] GetComponentsInChildren<T> () { return GetComponentsInChildren<T> (false); }

		public T[] GetComponentsInChildren<T> (bool includeInactive)
		{
			var list = new List<T> ();
			CollectInChildren (list, includeInactive);
			return list.ToArray ();
		}

		public Component[] GetComponentsInChildren (Type type, bool includeInactive = false)
		{
			var list = new List<Component> ();
			CollectInChildren (list, includeInactive);
			return list.Where (type.IsInstanceOfType).ToArray ();
		}

		void CollectInChildren<T> (List<T> list, bool includeInactive)
		{
			if (includeInactive || activeInHierarchy)
				list.AddRange (m_Components.OfType<T> ());
			foreach (var child in transform.m_Children)
				child.m_GameObject.CollectInChildren (list, includeInactive);
		}

		public T GetComponentInParent<T> () { return (T)(object)GetComponentInParent (typeof (T)); }

		/// <summary>
		/// Inactive parents are searched too, unlike Unity, whose GetComponentInParent without
		/// includeInactive only returns components on active GameObjects.
		/// </summary>
		public Component GetComponentInParent (Type type)
		{
			for (var t = transform; t != null; t = t.m_Parent) {
				var c = t.m_GameObject.GetComponent (type);
				if (c != null)
					return c;
			}
			return null;
		}

		public T[] GetComponentsInParent<T> (bool includeInactive = false)
		{
			var list = new List<T> ();
			for (var t = transform; t != null; t = t.m_Parent)
				if (includeInactive || t.m_GameObject.activeInHierarchy)
					list.AddRange (t.m_GameObject.m_Components.OfType<T> ());
			return list.ToArray ();
		}

		public void SendMessage (string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			bool received = false;
			foreach (var c in m_Components.OfType<MonoBehaviour> ().ToArray ())
				received |= Messages.Send (c, methodName, value);
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError (string.Format ("SendMessage {0} has no receiver!", methodName));
		}

		/// <summary>
		/// options is ignored and nothing is logged when no component receives the message, unlike
		/// Unity, which logs an error under RequireReceiver as SendMessage does.
		/// </summary>
		public void BroadcastMessage (string methodName, object parameter = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			foreach (var c in GetComponentsInChildren<MonoBehaviour> ())
				Messages.Send (c, methodName, parameter);
		}

		public static GameObject Find (string name)
		{
			foreach (var go in s_SceneObjects.ToArray ()) {
				if (!go.activeInHierarchy || go.transform.m_Parent != null)
					continue;
				if (name.StartsWith ("/") ? go.name == name.Substring (1) : go.name == name)
					return go;
				var slash = name.IndexOf ('/');
				if (slash > 0 && go.name == name.Substring (0, slash)) {
					var t = go.transform.Find (name.Substring (slash + 1));
					if (t != null && t.gameObject.activeInHierarchy)
						return t.gameObject;
				}
			}
			if (name.IndexOf ('/') < 0)
				foreach (var go in s_SceneObjects)
					if (go.name == name && go.activeInHierarchy)
						return go;
			return null;
		}

		public static GameObject FindWithTag (string tag) { return FindGameObjectWithTag (tag); }
		public static GameObject FindGameObjectWithTag (string tag) { return FindGameObjectsWithTag (tag).FirstOrDefault (); }
		/// <summary>
		/// A tag that is not defined gives an empty array here, unlike Unity, which throws for an
		/// undefined tag.
		/// </summary>
		public static GameObject[] FindGameObjectsWithTag (string tag) { return s_SceneObjects.Where (g => g.activeInHierarchy && g.tag == tag).ToArray (); }
	}

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public class Component : Object
	{
		internal GameObject m_GameObject;
		internal bool m_Awake;

		public GameObject gameObject { get { return m_GameObject; } }
		public Transform transform { get { return m_GameObject != null ? m_GameObject.transform : null; } }
		public string tag { get { return m_GameObject.tag; } set { m_GameObject.tag = value; } }

		public bool CompareTag (string tag) { return m_GameObject.CompareTag (tag); }

		public T GetComponent<T> () { return m_GameObject.GetComponent<T> (); }
		public Component GetComponent (Type type) { return m_GameObject.GetComponent (type); }
		public Component GetComponent (string type) { return m_GameObject.GetComponent (type); }
		public T[] GetComponents<T> () { return m_GameObject.GetComponents<T> (); }
		public Component[] GetComponents (Type type) { return m_GameObject.GetComponents (type); }
		public T GetComponentInChildren<T> () { return m_GameObject.GetComponentInChildren<T> (); }
		public T GetComponentInChildren<T> (bool includeInactive) { return m_GameObject.GetComponentInChildren<T> (includeInactive); }
		public Component GetComponentInChildren (Type t) { return m_GameObject.GetComponentInChildren (t); }
		public T[] GetComponentsInChildren<T> () { return m_GameObject.GetComponentsInChildren<T> (); }
		public T[] GetComponentsInChildren<T> (bool includeInactive) { return m_GameObject.GetComponentsInChildren<T> (includeInactive); }
		public Component[] GetComponentsInChildren (Type t, bool includeInactive = false) { return m_GameObject.GetComponentsInChildren (t, includeInactive); }
		public T GetComponentInParent<T> () { return m_GameObject.GetComponentInParent<T> (); }
		public Component GetComponentInParent (Type t) { return m_GameObject.GetComponentInParent (t); }
		public T[] GetComponentsInParent<T> (bool includeInactive = false) { return m_GameObject.GetComponentsInParent<T> (includeInactive); }

		public void SendMessage (string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) { m_GameObject.SendMessage (methodName, value, options); }
		public void BroadcastMessage (string methodName, object parameter = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) { m_GameObject.BroadcastMessage (methodName, parameter, options); }

		// Awake once, then OnEnable for an enabled behaviour.
		internal void Wake ()
		{
			if (!m_Awake) {
				m_Awake = true;
				if (this is MonoBehaviour)
					Messages.Call (this, "Awake");
			}
			var b = this as Behaviour;
			if (b != null && b.enabled && !m_Destroyed && m_GameObject.activeInHierarchy)
				b.Enable ();
		}

		internal void DestroyComponent ()
		{
			if (m_Destroyed)
				return;
			var b = this as Behaviour;
			if (b != null)
				b.Disable ();
			var mb = this as MonoBehaviour;
			if (mb != null) {
				if (m_Awake)
					Messages.Call (this, "OnDestroy");
				PlayerLoop.Unregister (mb);
			}
			m_Destroyed = true;
		}
	}

	public class Behaviour : Component
	{
		bool m_Enabled = true;
		internal bool m_OnEnableCalled;

		public bool enabled {
			get { return m_Enabled; }
			set {
				if (m_Enabled == value)
					return;
				m_Enabled = value;
				if (m_GameObject == null || !m_GameObject.activeInHierarchy)
					return;
				if (value) {
					if (!m_Awake)
						Wake ();
					else
						Enable ();
				} else
					Disable ();
			}
		}

		public bool isActiveAndEnabled { get { return m_Enabled && m_GameObject != null && m_GameObject.activeInHierarchy; } }

		internal void Enable ()
		{
			if (m_OnEnableCalled)
				return;
			m_OnEnableCalled = true;
			if (this is MonoBehaviour)
				Messages.Call (this, "OnEnable");
		}

		internal void Disable ()
		{
			if (!m_OnEnableCalled)
				return;
			m_OnEnableCalled = false;
			if (this is MonoBehaviour)
				Messages.Call (this, "OnDisable");
		}
	}

	// Finds and calls the engine messages (Awake, Start, Update…) by name, public or not, on the class or its bases.
	static class Messages
	{
		static readonly Dictionary<KeyValuePair<Type, string>, MethodInfo> s_Cache = new Dictionary<KeyValuePair<Type, string>, MethodInfo> ();

		// maxParameters 0 for the engine's own messages, 1 for SendMessage and StartCoroutine by name.
		internal static MethodInfo Find (Type type, string name, int maxParameters = 0)
		{
			var key = new KeyValuePair<Type, string> (type, name + "/" + maxParameters);
			MethodInfo m;
			if (!s_Cache.TryGetValue (key, out m)) {
				for (var t = type; t != null && m == null; t = t.BaseType)
					m = t.GetMethods (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.Where (x => x.Name == name && x.GetParameters ().Length <= maxParameters && !x.IsGenericMethodDefinition)
						.OrderBy (x => x.GetParameters ().Length).FirstOrDefault ();
				s_Cache[key] = m;
			}
			return m;
		}

		internal static bool Has (Component c, string name) { return Find (c.GetType (), name) != null; }

		internal static object Call (Component c, string name)
		{
			var m = Find (c.GetType (), name);
			return m != null ? Invoke (c, m, null) : null;
		}

		internal static bool Send (Component c, string name, object value)
		{
			var m = Find (c.GetType (), name, 1);
			if (m == null)
				return false;
			Invoke (c, m, m.GetParameters ().Length == 0 ? null : new[] { value });
			return true;
		}

		// An exception in a message is logged and the engine goes on, as Unity does.
		static object Invoke (Component c, MethodInfo m, object[] args)
		{
			try {
				return m.Invoke (c, args);
			} catch (TargetInvocationException e) {
				Debug.LogException (e.InnerException ?? e, c);
				return null;
			}
		}
	}

	// Instantiate: copies a GameObject hierarchy (or the hierarchy of a component) into the scene.
	static class Cloner
	{
		static readonly HashSet<Type> s_EngineBases = new HashSet<Type> { typeof (Object), typeof (Component), typeof (Behaviour), typeof (MonoBehaviour), typeof (Transform), typeof (RectTransform) };

		internal static Object Clone (Object original, Transform parent, bool worldSpace, Tuple<Vector3, Quaternion> placement)
		{
			if (original == null)
				throw new ArgumentException ("The Object you want to instantiate is null.");
			var comp = original as Component;
			var go = original as GameObject ?? (comp != null ? comp.gameObject : null);
			if (go == null) {
				// An asset (material, texture…): a copy of all its state; a material gets its own properties.
				var copy = original is Material ? new Material ((Material)original) : original.CloneObject ();
				copy.name = original.name + "(Clone)";
				return copy;
			}
			var map = new Dictionary<Object, Object> ();
			var clone = CopyHierarchy (go, map);
			clone.name = go.name + "(Clone)";
			foreach (var pair in map)
				if (pair.Key is Component)
					CopyFields (pair.Key, pair.Value, map);
			var t = clone.transform;
			if (placement != null) {
				t.m_LocalPosition = placement.Item1;
				t.m_LocalRotation = placement.Item2;
			}
			if (parent != null)
				t.SetParentNoActivation (parent, worldSpace || placement != null);
			if (clone.activeInHierarchy)
				clone.Activate ();
			return comp != null ? map[comp] : clone;
		}

		static GameObject CopyHierarchy (GameObject source, Dictionary<Object, Object> map)
		{
			var copy = new GameObject (source.name, false);
			map[source] = copy;
			copy.m_ActiveSelf = source.m_ActiveSelf;
			copy.layer = source.layer;
			copy.tag = source.tag;
			if (source.transform is RectTransform)
				copy.transform.ReplaceWith (new RectTransform ());
			map[source.transform] = copy.transform;
			foreach (var c in source.m_Components.Skip (1)) {
				var cc = (Component)Activator.CreateInstance (c.GetType (), true);
				cc.m_GameObject = copy;
				copy.m_Components.Add (cc);
				if (cc is MonoBehaviour)
					PlayerLoop.Register ((MonoBehaviour)cc);
				map[c] = cc;
			}
			foreach (var child in source.transform.m_Children) {
				var cg = CopyHierarchy (child.m_GameObject, map);
				cg.transform.m_Parent = copy.transform;
				copy.transform.m_Children.Add (cg.transform);
			}
			return copy;
		}

		static void CopyFields (Object source, Object target, Dictionary<Object, Object> map)
		{
			var st = source as Transform;
			if (st != null) {
				var tt = (Transform)target;
				tt.m_LocalPosition = st.m_LocalPosition;
				tt.m_LocalRotation = st.m_LocalRotation;
				tt.m_LocalScale = st.m_LocalScale;
			}
			var b = source as Behaviour;
			if (b != null)
				((Behaviour)target).enabled = b.enabled;
			// A renderer's clone shares its materials, as in Unity.
			var r = source as Renderer;
			if (r != null)
				((Renderer)target).sharedMaterial = r.sharedMaterial;
			for (var type = source.GetType (); type != null && !s_EngineBases.Contains (type); type = type.BaseType)
				foreach (var f in type.GetFields (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					if (!IsSerialized (f))
						continue;
					f.SetValue (target, Remap (f.GetValue (source), map));
				}
		}

		// Unity copies the serialized fields: public or [SerializeField], not readonly, not [NonSerialized], no delegates.
		static bool IsSerialized (FieldInfo f)
		{
			if (f.IsInitOnly || f.IsLiteral || f.IsNotSerialized || typeof (Delegate).IsAssignableFrom (f.FieldType))
				return false;
			return f.IsPublic || f.IsDefined (typeof (SerializeField), true);
		}

		static object Remap (object value, Dictionary<Object, Object> map)
		{
			var o = value as Object;
			if (!ReferenceEquals (o, null)) {
				Object mapped;
				return map.TryGetValue (o, out mapped) ? mapped : o;
			}
			var array = value as Array;
			if (array != null) {
				var copy = Array.CreateInstance (array.GetType ().GetElementType (), array.Length);
				for (int i = 0; i < array.Length; i++)
					copy.SetValue (Remap (array.GetValue (i), map), i);
				return copy;
			}
			var list = value as IList;
			if (list != null && value.GetType ().IsGenericType && value.GetType ().GetGenericTypeDefinition () == typeof (List<>)) {
				var copy = (IList)Activator.CreateInstance (value.GetType ());
				foreach (var item in list)
					copy.Add (Remap (item, map));
				return copy;
			}
			// Any other reference, such as an instance of a [Serializable] class, is shared
			// between original and clone here, while Unity's Instantiate gives the clone its own
			// copy.
			return value;
		}
	}
}
