// Stands in for the Unity engine: colliders and physics queries. Nothing collides here; a query hits nothing.
namespace UnityEngine
{
	public class Collider : Component
	{
	}

	public class BoxCollider : Collider
	{
	}
}
