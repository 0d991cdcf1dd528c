// Stand-in for NGUI (the UI asset): its helpers (lists, delegates, tools, maths, text, geometry); nothing is drawn.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>A growable array whose buffer and size are visible.</summary>
public class BetterList<T> : IEnumerable<T>
{
	public T[] buffer = new T[0];
	public int size;

	public void Add(T item)
	{
		if (size == buffer.Length)
		{
			Array.Resize(ref buffer, Math.Max(8, size * 2));
		}
		buffer[size++] = item;
	}

	public void AddRange(BetterList<T> items)
	{
		for (int i = 0; i < items.size; i++)
		{
			Add(items.buffer[i]);
		}
	}

	public void Clear()
	{
		size = 0;
	}

	public IEnumerator<T> GetEnumerator()
	{
		for (int i = 0; i < size; i++)
		{
			yield return buffer[i];
		}
	}

	IEnumerator IEnumerable.GetEnumerator()
	{
		return GetEnumerator();
	}
}

/// <summary>A callback held in an NGUI event list (tween ends, value changes).</summary>
public class EventDelegate
{
	public delegate void Callback();

	readonly Callback _callback;

	public EventDelegate(Callback call)
	{
		_callback = call;
	}

	/// <summary>Runs every delegate of the list (a copy, so a callback may change the list).</summary>
	public static void Execute(List<EventDelegate> list)
	{
		if (list == null)
		{
			return;
		}
		foreach (EventDelegate item in list.ToArray())
		{
			if (item != null && item._callback != null)
			{
				item._callback();
			}
		}
	}

	public static EventDelegate Add(List<EventDelegate> list, Callback callback)
	{
		var item = new EventDelegate(callback);
		Add(list, item);
		return item;
	}

	/// <summary>Adds the delegate unless one calling the same method on the same target is there.</summary>
	public static void Add(List<EventDelegate> list, EventDelegate item)
	{
		if (list != null && !list.Contains(item))
		{
			list.Add(item);
		}
	}

	public override bool Equals(object obj)
	{
		var other = obj as EventDelegate;
		return other != null && (ReferenceEquals(this, other) || (_callback != null && _callback == other._callback));
	}

	public override int GetHashCode()
	{
		return _callback == null ? 0 : _callback.GetHashCode();
	}
}

/// <summary>Geometry a widget would draw.</summary>
public class UIGeometry
{
	public BetterList<Vector3> verts = new BetterList<Vector3>();
	public BetterList<Vector2> uvs = new BetterList<Vector2>();
	public BetterList<Color32> cols = new BetterList<Color32>();

	public void Clear()
	{
		verts.Clear();
		uvs.Clear();
		cols.Clear();
	}
}

/// <summary>Text layout state; only the glyph record the client keeps.</summary>
public static class NGUIText
{
	public class GlyphInfo
	{
		public Vector2 v0;
		public Vector2 v1;
		public Vector2 u0;
		public Vector2 u1;
		public Vector2 u2;
		public Vector2 u3;
		public float advance;
		public int channel;
	}
}

/// <summary>Layout maths.</summary>
public static class NGUIMath
{
	public static Bounds CalculateRelativeWidgetBounds(Transform trans)
	{
		return CalculateRelativeWidgetBounds(trans, trans, false);
	}

	public static Bounds CalculateRelativeWidgetBounds(Transform trans, bool considerInactive)
	{
		return CalculateRelativeWidgetBounds(trans, trans, considerInactive);
	}

	public static Bounds CalculateRelativeWidgetBounds(Transform relativeTo, Transform content)
	{
		return CalculateRelativeWidgetBounds(relativeTo, content, false);
	}

