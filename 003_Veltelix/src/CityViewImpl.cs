/*
 * Loads a city map skin from four texture bundles, cuts it into six map tiles and two parallax
 * strips, then builds sprite renderers and gives them those sprites. LoadMapSprites waits for the
 * lock that the game start handler clears, loads the bundles one after another through
 * LoadSprites, and stores the eight sprites in a fixed order. CreateMapSprites adds six tile
 * renderers and then four parallax renderers to _mapSpriteRenderers. AssignSprites looks up
 * renderers and sprites by position, so it depends on both of those orders. Unloading drops the
 * cached sprite list, so the next load fetches the bundles again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CityViewImpl : CityView_v2, ICityView
{
	/// <summary>
	/// Indices 0–5 hold the map tiles as left/right pairs for top, middle and bottom. Indices 6 and
	/// 7 hold the two parallax strips. The list stays null until every sprite has loaded.
	/// </summary>
	private List<Sprite> _mapSprites;
    private Material _paralaxMaterial;

	/// <summary>
	/// True after Awake and after the game stops, false while a game runs, so LoadMapSprites only
	/// gets past its wait loop while a game is running.
	/// </summary>
	private bool _lockLoadMapSprites;

	public override bool IsSpritesExist => _mapSprites != null;

	protected override void Awake()
	{
		base.Awake();
		_lockLoadMapSprites = true;
	}

	protected override void GameStartedHandler()
	{
		_lockLoadMapSprites = false;
		base.GameStartedHandler();
	}

	protected override void GameStoppedHandler()
	{
		_lockLoadMapSprites = true;
		base.GameStoppedHandler();
	}

	protected override IEnumerator LoadMapSprites()
	{
		// Sprites that are already loaded are reused and no bundle is requested.
		if (_mapSprites != null)
		{
			yield break;
		}
		while (_lockLoadMapSprites)
		{
			yield return null;
		}
		string skinType = CoreBase.Params.CitySkin;
		List<Sprite> container = new List<Sprite>(3);
		// With one full 2048x2048 rect, the container holds exactly one sprite, the whole texture.
		IEnumerator coroutine = LoadSprites(container, $"city/skin_{skinType}/map_1.unity3d", new Rect(0f, 0f, 2048f, 2048f));
		while (coroutine.MoveNext())
		{
			yield return coroutine.Current;
		}
		Sprite leftBottom = container[0];
		container.Clear();
		coroutine = LoadSprites(container, $"city/skin_{skinType}/map_2.unity3d", new Rect(0f, 0f, 2048f, 2048f));
		while (coroutine.MoveNext())
		{
			yield return coroutine.Current;
		}
		Sprite rightBottom = container[0];
		container.Clear();
		// The order of the rects sets the container indices. The strip at y 709 becomes the left
		// middle tile, the one at y 1359 the first parallax strip, and the one at y 44 the right
		// middle tile.
		coroutine = LoadSprites(container, $"city/skin_{skinType}/map_3.unity3d", new Rect(0f, 709f, 2048f, 640f), new Rect(0f, 1359f, 2048f, 689f), new Rect(0f, 44f, 2048f, 640f));
		while (coroutine.MoveNext())
		{
			yield return coroutine.Current;
		}
		Sprite leftMiddle = container[0];
		Sprite parallax1 = container[1];
		Sprite rightMiddle = container[2];
		container.Clear();
		coroutine = LoadSprites(container, $"city/skin_{skinType}/map_4.unity3d", new Rect(0f, 730f, 2048f, 614f), new Rect(0f, 1358f, 2048f, 690f), new Rect(0f, 70f, 2048f, 613f));
		while (coroutine.MoveNext())
		{
			yield return coroutine.Current;
		}
		Sprite leftTop = container[0];
		Sprite parallax2 = container[1];
		Sprite rightTop = container[2];
		yield return null;
		// The list is assigned only after all four loads finish, so IsSpritesExist stays false
		// while a load is partway done.
		_mapSprites = new List<Sprite>();
		_mapSprites.Add(leftTop);
		_mapSprites.Add(rightTop);
		_mapSprites.Add(leftMiddle);
		_mapSprites.Add(rightMiddle);
		_mapSprites.Add(leftBottom);
		_mapSprites.Add(rightBottom);
		_mapSprites.Add(parallax1);
		_mapSprites.Add(parallax2);
		Debug.Log($"CityViewImpl.LoadMapSprites: _mapSprites loaded");
	}

	/// <summary>
	/// Starts the bundle load. In the callback it cuts one sprite per rect, with a top-left pivot
	/// and 1 pixel per unit, adds them in rect order, and then unloads the asset at that path. If
	/// the callback never runs, the loop below keeps yielding every frame. After loading it waits
	/// another half second.
	/// </summary>
	private static IEnumerator LoadSprites(List<Sprite> sprites, string path, params Rect[] rects)
	{
		bool loaded = false;
		Bundles.Textures.Load(new LoadWaiter<Texture2D>
		{
			Preload = false,
			sender = Instance,
			Callback = delegate(Texture2D texture)
			{
				foreach (Rect rect in rects)
				{
					sprites.Add(Sprite.Create(texture, rect, new Vector2(0f, 1f), 1f));
				}
				Bundles.Textures.UnloadAsset(path);
				loaded = true;
			}
		}, path);
		while (!loaded)
		{
			yield return null;
		}
		yield return new WaitForSeconds(0.5f);
	}

	protected override void CreateMapSprites()
	{
		if (_mapPartMaterial == null)
		{
			// One material is created and shared by all six tiles.
			_mapPartMaterial = new Material(Shader.Find("Custom/Default city shader"));
			_mapPartMaterial.renderQueue = 2000;
		}
		GameObject leftTopGO = new GameObject("Map part");
		SpriteRenderer leftTop = leftTopGO.AddComponent<SpriteRenderer>();
		leftTop.GetComponent<Renderer>().sharedMaterial = _mapPartMaterial;
		leftTop.sortingOrder = -1;
		// Sprites use 1 pixel per unit and a top-left pivot, so offsets are in pixels. The top
		// strip is 614 high, so the middle row starts at -613. The middle strip is 640 high and
		// ends at -1253, so the bottom row at -1252 overlaps it by one unit.
		leftTop.transform.localPosition = new Vector3(0f, 0f);
		// The position is set while the object has no parent. Assigning the parent afterwards
		// keeps that world position.
		leftTop.transform.parent = _citySkinMaterial.transform;
		_mapSpriteRenderers.Add(leftTop);
		GameObject rightTopGO = new GameObject("Map part");
		SpriteRenderer rightTop = rightTopGO.AddComponent<SpriteRenderer>();
		rightTop.GetComponent<Renderer>().sharedMaterial = _mapPartMaterial;
		rightTop.sortingOrder = -1;
		rightTop.transform.localPosition = new Vector3(2048f, 0f, 0f);
		rightTop.transform.parent = _citySkinMaterial.transform;
		_mapSpriteRenderers.Add(rightTop);
		GameObject leftMiddleGO = new GameObject("Map part");
		SpriteRenderer leftMiddle = leftMiddleGO.AddComponent<SpriteRenderer>();
		leftMiddle.GetComponent<Renderer>().sharedMaterial = _mapPartMaterial;
		leftMiddle.sortingOrder = -1;
		leftMiddle.transform.localPosition = new Vector3(0f, -613f, 0f);
		leftMiddle.transform.parent = _citySkinMaterial.transform;
		_mapSpriteRenderers.Add(leftMiddle);
		GameObject rightMiddleGO = new GameObject("Map part");
		SpriteRenderer rightMiddle = rightMiddleGO.AddComponent<SpriteRenderer>();
		rightMiddle.GetComponent<Renderer>().sharedMaterial = _mapPartMaterial;
		rightMiddle.sortingOrder = -1;
		rightMiddle.transform.localPosition = new Vector3(2048f, -613f, 0f);
		rightMiddle.transform.parent = _citySkinMaterial.transform;
		_mapSpriteRenderers.Add(rightMiddle);
		GameObject leftBottomGO = new GameObject("Map part");
		SpriteRenderer leftBottom = leftBottomGO.AddComponent<SpriteRenderer>();
		leftBottom.GetComponent<Renderer>().sharedMaterial = _mapPartMaterial;
		leftBottom.sortingOrder = -1;
		leftBottom.transform.localPosition = new Vector3(0f, -1252f, 0f);
		leftBottom.transform.parent = _citySkinMaterial.transform;
		_mapSpriteRenderers.Add(leftBottom);
		GameObject rightBottomGO = new GameObject("Map part");
		SpriteRenderer rightBottom = rightBottomGO.AddComponent<SpriteRenderer>();
		rightBottom.GetComponent<Renderer>().sharedMaterial = _mapPartMaterial;
		rightBottom.sortingOrder = -1;
		rightBottom.transform.localPosition = new Vector3(2048f, -1252f, 0f);
		rightBottom.transform.parent = _citySkinMaterial.transform;
		_mapSpriteRenderers.Add(rightBottom);

		// The parallax renderers are appended after the six tiles, which places them at indices
		// 6–9.
		CreateParalaxSprites();
	}

	private void CreateParalaxSprites()
	{
        if (_paralaxMaterial == null)
        {
            _paralaxMaterial = new Material(Shader.Find("Custom/city parallax shader"));
            _paralaxMaterial.renderQueue = 2000;
        }

        // Each parallax layer is a container with a ParallaxController_v2 and two image children.
        // Layer 1 uses Scale 0.9 and layer 2 uses 0.7.
        GameObject layer1ContainerGO = new GameObject("parallaxContainer1");
		layer1ContainerGO.transform.parent = _skinContainer.transform;
		ParallaxController_v2 layer1Controller = layer1ContainerGO.AddComponent<ParallaxController_v2>();
		layer1Controller.Scale = 0.9f;
		layer1Controller.ic = this;

		GameObject layer1LeftImageGO = new GameObject("paralax1Left");
		layer1LeftImageGO.transform.parent = layer1ContainerGO.transform;
		SpriteRenderer spriteLeft = layer1LeftImageGO.AddComponent<SpriteRenderer>();
		spriteLeft.material = _paralaxMaterial;
		// Sorting order -3 draws layer 1 behind layer 2 (-2), and both behind the tiles (-1).
		spriteLeft.sortingOrder = -3;
		_mapSpriteRenderers.Add(spriteLeft);

		GameObject layer1RightImageGO = new GameObject("paralax1Right");
		layer1RightImageGO.transform.parent = layer1ContainerGO.transform;
		// The spriteLeft variable is reused here for the right image and for the later renderers.
		spriteLeft = layer1RightImageGO.AddComponent<SpriteRenderer>();
		spriteLeft.material = _paralaxMaterial;
		spriteLeft.sortingOrder = -3;
		_mapSpriteRenderers.Add(spriteLeft);

		GameObject layer2ContainerGO = new GameObject("parallaxContainer2");
		ParallaxController_v2 layer2Controller = layer2ContainerGO.AddComponent<ParallaxController_v2>();
		layer2Controller.Scale = 0.7f;
		layer2ContainerGO.transform.parent = _skinContainer.transform;
		layer2Controller.ic = this;
		GameObject layer2LeftImageGO = new GameObject("paralax2Left");
		layer2LeftImageGO.transform.parent = layer2ContainerGO.transform;
		spriteLeft = layer2LeftImageGO.AddComponent<SpriteRenderer>();
		spriteLeft.material = _paralaxMaterial;
		spriteLeft.sortingOrder = -2;
		_mapSpriteRenderers.Add(spriteLeft);

		GameObject layer2RightImageGO = new GameObject("paralax2Right");
		layer2RightImageGO.transform.parent = layer2ContainerGO.transform;
		spriteLeft = layer2RightImageGO.AddComponent<SpriteRenderer>();
		spriteLeft.material = _paralaxMaterial;
		spriteLeft.sortingOrder = -2;
		_mapSpriteRenderers.Add(spriteLeft);
	}

	protected override void AssignSprites()
	{
		if (_mapSpriteRenderers == null || _mapSprites == null)
		{
			return;
		}
		// Renderer i gets sprite i. The Unity bool conversion skips any renderer that has been
		// destroyed.
		for (int i = 0; i < 6; i++)
		{
			SpriteRenderer mapSpriteRenderer = _mapSpriteRenderers[i];
			if ((bool)mapSpriteRenderer)
			{
				mapSpriteRenderer.sprite = _mapSprites[i];
			}
		}
		for (int j = 0; j < 2; j++)
		{
			// Layer j uses renderers 6+2j and 7+2j and sprite 6+j, so for j = 1 that is renderers
			// 8 and 9 with sprite 7.
			SpriteRenderer left = _mapSpriteRenderers[6 + j * 2];
			SpriteRenderer right = _mapSpriteRenderers[6 + j * 2 + 1];
			if ((bool)left && (bool)right)
			{
				left.sprite = _mapSprites[6 + j];
				right.sprite = _mapSprites[6 + j];
				GameObject leftGO = left.gameObject;
				GameObject rightGO = right.gameObject;
				// The negative x scale mirrors the right copy, so it extends to the left of its
				// pivot. With a left width of 2048 it is placed at 4094, so it covers 2046 to 4094
				// and overlaps the left copy by 2 units.
				rightGO.transform.localScale = new Vector3(-1f, 1f, 1f);
				rightGO.transform.localPosition = new Vector3(leftGO.GetComponent<Renderer>().bounds.size.x * 2f - 2f, 0f, 0f);
			}
		}
	}

	protected override void UnloadMapSprites()
	{
		// Cleared before the base call so that a later LoadMapSprites reloads instead of returning
		// early.
		_mapSprites = null;
		base.UnloadMapSprites();
	}

	protected override void ClearMapRenderersOptional()
	{
	}

	/// <summary>
	/// Both optional hooks do nothing in this view.
	/// </summary>
	protected override void CreateMapSpritesOptional()
	{
	}
}
