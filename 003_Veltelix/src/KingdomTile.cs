/*
 * Unity component that sets a tile's transform scale and renderer material, skipping the integer
 * rescale when the size matches the last one applied.
 */
using UnityEngine;

public class KingdomTile : MonoBehaviour 
{
	public UnityEngine.Transform tr;
	public int TileType = -1;
	private int oldSizeX  = 1;
	private int oldSizeY = 1;
	private Vector3 t = Vector3.one;
	private Vector2 oldScale = Vector2.zero;
	private Material oldMat;
	public MeshRenderer mr;
	public MeshFilter MeshFilter;

	public KingdomTile()
	{
	}

	public void SetScale(int sizeX, int sizeY)
	{
		if(oldSizeX == sizeX && oldSizeY == sizeY)
		{
			return;
		}

		oldSizeX = sizeX;
		oldSizeY = sizeY;
		t.x = sizeX;
		t.y = sizeY;
		// Depth stays at 1, so only the tile's X and Y footprint changes.
		t.z = 1;
		tr.localScale = t;
	}

	public void SetScale(Vector2 scale)
	{
		if(oldScale == scale)
		{
			return;
		}

		// Clearing the stored integer size keeps a later integer SetScale call with an ordinary
		// size from being skipped as unchanged after this vector scale.
		oldSizeX = int.MinValue;
		oldSizeY = int.MinValue;
		t = scale;
		t.z = 1;
		tr.localScale = t;
	}

	public void SetMaterial(Material mat)
	{
		if(mat == oldMat)
		{
			return;
		}

		mr.sharedMaterial = mat;
	}
}
