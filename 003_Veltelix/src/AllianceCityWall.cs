/*
 * Turns a wall piece to the rotation from its config, keeps its flags, and gives every listed
 * renderer either the own-side or the enemy-side material.
 */
using UnityEngine;

public class AllianceCityWall : MonoBehaviour
{
	public MeshRenderer[] Renderers;

	public Material OurWall;

	public Material EnemyWall;

	public WallFlags WallFlags;

	public void Init(AllianceCityWallConfig config)
	{
		base.transform.localRotation = config.Rotation;
		WallFlags = config.WallFlags;
	}

	public void SetMaterial(bool our)
	{
		Material material = our ? OurWall : EnemyWall;
		MeshRenderer[] renderers = Renderers;
		foreach (MeshRenderer meshRenderer in renderers)
		{
			meshRenderer.material = material;
		}
	}
}
