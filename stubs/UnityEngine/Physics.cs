// Stands in for the Unity engine: colliders, rigidbodies and physics queries. There is no physics scene:
// colliders keep their fields and a query hits nothing.
namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled { get; set; } = true;
	}

	public sealed class BoxCollider : Collider
	{
		public Vector3 size { get; set; } = Vector3.one;
	}

	public sealed class Rigidbody : Component
	{
	}

	public class Collider2D : Behaviour
	{
	}

	public sealed class PolygonCollider2D : Collider2D
	{
	}

	public struct RaycastHit
	{
		public Collider collider { get; internal set; }
	}

	public struct RaycastHit2D
	{
		public Collider2D collider { get; internal set; }
	}

	public static class Physics
	{
		public static bool Raycast (Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
		{
			hitInfo = default (RaycastHit);
			return false;
		}

		public static RaycastHit[] RaycastAll (Ray ray, float maxDistance) { return new RaycastHit[0]; }
	}

	public static class Physics2D
	{
		public static Collider2D OverlapCircle (Vector2 point, float radius) { return null; }
		public static RaycastHit2D Raycast (Vector2 origin, Vector2 direction, float distance) { return default (RaycastHit2D); }
	}
}
