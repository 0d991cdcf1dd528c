// Stand-in for NGUI (the UI asset): rects and widgets hold their state (size, colour, alpha, depth, pivot);
// nothing is drawn.
using System.Collections.Generic;
using UnityEngine;

/// <summary>Base of widgets and panels: alpha, anchors and the update hooks the subclasses override.</summary>
public abstract class UIRect : MonoBehaviour
{
	/// <summary>One side's anchor: the target it follows and the offset from it.</summary>
	public class AnchorPoint
	{
		public Transform target;
		public float relative;
		public int absolute;

		public AnchorPoint(float relative)
		{
			this.relative = relative;
		}

		public void Set(Transform target, float relative, int absolute)
		{
			this.target = target;
			this.relative = relative;
			this.absolute = absolute;
		}
	}

	public AnchorPoint leftAnchor = new AnchorPoint(0f);
	public AnchorPoint rightAnchor = new AnchorPoint(1f);
	public AnchorPoint bottomAnchor = new AnchorPoint(0f);
	public AnchorPoint topAnchor = new AnchorPoint(1f);

	/// <summary>Set once the anchor targets have been looked up.</summary>
	public bool mAnchorsCached;

	bool _started;

	public abstract float alpha { get; set; }

	/// <summary>The alpha with the parents' alpha applied.</summary>
	public virtual float finalAlpha
	{
		get
		{
			UIRect p = parent;
			return p != null ? alpha * p.finalAlpha : alpha;
		}
	}

	public UIRect parent
	{
		get
		{
			Transform parent = transform.parent;
			return parent != null ? parent.GetComponentInParent<UIRect>() : null;
		}
	}

	public Transform cachedTransform
	{
		get { return transform; }
	}

	/// <summary>Anchors every side to the target's matching side, moved by the given pixels.</summary>
	public void SetAnchor(GameObject go, int left, int bottom, int right, int top)
	{
		Transform target = go != null ? go.transform : null;
		leftAnchor.Set(target, 0f, left);
		bottomAnchor.Set(target, 0f, bottom);
		rightAnchor.Set(target, 1f, right);
		topAnchor.Set(target, 1f, top);
		ResetAnchors();
	}

	public void ResetAnchors()
	{
	}

	public void UpdateAnchors()
	{
		OnAnchor();
	}

	/// <summary>Anchors lay out nothing here; subclasses use it as their layout hook.</summary>
	protected virtual void OnAnchor()
	{
	}

	protected virtual void OnStart()
	{
	}

	protected virtual void OnUpdate()
	{
	}

	protected virtual void OnDisable()
	{
	}

	protected void Start()
	{
		_started = true;
		OnStart();
		OnAnchor();
	}

	public void Update()
	{
		if (!_started)
		{
			return;
		}
		OnUpdate();
	}
}

/// <summary>A rectangle on screen with a size, colour, depth and pivot.</summary>
public class UIWidget : UIRect
{
	public enum Pivot
	{
		TopLeft,
		Top,
		TopRight,
		Left,
		Center,
		Right,
		BottomLeft,
		Bottom,
		BottomRight
	}

	[SerializeField]
	protected Color mColor = Color.white;
	[SerializeField]
	protected Pivot mPivot = Pivot.Center;
	[SerializeField]
	protected int mWidth = 100;
	[SerializeField]
	protected int mHeight = 100;
	[SerializeField]
	protected int mDepth;

	/// <summary>Leaves the widget out of the bounds NGUIMath computes.</summary>
	public bool mIgnoreRect;

	public virtual Color color
	{
		get { return mColor; }
		set { mColor = value; }
	}

	public override float alpha
	{
		get { return mColor.a; }
		set { mColor.a = value; }
	}

	public virtual Pivot pivot
	{
		get { return mPivot; }
		set { mPivot = value; }
	}

	public Vector2 pivotOffset
	{
		get { return NGUIMath.GetPivotOffset(mPivot); }
	}

	public virtual int width
	{
		get { return mWidth; }
		set { mWidth = Mathf.Max(value, 2); }
	}

	public virtual int height
	{
		get { return mHeight; }
		set { mHeight = Mathf.Max(value, 2); }
	}

	public int depth
	{
		get { return mDepth; }
		set { mDepth = value; }
	}

	/// <summary>The part of the widget drawn, as fractions (left, bottom, right, top).</summary>
	public Vector4 drawRegion = new Vector4(0f, 0f, 1f, 1f);

	/// <summary>Nothing is drawn, so no widget has a draw call.</summary>
	public UIDrawCall drawCall
	{
		get { return null; }
	}

	public int raycastDepth
	{
		get { return mDepth; }
	}

	public virtual Vector4 border
	{
		get { return Vector4.zero; }
		set { }
	}

	/// <summary>The edges in the parent's space: the position moved by the pivot.</summary>
	public float left
	{
		get { return transform.localPosition.x - pivotOffset.x * mWidth; }
	}

	public float bottom
	{
		get { return transform.localPosition.y - pivotOffset.y * mHeight; }
	}

	public float top
	{
		get { return bottom + mHeight; }
	}

	public Vector2 localSize
	{
		get { return new Vector2(mWidth, mHeight); }
	}

	/// <summary>Corners in local space: bottom-left, top-left, top-right, bottom-right.</summary>
	public virtual Vector3[] localCorners
	{
		get
		{
			Vector2 offset = pivotOffset;
			float x0 = -offset.x * mWidth;
			float y0 = -offset.y * mHeight;
			float x1 = x0 + mWidth;
			float y1 = y0 + mHeight;
			return new[] { new Vector3(x0, y0), new Vector3(x0, y1), new Vector3(x1, y1), new Vector3(x1, y0) };
		}
	}

	public virtual Vector3[] worldCorners
	{
		get
		{
			Vector3[] corners = localCorners;
			for (int i = 0; i < corners.Length; i++)
			{
				corners[i] = transform.TransformPoint(corners[i]);
			}
			return corners;
		}
	}

	[SerializeField]
	Material mMaterial;
	[SerializeField]
	Shader mShader;

	public virtual Material material
	{
		get { return mMaterial; }
		set { mMaterial = value; }
	}

	public virtual Texture mainTexture
	{
		get { return null; }
		set { }
	}

	public virtual Shader shader
	{
		get { return mShader; }
		set { mShader = value; }
	}

	public UIPanel panel
	{
		get { return GetComponentInParent<UIPanel>(); }
	}

	public void SetDimensions(int w, int h)
	{
		width = w;
		height = h;
	}

	public virtual void MarkAsChanged()
	{
	}

	/// <summary>Fills the geometry to draw; nothing is drawn here.</summary>
	public virtual void OnFill(BetterList<Vector3> verts, BetterList<Vector2> uvs, BetterList<Color32> cols)
	{
	}
}
