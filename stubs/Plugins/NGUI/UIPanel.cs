// Stand-in for NGUI (the UI asset): panels, scroll views, tables, the root and the camera; nothing is drawn.
using System.Collections.Generic;
using UnityEngine;

/// <summary>The draw-call batcher: its clipping modes and the material fields the client reads.</summary>
public class UIDrawCall : MonoBehaviour
{
	public enum Clipping
	{
		None,
		TextureMask,
		SoftClip,
		ConstrainButDontClip
	}

	public Material dynamicMaterial;
	/// <summary>The shader the draw call's material started with.</summary>
	public Shader originShader;
	public int renderQueue = 3000;

	public void UpdateMaterials()
	{
		if (dynamicMaterial != null && originShader != null)
		{
			dynamicMaterial.shader = originShader;
		}
	}

	/// <summary>Nothing is drawn, so there is nothing to release.</summary>
	public static void ReleaseInactive()
	{
	}
}

/// <summary>A group of widgets with its own alpha, depth and clipping.</summary>
public class UIPanel : UIRect
{
	/// <summary>Lets the client switch panel lookups to cached ones while it builds many controls.</summary>
	public static bool CacheFind;

	float mAlpha = 1f;
	[SerializeField]
	int mDepth;
	[SerializeField]
	UIDrawCall.Clipping mClipping = UIDrawCall.Clipping.None;
	[SerializeField]
	Vector4 mClipRange = new Vector4(0f, 0f, 300f, 200f);

	public override float alpha
	{
		get { return mAlpha; }
		set { mAlpha = Mathf.Clamp01(value); }
	}

	public int depth
	{
		get { return mDepth; }
		set { mDepth = value; }
	}

	public UIDrawCall.Clipping clipping
	{
		get { return mClipping; }
		set { mClipping = value; }
	}

	/// <summary>Clip centre (x, y) and size (z, w).</summary>
	public Vector4 baseClipRegion
	{
		get { return mClipRange; }
		set { mClipRange = value; }
	}

	/// <summary>How far the content has scrolled inside the clip region.</summary>
	public Vector2 clipOffset = Vector2.zero;

	/// <summary>Draws over other panels regardless of clip depth (kept, nothing is drawn).</summary>
	public bool skipClipDepth;

	public Matrix4x4 worldToLocal
	{
		get { return transform.worldToLocalMatrix; }
	}

	/// <summary>Corners of the clip region (the screen without clipping) in world space.</summary>
	public Vector3[] worldCorners
	{
		get
		{
			float cx = mClipping != UIDrawCall.Clipping.None ? mClipRange.x + clipOffset.x : 0f;
			float cy = mClipping != UIDrawCall.Clipping.None ? mClipRange.y + clipOffset.y : 0f;
			float hw = width * 0.5f;
			float hh = height * 0.5f;
			return new[]
			{
				transform.TransformPoint(new Vector3(cx - hw, cy - hh)),
				transform.TransformPoint(new Vector3(cx - hw, cy + hh)),
				transform.TransformPoint(new Vector3(cx + hw, cy + hh)),
				transform.TransformPoint(new Vector3(cx + hw, cy - hh))
			};
		}
	}

	/// <summary>The clip width, or the screen's without clipping.</summary>
	public float width
	{
		get { return mClipping != UIDrawCall.Clipping.None ? mClipRange.z : Screen.width; }
	}

	public float height
	{
		get { return mClipping != UIDrawCall.Clipping.None ? mClipRange.w : Screen.height; }
	}

	/// <summary>Whether a world point lies inside the clip region (always without clipping).</summary>
	public bool IsVisible(Vector3 worldPos)
	{
		if (mClipping == UIDrawCall.Clipping.None)
		{
			return true;
		}
		Vector3 local = transform.InverseTransformPoint(worldPos);
		float cx = mClipRange.x + clipOffset.x;
		float cy = mClipRange.y + clipOffset.y;
		return Mathf.Abs(local.x - cx) <= mClipRange.z * 0.5f && Mathf.Abs(local.y - cy) <= mClipRange.w * 0.5f;
	}

	public void SetDirty()
	{
	}

	public void RebuildAllDrawCalls()
	{
	}
}

/// <summary>The top of the UI hierarchy.</summary>
public class UIRoot : MonoBehaviour
{
	public static List<UIRoot> list = new List<UIRoot>();

	public static UIRoot first
	{
		get { return list.Count > 0 ? list[0] : null; }
	}

	/// <summary>Sends the message to every object under every root.</summary>
	public static void Broadcast(string funcName)
	{
		foreach (UIRoot root in list.ToArray())
		{
			if (root != null)
			{
				root.BroadcastMessage(funcName, null, SendMessageOptions.DontRequireReceiver);
			}
		}
	}

	/// <summary>Sizes come from the manual settings; nothing to recompute per frame.</summary>
	public void Update()
	{
	}

	protected virtual void OnEnable()
	{
		list.Add(this);
	}

	protected virtual void OnDisable()
	{
		list.Remove(this);
	}
}

/// <summary>A panel's scrolling content; holds its scroll position in the panel's clip offset.</summary>
public class UIScrollView : MonoBehaviour
{
	public UIPanel panel
	{
		get { return GetComponent<UIPanel>(); }
	}

	/// <summary>Whether a height in the content (the panel's local y) lies inside the panel's clip window.</summary>
	public bool IsPointVisible(float y)
	{
		UIPanel p = panel;
		if (p == null || p.clipping == UIDrawCall.Clipping.None)
		{
			return true;
		}
		Vector4 clip = p.baseClipRegion;
		return Mathf.Abs(y - (clip.y + p.clipOffset.y)) <= clip.w * 0.5f;
	}
}

/// <summary>Moves a panel's object toward a target position.</summary>
public class SpringPanel : MonoBehaviour
{
	public Vector3 target = Vector3.zero;
	public float strength = 10f;

	void Update()
	{
		transform.localPosition = Vector3.Lerp(transform.localPosition, target, Mathf.Clamp01(strength * Time.deltaTime));
		if ((transform.localPosition - target).sqrMagnitude < 0.0001f)
		{
			transform.localPosition = target;
			enabled = false;
		}
	}

	public static SpringPanel Begin(GameObject go, Vector3 pos, float strength)
	{
		SpringPanel spring = go.GetComponent<SpringPanel>();
		if (spring == null)
		{
			spring = go.AddComponent<SpringPanel>();
		}
		spring.target = pos;
		spring.strength = strength;
		spring.enabled = true;
		return spring;
	}
}

/// <summary>Lays its children out in rows and columns.</summary>
public class UITable : UIWidgetContainer
{
	public int columns;
	public bool repositionNow;

	public delegate void OnReposition();
	public OnReposition onReposition;

	void Update()
	{
		if (repositionNow)
		{
			Reposition();
		}
	}

	/// <summary>Nothing is laid out on screen; tells the listeners the children were placed.</summary>
	public void Reposition()
	{
		repositionNow = false;
		if (onReposition != null)
		{
			onReposition();
		}
	}
}

/// <summary>Sends touch events to the UI; only the state the client reads is kept.</summary>
public class UICamera : MonoBehaviour
{
	public static List<UICamera> list = new List<UICamera>();
	public static bool ProcessEvents = true;
	public static GameObject hoveredObject;
	public static Vector2 lastTouchPosition = Vector2.zero;

	public static Camera currentCamera
	{
		get { return list.Count > 0 ? list[0].GetComponent<Camera>() : null; }
	}

	protected virtual void OnEnable()
	{
		list.Add(this);
	}

	protected virtual void OnDisable()
	{
		list.Remove(this);
	}
}
