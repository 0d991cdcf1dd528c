// Stands in for the Unity engine: textures, sprites, materials, shaders, renderers, meshes, cameras, lights,
// fonts. They keep their fields and draw nothing.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Texture : Object
	{
	}

	public class Texture2D : Texture
	{
		internal Texture2D () { }
	}

	public class Sprite : Object
	{
		internal Sprite () { }
	}

	public class Shader : Object
	{
		internal Shader () { }
	}

	public class Material : Object
	{
		internal Material () { }
	}

	public class Mesh : Object
	{
	}

	public class Font : Object
	{
	}

	public class Renderer : Component
	{
	}

	public class MeshRenderer : Renderer
	{
	}

	public class SpriteRenderer : Renderer
	{
	}

	public class SkinnedMeshRenderer : Renderer
	{
	}

	public sealed class MeshFilter : Component
	{
	}

	public sealed class Camera : Behaviour
	{
	}

	public sealed class Light : Behaviour
	{
	}
}
