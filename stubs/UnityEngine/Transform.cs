// Stands in for the Unity engine: Transform and RectTransform. A transform holds its local position, rotation
// and scale, its parent and its ordered children; world values are computed through the parent chain.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum Space { World = 0, Self = 1 }

	public class Transform : Component, IEnumerable
	{
		internal Transform m_Parent;
		internal readonly List<Transform> m_Children = new List<Transform> ();
		internal Vector3 m_LocalPosition = Vector3.zero;
		internal Quaternion m_LocalRotation = Quaternion.identity;
		internal Vector3 m_LocalScale = Vector3.one;

		protected internal Transform () { }

		public bool hasChanged { get; set; }

		public Vector3 localPosition { get { return m_LocalPosition; } set { m_LocalPosition = value; hasChanged = true; } }
		public Quaternion localRotation { get { return m_LocalRotation; } set { m_LocalRotation = value; hasChanged = true; } }
		public Vector3 localScale { get { return m_LocalScale; } set { m_LocalScale = value; hasChanged = true; } }
		public Vector3 localEulerAngles { get { return m_LocalRotation.eulerAngles; } set { localRotation = Quaternion.Euler (value); } }

		public Vector3 position {
			get { return m_Parent != null ? m_Parent.TransformPoint (m_LocalPosition) : m_LocalPosition; }
			set { localPosition = m_Parent != null ? m_Parent.InverseTransformPoint (value) : value; }
		}

		public Quaternion rotation {
			get { return m_Parent != null ? m_Parent.rotation * m_LocalRotation : m_LocalRotation; }
			set { localRotation = m_Parent != null ? Quaternion.Inverse (m_Parent.rotation) * value : value; }
		}

		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler (value); } }

		public Vector3 lossyScale { get { return m_Parent != null ? Vector3.Scale (m_Parent.lossyScale, m_LocalScale) : m_LocalScale; } }

		public Vector3 right { get { return rotation * Vector3.right; } }
		public Vector3 up { get { return rotation * Vector3.up; } set { rotation = Quaternion.FromToRotation (Vector3.up, value); } }
		public Vector3 forward { get { return rotation * Vector3.forward; } }

		public Matrix4x4 localToWorldMatrix {
			get {
				var local = Matrix4x4.TRS (m_LocalPosition, m_LocalRotation, m_LocalScale);
				return m_Parent != null ? m_Parent.localToWorldMatrix * local : local;
			}
		}

		public Matrix4x4 worldToLocalMatrix {
			get {
				var s = m_LocalScale;
				var local = Matrix4x4.TRS (Vector3.zero, Quaternion.identity, new Vector3 (s.x != 0f ? 1f / s.x : 0f, s.y != 0f ? 1f / s.y : 0f, s.z != 0f ? 1f / s.z : 0f))
					* Matrix4x4.TRS (Vector3.zero, Quaternion.Inverse (m_LocalRotation), Vector3.one)
					* Matrix4x4.TRS (-m_LocalPosition, Quaternion.identity, Vector3.one);
				return m_Parent != null ? local * m_Parent.worldToLocalMatrix : local;
			}
		}

		public Vector3 TransformPoint (Vector3 p)
		{
			var local = m_LocalPosition + m_LocalRotation * Vector3.Scale (m_LocalScale, p);
			return m_Parent != null ? m_Parent.TransformPoint (local) : local;
		}

		public Vector3 TransformPoint (float x, float y, float z) { return TransformPoint (new Vector3 (x, y, z)); }

		public Vector3 InverseTransformPoint (Vector3 p)
		{
			var q = m_Parent != null ? m_Parent.InverseTransformPoint (p) : p;
			return DivideScale (Quaternion.Inverse (m_LocalRotation) * (q - m_LocalPosition), m_LocalScale);
		}

		public Vector3 TransformDirection (Vector3 d) { return rotation * d; }

		static Vector3 DivideScale (Vector3 v, Vector3 s)
		{
			return new Vector3 (s.x != 0f ? v.x / s.x : 0f, s.y != 0f ? v.y / s.y : 0f, s.z != 0f ? v.z / s.z : 0f);
		}

		public void Translate (Vector3 translation) { Translate (translation, Space.Self); }

		public void Translate (Vector3 translation, Space relativeTo)
		{
			position += relativeTo == Space.World ? translation : TransformDirection (translation);
		}

		public void Rotate (Vector3 eulers, Space relativeTo = Space.Self)
		{
			var q = Quaternion.Euler (eulers);
			if (relativeTo == Space.Self)
				localRotation = m_LocalRotation * q;
			else
				rotation = q * rotation;
		}

		public void LookAt (Vector3 worldPosition)
		{
			var dir = (worldPosition - position).normalized;
			if (dir == Vector3.zero)
				return;
			float yaw = Mathf.Atan2 (dir.x, dir.z) * Mathf.Rad2Deg;
			float pitch = -Mathf.Atan2 (dir.y, Mathf.Sqrt (dir.x * dir.x + dir.z * dir.z)) * Mathf.Rad2Deg;
			rotation = Quaternion.Euler (pitch, yaw, 0f);
		}

		public void LookAt (Transform target) { LookAt (target.position); }

		public Transform parent {
			get { return m_Parent; }
			set { SetParent (value); }
		}

		public Transform root {
			get {
				var t = this;
				while (t.m_Parent != null)
					t = t.m_Parent;
				return t;
			}
		}

		public int childCount { get { return m_Children.Count; } }
		public Transform GetChild (int index) { return m_Children[index]; }

		public void SetParent (Transform p) { SetParent (p, true); }

		public void SetParent (Transform p, bool worldPositionStays)
		{
			bool was = m_GameObject.activeInHierarchy;
			SetParentNoActivation (p, worldPositionStays);
			bool now = m_GameObject.activeInHierarchy;
			if (was != now) {
				if (now)
					m_GameObject.Activate ();
				else
					m_GameObject.Deactivate ();
			}
		}

		internal void SetParentNoActivation (Transform p, bool worldPositionStays)
		{
			if (p == m_Parent)
				return;
			for (var t = p; t != null; t = t.m_Parent)
				if (t == this) {
					Debug.LogError ("A transform can't be its own parent or the parent of its ancestor.");
					return;
				}
			var pos = position;
			var rot = rotation;
			var scale = lossyScale;
			if (m_Parent != null)
				m_Parent.m_Children.Remove (this);
			m_Parent = p;
			if (p != null)
				p.m_Children.Add (this);
			if (worldPositionStays) {
				position = pos;
				rotation = rot;
				m_LocalScale = p != null ? DivideScale (scale, p.lossyScale) : scale;
			}
			hasChanged = true;
		}

		public Transform Find (string n)
		{
			var t = this;
			foreach (var part in n.Split ('/')) {
				Transform next = null;
				foreach (var child in t.m_Children)
					if (child.name == part) {
						next = child;
						break;
					}
				if (next == null)
					return null;
				t = next;
			}
			return t;
		}

		public Transform FindChild (string n) { return Find (n); }

		public bool IsChildOf (Transform p)
		{
			for (var t = this; t != null; t = t.m_Parent)
				if (t == p)
					return true;
			return false;
		}

		public void SetSiblingIndex (int index)
		{
			// With no parent this stub returns at once and moves nothing. Unity instead reorders a
			// root transform among the scene's root objects.
			if (m_Parent == null)
				return;
			var list = m_Parent.m_Children;
			list.Remove (this);
			list.Insert (Mathf.Clamp (index, 0, list.Count), this);
		}

		/// <summary>
		/// Enumerates a copy of the children taken when enumeration starts, so reparenting inside a
		/// foreach does not disturb it. Unity's enumerator walks the live child list by index.
		/// </summary>
		public IEnumerator GetEnumerator () { return m_Children.ToArray ().GetEnumerator (); }

		// Puts another transform (a RectTransform) in this one's place on the same object and in the hierarchy.
		internal void ReplaceWith (Transform t)
		{
			t.m_GameObject = m_GameObject;
			t.m_LocalPosition = m_LocalPosition;
			t.m_LocalRotation = m_LocalRotation;
			t.m_LocalScale = m_LocalScale;
			t.m_Parent = m_Parent;
			t.m_Children.AddRange (m_Children);
			foreach (var child in m_Children)
				child.m_Parent = t;
			if (m_Parent != null)
				m_Parent.m_Children[m_Parent.m_Children.IndexOf (this)] = t;
			m_GameObject.m_Components[0] = t;
			m_Destroyed = true;
		}
	}

	public sealed class RectTransform : Transform
	{
		public Vector2 sizeDelta { get; set; }
		public Vector2 pivot { get; set; } = new Vector2 (0.5f, 0.5f);

		/// <summary>
		/// The rect is built from sizeDelta alone, since this stub has no anchors. In Unity,
		/// sizeDelta equals the size only when the anchors coincide; otherwise the span between the
		/// anchors is added.
		/// </summary>
		public Rect rect { get { return new Rect (-pivot.x * sizeDelta.x, -pivot.y * sizeDelta.y, sizeDelta.x, sizeDelta.y); } }
	}
}
