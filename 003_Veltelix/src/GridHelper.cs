/*
 * Builds a diagonal line grid mesh at startup and fades it in and out by animating a multiplier on
 * the target renderer's material. Awake generates the mesh once, hands it to a sibling MeshFilter
 * if there is one, and sets the multiplier to zero. Show picks a colour by kingdom and starts a
 * fade-in. Hide starts a fade-out or, when forced, cuts straight to hidden. Only one fade
 * coroutine runs at a time, because both paths stop the current one before starting another, and
 * enabling or disabling the component force-hides the grid.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class GridHelper : MonoBehaviour 
{
	public int GridCells = 20;
	public float GridWorldSize = 5;
	public float GridLineThinness = 0.01f;

	public Color DefaultGridColor = Color.white;
	public Color ThroneKingdomGridColor = Color.white;

	public Renderer Target;

	private Mesh _gridMesh;
	/// <summary>
	/// A per-renderer instance taken from Target.material, so colour and multiplier changes do not
	/// touch the shared asset.
	/// </summary>
	private Material mat;
	private int alphaId; 
	private int colorId; 
	
	/// <summary>
	/// Seconds for a full fade from 0 to 1.
	/// </summary>
	private float switchTime = 0.3f;

	private void Awake()
	{
		_gridMesh = GenerateGridMesh(GridCells, GridWorldSize, GridLineThinness);
		var mf = GetComponent<MeshFilter>();
		
		if (mf)
		{
			mf.sharedMesh = _gridMesh;
		}

		mat = Target.material;
		alphaId = Shader.PropertyToID("_Multiplier");
		mat.SetFloat(alphaId, 0);
		var pos = transform.localPosition;
		// Moves the grid slightly along local z so it does not lie exactly at z = 0 in its parent.
		pos.z = -0.001f;
		transform.localPosition = pos;
		colorId = Shader.PropertyToID("_Color");
	}

	private void OnDestroy()
	{
		if (_gridMesh)
		{
			Destroy(_gridMesh);
		}
	}

	private void OnEnable()
	{
		Hide(true);
	}

	public void Show(int kingdomId)
	{
		if (kingdomId == DataHelper.ThroneKingdomId)
		{
			mat.SetColor(colorId, ThroneKingdomGridColor);
		}
		else
		{
			mat.SetColor(colorId, DefaultGridColor);
		}

		// Stopping the running fade first lets a show interrupt a fade-out and continue from the
		// current multiplier.
		if (currentCoroutine != null)
		{
			StopCoroutine(currentCoroutine);
		}

		Target.enabled = true;
		currentCoroutine = StartCoroutine(ShowCoroutine());
	}

	private void OnDisable()
	{
		Hide(true);
	}

	public void Hide(bool force = false)
	{
		if (currentCoroutine != null)
		{
			StopCoroutine(currentCoroutine);
		}

		if (force)
		{
			mat.SetFloat(alphaId, 0);
			currentCoroutine = null;
			Target.enabled = false;
			return;
		}

		currentCoroutine = StartCoroutine(HideCoroutine());
	}

	private Coroutine currentCoroutine;

	private IEnumerator ShowCoroutine()
	{
		yield return null; //force wait for 1 frame

		// Starts from the material's current value, not from 0. With switchTime 0.3, a fade from 0
		// at 60 frames per second adds about 0.056 per frame and ends after about 18 frames, and
		// then the value is set to exactly 1.
		var currentAlpha = mat.GetFloat(alphaId);
		while (currentAlpha < 1)
		{
			currentAlpha += Time.deltaTime/switchTime;
			mat.SetFloat(alphaId, currentAlpha);
			yield return null;
		}
		mat.SetFloat(alphaId, 1);
	}

	private IEnumerator HideCoroutine()
	{
		yield return null; //force wait for 1 frame

		var currentAlpha = mat.GetFloat(alphaId);
		while (currentAlpha > 0)
		{
			currentAlpha -= Time.deltaTime/switchTime;
			mat.SetFloat(alphaId, currentAlpha);
			yield return null;
		}
		mat.SetFloat(alphaId, 0);
		// The renderer is switched off only once the fade-out reaches 0. A Show that interrupts
		// the fade turns it back on.
		Target.enabled = false;
	}

	private Mesh GenerateGridMesh (int cellsCount, float worldSize, float thinness)
	{
		// Despite its name, half is the negative half-size, so (half, half) is the grid's
		// lower-left corner, and grid coordinates scaled by step are added to it. The four tAdord
		// points shift that corner by thinness up, down, left or right to give each line its
		// width.
		float half = -worldSize/2;
		var tbase = new Vector3(half, half);
		var tAdord1 = new Vector3(half, half+thinness);
		var tAdord2 = new Vector3(half, half-thinness);
		var tAdord3 = new Vector3(half-thinness, half);
		var tAdord4 = new Vector3(half+thinness, half);

		// Each line is a thin strip made of a centre vertex with white colour, flanked by offset
		// vertices with clear colour.
		float step = worldSize/cellsCount;
		int offset = 0;

		var gTiles = new Vector3[4];
		var colors = new[]{Color.white, Color.white, Color.white, Color.white};

		var targetVertices = new List<Vector3>();
		var targetTriangles = new List<int>();
		var targetColors = new List<Color>();

		// The first pass draws the two full diagonals, in grid units from (0, cells) to (cells, 0)
		// and from (cells, cells) to (0, 0).
		gTiles[0] = new Vector3(0, cellsCount);
		gTiles[1] = new Vector3(cellsCount, 0);
		gTiles[2] = new Vector3(cellsCount, cellsCount);
		gTiles[3] = new Vector3(0, 0);
		var TileLocalIndices = new[] { 0, 0, 1, 1, 1, 0,
							2, 2, 3, 3, 3, 2};
		var TileLocalOffsets = new[] {tbase, tAdord4, tAdord1,
									tbase, tAdord3, tAdord2,
									tbase, tAdord2, tAdord4,
									tbase, tAdord1, tAdord3};
		var TileLocalColors = new[] { colors[0], Color.clear, Color.clear,
									colors[1], Color.clear, Color.clear,
									colors[2], Color.clear, Color.clear,
									colors[3], Color.clear, Color.clear };

		var TileLocalTriangles = new[] {0, 1, 2, 2, 3, 0,
									0,3,5, 3,4,5,
									6,7,8, 8,9,6,
									6,9,11, 9,10,11 };

		offset = targetVertices.Count;
		for (int i = 0, ei = TileLocalIndices.Length; i < ei; i++)
		{
			targetVertices.Add(gTiles[TileLocalIndices[i]] * step + TileLocalOffsets[i]);
		}

		for (int i = 0, ei = TileLocalTriangles.Length / 3; i < ei; i++)
		{
			targetTriangles.Add(offset + TileLocalTriangles[i * 3]);
			targetTriangles.Add(offset + TileLocalTriangles[i * 3 + 1]);
			targetTriangles.Add(offset + TileLocalTriangles[i * 3 + 2]);
		}
		targetColors.AddRange(TileLocalColors);

		var TileLocalIndices2 = new[] {0,0,1, 1,1,2, 2,2,3, 3,3,0,
										0,1,2,3};
		var TileLocalOffsets2 = new[] {tbase, tAdord4, tAdord1,
									tbase, tAdord2, tAdord4,
									tbase, tAdord3, tAdord2,
									tbase, tAdord1, tAdord3,
									tAdord2, tAdord3, tAdord1,
									tAdord4 };
		var TileLocalColors2 = new[] { colors[0], Color.clear, Color.clear,
									colors[1], Color.clear, Color.clear,
									colors[2], Color.clear, Color.clear,
									colors[3], Color.clear, Color.clear,
									Color.clear, Color.clear, Color.clear,
									Color.clear };

		var TileLocalTriangles2 = new[] {0,1,2, 3,0,2,
										0,3,12, 12,3,13,
										3,4,5, 5,6,3,
										3,6,13, 13,6,14,
										6,7,8, 8,9,6,
										6,9,14, 9,15,14,
										9,10,11, 11,0,9,
										9,0,15, 0,12,15 };

		// Each further step adds four lines joining points i cells in from the corners along the
		// edges: top to right, right to bottom, bottom to left and left to top. With 20 cells and
		// worldSize 5, step is 0.25, and for i = 1 the first line runs from (2.25, 2.5) to (2.5,
		// 2.25). The finished mesh has 12 + 16 * (cells - 1) vertices, which is 316 for 20 cells.
		for (int i = 1; i < cellsCount; i++)
		{
			offset = targetVertices.Count;
			gTiles[0] = new Vector3(cellsCount - i, cellsCount);
			gTiles[1] = new Vector3(cellsCount, cellsCount - i);
			gTiles[2] = new Vector3(i, 0);
			gTiles[3] = new Vector3(0, i);
			for (int j = 0, ej = TileLocalIndices2.Length; j < ej; j++)
			{
				targetVertices.Add(gTiles[TileLocalIndices2[j]] * step + TileLocalOffsets2[j]);
			}

			for (int j = 0, ej = TileLocalTriangles2.Length / 3; j < ej; j++)
			{
				targetTriangles.Add(offset + TileLocalTriangles2[j * 3]);
				targetTriangles.Add(offset + TileLocalTriangles2[j * 3 + 1]);
				targetTriangles.Add(offset + TileLocalTriangles2[j * 3 + 2]);
			}

			targetColors.AddRange(TileLocalColors2);
		}

		var mesh = new Mesh();
		mesh.name = "dynamicGridMesh";
		mesh.SetVertices(targetVertices);
		mesh.SetTriangles(targetTriangles, 0, true);
		mesh.SetColors(targetColors);
		// Passing true frees the CPU-side copy, so scripts can no longer read or edit the mesh
		// afterwards.
		mesh.UploadMeshData(true);

		return mesh;
	}
}