	/// <summary>
	/// The box around the corners of the widgets at and under content (active and enabled ones unless
	/// considerInactive; widgets marked mIgnoreRect left out), in relativeTo's local space. Empty at the
	/// origin when there are none.
	/// </summary>
	public static Bounds CalculateRelativeWidgetBounds(Transform relativeTo, Transform content, bool considerInactive)
	{
		if (relativeTo == null || content == null)
		{
			return new Bounds(Vector3.zero, Vector3.zero);
		}
		bool any = false;
		Vector3 min = Vector3.zero;
		Vector3 max = Vector3.zero;
		foreach (UIWidget widget in content.GetComponentsInChildren<UIWidget>(considerInactive))
		{
			if (widget.mIgnoreRect || (!considerInactive && !widget.enabled))
			{
				continue;
			}
			foreach (Vector3 corner in widget.worldCorners)
			{
				Vector3 v = relativeTo.InverseTransformPoint(corner);
				if (!any)
				{
					min = max = v;
					any = true;
				}
				else
				{
					min = new Vector3(Mathf.Min(min.x, v.x), Mathf.Min(min.y, v.y), Mathf.Min(min.z, v.z));
					max = new Vector3(Mathf.Max(max.x, v.x), Mathf.Max(max.y, v.y), Mathf.Max(max.z, v.z));
				}
			}
		}
		return any ? new Bounds((min + max) * 0.5f, max - min) : new Bounds(Vector3.zero, Vector3.zero);
	}

	public static bool IsEqual(Vector3 a, Vector3 b)
	{
		return Mathf.Approximately(a.x, b.x) && Mathf.Approximately(a.y, b.y) && Mathf.Approximately(a.z, b.z);
	}

	/// <summary>The pivot as an offset from the centre: -0.5 left/bottom, 0.5 right/top.</summary>
	public static Vector2 GetPivotOffsetNormalized(UIWidget.Pivot pivot)
	{
		Vector2 offset = GetPivotOffset(pivot);
		return new Vector2(offset.x - 0.5f, offset.y - 0.5f);
	}

	/// <summary>The pivot as a fraction of the size: (0,0) bottom-left, (1,1) top-right.</summary>
	public static Vector2 GetPivotOffset(UIWidget.Pivot pivot)
	{
		var offset = Vector2.zero;
		if (pivot == UIWidget.Pivot.Top || pivot == UIWidget.Pivot.Center || pivot == UIWidget.Pivot.Bottom)
		{
			offset.x = 0.5f;
		}
		else if (pivot == UIWidget.Pivot.TopRight || pivot == UIWidget.Pivot.Right || pivot == UIWidget.Pivot.BottomRight)
		{
			offset.x = 1f;
		}
		if (pivot == UIWidget.Pivot.Left || pivot == UIWidget.Pivot.Center || pivot == UIWidget.Pivot.Right)
		{
			offset.y = 0.5f;
		}
		else if (pivot == UIWidget.Pivot.TopLeft || pivot == UIWidget.Pivot.Top || pivot == UIWidget.Pivot.TopRight)
		{
			offset.y = 1f;
		}
		return offset;
	}
}

/// <summary>Object helpers: children, activity, lookups.</summary>
public static class NGUITools
{
	/// <summary>A new child object under the parent, on the parent's layer, at the local origin.</summary>
	public static GameObject AddChild(GameObject parent)
	{
		var child = new GameObject();
		if (parent != null)
		{
			Transform t = child.transform;
			t.parent = parent.transform;
			t.localPosition = Vector3.zero;
			t.localRotation = Quaternion.identity;
			t.localScale = Vector3.one;
			child.layer = parent.layer;
		}
		return child;
	}

	/// <summary>A copy of the prefab under the parent, at the local origin.</summary>
	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		if (prefab == null)
		{
			return AddChild(parent);
		}
		var child = UnityEngine.Object.Instantiate(prefab);
		if (parent != null)
		{
			Transform t = child.transform;
			t.parent = parent.transform;
			t.localPosition = Vector3.zero;
			t.localRotation = Quaternion.identity;
			t.localScale = Vector3.one;
			child.layer = parent.layer;
		}
		return child;
	}

	public static T FindInParents<T>(Transform t) where T : Component
	{
		return t == null ? null : t.GetComponentInParent<T>();
	}
}
