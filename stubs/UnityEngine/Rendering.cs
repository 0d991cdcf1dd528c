// Stands in for the Unity engine: textures, sprites, materials, shaders, meshes, renderers, cameras, lights,
// fonts, particle systems, GL and Graphics. They keep their fields and draw nothing. Cameras compute their
// projections for real (world, viewport and screen points, rays), from their transform and the Screen size.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Texture : Object
	{
		public int width { get; set; }
		public int height { get; set; }
	}

	public class Texture2D : Texture
	{
		internal Texture2D () { }

		public Texture2D (int width, int height)
		{
			this.width = width;
			this.height = height;
		}
	}

	public sealed class Sprite : Object
	{
		internal Sprite () { }

		public Texture2D texture { get; private set; }
		public Rect rect { get; private set; }
		public Vector2 pivot { get; private set; }

		public static Sprite Create (Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
		{
			// pixelsPerUnit is ignored here, unlike Unity, which uses it to scale the sprite from
			// pixels to world units.
			return new Sprite { texture = texture, rect = rect, pivot = pivot * rect.width, name = texture != null ? texture.name : string.Empty };
		}
	}

	public sealed class Shader : Object
	{
		static readonly Dictionary<string, Shader> s_Shaders = new Dictionary<string, Shader> ();
		static readonly Dictionary<string, int> s_PropertyIds = new Dictionary<string, int> ();

		internal Shader () { }

		// No shader sources here: every name finds a blank shader of that name.
		public static Shader Find (string name)
		{
			// Unlike this stub, Unity returns null when no shader of that name exists.
			Shader s;
			if (!s_Shaders.TryGetValue (name, out s))
				s_Shaders[name] = s = new Shader { name = name };
			return s;
		}

		public static int PropertyToID (string name)
		{
			int id;
			if (!s_PropertyIds.TryGetValue (name, out id))
				s_PropertyIds[name] = id = s_PropertyIds.Count + 1;
			return id;
		}

		internal static string PropertyName (int id) { return s_PropertyIds.First (p => p.Value == id).Key; }
	}

	public class Material : Object
	{
		readonly Dictionary<string, object> m_Properties = new Dictionary<string, object> ();
		int m_RenderQueue = -1;

		internal Material () { }

		public Material (Shader shader) { this.shader = shader; name = shader != null ? shader.name : string.Empty; }

		public Material (Material source)
		{
			shader = source.shader;
			name = source.name;
			m_RenderQueue = source.m_RenderQueue;
			CopyPropertiesFromMaterial (source);
		}

		public Shader shader { get; set; }

		// -1 uses the shader's queue (geometry, 2000).
		public int renderQueue { get { return m_RenderQueue >= 0 ? m_RenderQueue : 2000; } set { m_RenderQueue = value; } }

		public Color color { get { return GetColor ("_Color"); } set { SetColor ("_Color", value); } }
		public Texture mainTexture { get { return GetTexture ("_MainTex"); } set { SetTexture ("_MainTex", value); } }

		public void SetFloat (string name, float value) { m_Properties[name] = value; }
		public void SetFloat (int nameID, float value) { SetFloat (Shader.PropertyName (nameID), value); }
		public float GetFloat (string name) { return Get<float> (name); }
		public float GetFloat (int nameID) { return GetFloat (Shader.PropertyName (nameID)); }
		public void SetColor (string name, Color value) { m_Properties[name] = value; }
		public void SetColor (int nameID, Color value) { SetColor (Shader.PropertyName (nameID), value); }
		public Color GetColor (string name) { return Get<Color> (name); }
		public Vector4 GetVector (string name)
		{
			object v;
			if (m_Properties.TryGetValue (name, out v) && v is Color) {
				var c = (Color)v;
				return new Vector4 (c.r, c.g, c.b, c.a);
			}
			return Get<Vector4> (name);
		}
		public void SetVector (string name, Vector4 value) { m_Properties[name] = value; }
		public void SetMatrix (string name, Matrix4x4 value) { m_Properties[name] = value; }
		/// <summary>
		/// True here only for properties set on this material or copied into it, unlike Unity,
		/// which checks the properties its shader declares.
		/// </summary>
		public bool HasProperty (string name) { return m_Properties.ContainsKey (name); }
		public void SetTexture (string name, Texture value) { m_Properties[name] = value; }
		public Texture GetTexture (string name) { return Get<Texture> (name); }

		public void CopyPropertiesFromMaterial (Material mat)
		{
			foreach (var p in mat.m_Properties)
				m_Properties[p.Key] = p.Value;
		}

		T Get<T> (string name)
		{
			object v;
			return m_Properties.TryGetValue (name, out v) && v is T ? (T)v : default (T);
		}
	}

	public sealed class Mesh : Object
	{
		public Vector3[] vertices { get; set; } = new Vector3[0];
		public int[] triangles { get; set; } = new int[0];
		public Vector2[] uv { get; set; } = new Vector2[0];
		public Color[] colors { get; set; } = new Color[0];

		public void SetVertices (List<Vector3> inVertices) { vertices = inVertices.ToArray (); }
		public void SetColors (List<Color> inColors) { colors = inColors.ToArray (); }
		/// <summary>
		/// submesh and calculateBounds are ignored here: all triangles go in one array, and no
		/// bounds are computed.
		/// </summary>
		public void SetTriangles (List<int> inTriangles, int submesh, bool calculateBounds) { triangles = inTriangles.ToArray (); }
		/// <summary>
		/// Does nothing here, so the arrays stay readable even with markNoLongerReadable true,
		/// unlike Unity, which then frees the mesh data on the CPU side.
		/// </summary>
		public void UploadMeshData (bool markNoLongerReadable) { }
	}

	public enum FontStyle { Normal = 0, Bold = 1, Italic = 2, BoldAndItalic = 3 }

	public sealed class Font : Object
	{
		public void RequestCharactersInTexture (string characters) { }
	}

	public class Renderer : Component
	{
		Material m_SharedMaterial;
		bool m_OwnMaterial;

		public bool enabled { get; set; } = true;
		/// <summary>
		/// Always false here, unlike Unity, where it is true while any camera sees the renderer.
		/// </summary>
		public bool isVisible { get { return false; } }
		public int sortingOrder { get; set; }
		public string sortingLayerName { get; set; } = "Default";
		public bool useLightProbes { get; set; }
		public Rendering.LightProbeUsage lightProbeUsage { get; set; }
		/// <summary>
		/// A zero-size box at the transform's position, unlike Unity, whose bounds enclose the
		/// rendered geometry in world space.
		/// </summary>
		public Bounds bounds { get { return new Bounds (transform.position, Vector3.zero); } }
		public Matrix4x4 worldToLocalMatrix { get { return transform.worldToLocalMatrix; } }

		public Material sharedMaterial {
			get { return m_SharedMaterial; }
			set { m_SharedMaterial = value; m_OwnMaterial = false; }
		}

		// The first read makes the renderer its own copy of the shared material, as Unity does.
		public Material material {
			get {
				if (!m_OwnMaterial && m_SharedMaterial != null) {
					m_SharedMaterial = new Material (m_SharedMaterial) { name = m_SharedMaterial.name + " (Instance)" };
					m_OwnMaterial = true;
				}
				return m_SharedMaterial;
			}
			set { m_SharedMaterial = value; m_OwnMaterial = true; }
		}
	}

	public class MeshRenderer : Renderer
	{
	}

	public sealed class SpriteRenderer : Renderer
	{
		public Sprite sprite { get; set; }
		public Color color { get; set; } = Color.white;
	}

	public class SkinnedMeshRenderer : Renderer
	{
		public Mesh sharedMesh { get; set; }
	}

	public sealed class MeshFilter : Component
	{
		public Mesh sharedMesh { get; set; }
	}

	public sealed class Light : Behaviour
	{
	}

	public enum TransparencySortMode { Default = 0, Perspective = 1, Orthographic = 2, CustomAxis = 3 }

	public sealed class Camera : Behaviour
	{
		public delegate void CameraCallback (Camera cam);

		// Nothing renders, so this is never raised.
		public static CameraCallback onPostRender;

		// The enabled camera tagged MainCamera.
		public static Camera main {
			get { return (Camera)FindObjectsOfType (typeof (Camera)).FirstOrDefault (c => ((Camera)c).CompareTag ("MainCamera")); }
		}

		public float depth { get; set; }
		public bool orthographic { get; set; }
		public float orthographicSize { get; set; } = 5f;
		public float fieldOfView { get; set; } = 60f;
		public float nearClipPlane { get; set; } = 0.3f;
		public float farClipPlane { get; set; } = 1000f;
		public Rect rect { get; set; } = new Rect (0f, 0f, 1f, 1f);
		public TransparencySortMode transparencySortMode { get; set; }

		public Rect pixelRect { get { return new Rect (rect.x * Screen.width, rect.y * Screen.height, rect.width * Screen.width, rect.height * Screen.height); } }
		float aspect { get { var r = pixelRect; return r.height > 0f ? r.width / r.height : 1f; } }

		// Half extents of the view at a distance z in front of the camera.
		Vector2 HalfSize (float z)
		{
			float h = orthographic ? orthographicSize : z * Mathf.Tan (fieldOfView * 0.5f * Mathf.Deg2Rad);
			return new Vector2 (h * aspect, h);
		}

		public Vector3 WorldToViewportPoint (Vector3 position)
		{
			var local = transform.InverseTransformPoint (position);
			var half = HalfSize (local.z);
			return new Vector3 (half.x != 0f ? 0.5f + local.x / half.x * 0.5f : 0.5f, half.y != 0f ? 0.5f + local.y / half.y * 0.5f : 0.5f, local.z);
		}

		public Vector3 ViewportToWorldPoint (Vector3 position)
		{
			var half = HalfSize (position.z);
			return transform.TransformPoint (new Vector3 ((position.x - 0.5f) * 2f * half.x, (position.y - 0.5f) * 2f * half.y, position.z));
		}

		public Vector3 ViewportToScreenPoint (Vector3 position)
		{
			var r = pixelRect;
			return new Vector3 (r.x + position.x * r.width, r.y + position.y * r.height, position.z);
		}

		public Vector3 ScreenToViewportPoint (Vector3 position)
		{
			var r = pixelRect;
			return new Vector3 (r.width != 0f ? (position.x - r.x) / r.width : 0f, r.height != 0f ? (position.y - r.y) / r.height : 0f, position.z);
		}

		public Vector3 WorldToScreenPoint (Vector3 position) { return ViewportToScreenPoint (WorldToViewportPoint (position)); }
		public Vector3 ScreenToWorldPoint (Vector3 position) { return ViewportToWorldPoint (ScreenToViewportPoint (position)); }

		public Ray ViewportPointToRay (Vector3 position)
		{
			var near = ViewportToWorldPoint (new Vector3 (position.x, position.y, nearClipPlane));
			return new Ray (near, orthographic ? transform.forward : near - transform.position);
		}

		public Ray ScreenPointToRay (Vector3 position) { return ViewportPointToRay (ScreenToViewportPoint (position)); }
	}

	public enum ParticleSystemSimulationSpace { Local = 0, World = 1, Custom = 2 }

	public sealed class ParticleSystem : Component
	{
		public ParticleSystemSimulationSpace simulationSpace { get; set; }
		public float playbackSpeed { get; set; } = 1f;
		public bool isPlaying { get; private set; } = true;

		public void Clear () { }
		public void Play () { isPlaying = true; }
		public void Pause () { isPlaying = false; }
	}

	public sealed class AudioClip : Object
	{
	}

	public static class GL
	{
		public static void PushMatrix () { }
		public static void PopMatrix () { }
		public static void Viewport (Rect pixelRect) { }
		public static void LoadPixelMatrix (float left, float right, float bottom, float top) { }
	}

	public static class Graphics
	{
		public static void DrawTexture (Rect screenRect, Texture texture, Material mat) { }
	}

	public static class GUILayout
	{
		/// <summary>
		/// Always false here, since no input reaches it, unlike Unity, which returns true in the
		/// frame the button is clicked.
		/// </summary>
		public static bool Button (string text) { return false; }
		public static void Label (string text) { }
		public static Vector2 BeginScrollView (Vector2 scrollPosition) { return scrollPosition; }
		public static void EndScrollView () { }
	}

	public class MissingComponentException : SystemException
	{
		public MissingComponentException (string message) : base (message) { }
	}
}

namespace UnityEngine.Rendering
{
	public enum LightProbeUsage { Off = 0, BlendProbes = 1, UseProxyVolume = 2 }
}
