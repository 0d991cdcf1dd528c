/*
 * Shows one kingdom on the kingdoms map: a wonder texture, an optional alliance crest and emperor
 * mark, and a screen-space name label taken from a pool that every instance shares. Awake computes
 * static screen bounds once, and the first Init builds the shared label pool before setting up
 * materials. Each frame, CheckVisibility projects the kingdom onto the screen and holds a pooled
 * label while that point is inside the bounds, returning it when the point leaves. A click pulses
 * the texture's shininess in a coroutine while PanelManager's opening flag makes further clicks
 * return early, then opens the kingdom dialog. Crest textures come from bundles and are unloaded
 * when replaced or destroyed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Data;
using UnityEngine;
using Object = UnityEngine.Object;

public class KingdomsInfoView : InteractiveMapObject
{
	public MeshRenderer Texture;
    public MeshRenderer CrestForm;
    public MeshRenderer CrestIcon;
    public MeshRenderer CrestShining;
    public MeshRenderer Emperor;
    private string _lastCrestFormPath;
    private string _lastCrestIconPath;
	/// <summary>
	/// The texture draws first at 3000, the crest form and emperor mark at 3001, and the crest icon
	/// at 3002, on top of the form.
	/// </summary>
	private const int TextureMatRenderQueue = 3000;
    private const int CrestFormMatRenderQueue = 3001;
    private const int CrestIconMatRenderQueue = 3002;
    private const int EmperorMatRenderQueue = 3001;
	/// <summary>
	/// Shared by all instances: the first Init builds the pool and clears this flag, and Clear sets
	/// it again so the next Init builds a new pool.
	/// </summary>
	private static bool initPool = true;
	private static bool needCalcOffset = true;
	
	private KingdomData _data;
	private KingdomUILabel _label;
    private Transform _cachedTransform;
	private static PoolHelper<KingdomUILabel> _labelsPool;
	private const int POOL_SIZE = 10;

    /// <summary>
    /// The bounds reach past the screen edges, so labels near an edge stay assigned while the map
    /// scrolls slightly.
    /// </summary>
    private static float minHOffset;
    private static float maxHOffset;
    private static float maxVOffset;
    private static float minVOffset;

    // Dynamically created
    private Material mDynamicMat;

    private void Awake()
    {
		_cachedTransform = transform;
		
		if (needCalcOffset)
		{
			needCalcOffset = false;
			// The margin scales with the screen width; for a width of 768 it is 192, giving a
			// horizontal range of -192 to 960, and for 1536 it is 384, giving -384 to 1920.
			minHOffset = 192f * Screen.width / 768f;
			maxHOffset = Screen.width + minHOffset;
			minHOffset = -minHOffset;
			
			minVOffset = 192f * Screen.height / 1024f;
			maxVOffset = Screen.height + minVOffset;
			minVOffset = -minVOffset;
			
			CoreBase.Log("Kingdoms map names trimming 0x" + minHOffset + "-" + maxVOffset + "x" + maxHOffset);
		}
		// Removed again in OnDestroy.
		CoreBase.Game.CityManager.CityPhantomChanged += CityPhantomChangedHandler;
	}

	public void Init(KingdomData data)
	{
		if (initPool)
		{
			initPool = false;

			// The four callbacks, in order: deinit, hide and force additional info off; apply the
			// view's current additional-info state and show; instantiate the label prefab under
			// the location UI panel at unit scale; deinit and destroy.
			_labelsPool = new PoolHelper<KingdomUILabel>(
				name => {
					name.Deinit();
					name.gameObject.SetActive(false);
					name.SetAdditionalInfoVisibleForce(false);
				},
				name => {
					name.SetAdditionalInfoVisibleForce(KingdomsView.Instance.AdditionalInfovisible);
					name.gameObject.SetActive(true);
				},
				() => {
					GameObject gameObject = Object.Instantiate(Resources.Load<GameObject>("ViewPrefabs/KingdomsMap/KingdomUILabel"));
					gameObject.transform.parent = LocationUIController.Panel.gameObject.transform;
					gameObject.transform.localScale = Vector3.one;
                    return gameObject.GetComponent<KingdomUILabel>();
				},
				name => {
					name.Deinit();
					Destroy(name.gameObject);
				}, POOL_SIZE);
			_labelsPool.Prepare(POOL_SIZE);
		}

		_data = data;
		// Runs before the materials are built, so a visible kingdom gets its label at once; it
		// needs _cachedTransform from Awake and the pool created above.
		CheckVisibility();

        // Destroys the material from an earlier Init, so calling Init again does not keep the old
        // material.
        if (mDynamicMat != null)
        {
            Destroy(mDynamicMat);
            mDynamicMat = null;
        }
        // The texture is looked up by the wonder's map icon key. When it is null, the texture is
        // hidden and Init returns here, leaving the crest and emperor renderers as they were.
        Texture2D tx = KingdomsView.Instance.preloadedTextures[DataHelper.GetWonderById(data.WonderType).WonderMapIcon];

        if (tx == null)
        {
            Texture.gameObject.SetActive(false);
            return;
        }

        // No renderer is passed, so SetMaterial only builds the material; it is kept in
        // mDynamicMat so it can be destroyed later.
        mDynamicMat = SetMaterial(null, tx, TextureMatRenderQueue);
        Texture.sharedMaterial = mDynamicMat;

        Texture.gameObject.SetActive(true);

        // The crest is shown only when both renderers exist and the king belongs to an alliance;
        // otherwise all three crest renderers are hidden.
        if (CrestForm != null && CrestIcon != null && data.King != null && data.King.Alliance != null)
        {
            InitCrest(data.King.Alliance.Gerb);
        }
        else
        {
            if (CrestForm != null)
            {
                CrestForm.gameObject.SetActive(false);
            }

            if (CrestIcon != null)
            {
                CrestIcon.gameObject.SetActive(false);
            }

            if (CrestShining != null)
            {
                CrestShining.gameObject.SetActive(false);
            }
        }

        if (Emperor != null)
        {
            bool hasEmperorMark = DataHelper.EmperorKingdomId == data.KingdomId;
            Emperor.gameObject.SetActive(hasEmperorMark);
            if (hasEmperorMark)
            {
                SetMaterial(Emperor, Resources.Load<Texture2D>("GUI/Textures/winner_throne_emperor"), EmperorMatRenderQueue);
            }
        }

    }

    private void InitCrest(string crest)
    {
        string gerbIconUrl;
        string gerbFormUrl;

        // If the crest string cannot be resolved, nothing is loaded and the crest renderers keep
        // their previous state.
        if (!DataHelper.GetAllianceCrest(crest, out gerbIconUrl, out gerbFormUrl))
        {
            return;
        }
        SetCrestIcon(CrestIcon, gerbIconUrl);
        SetCrestForm(CrestForm, gerbFormUrl);
    }

    /// <summary>
    /// Unloads the previously loaded icon and hides the renderer. The load callback then applies a
    /// new material, which shows the renderer, and records the path, so a path is remembered only
    /// after its texture has arrived.
    /// </summary>
    private void SetCrestIcon(MeshRenderer mesh, string iconURL)
    {
        if (!string.IsNullOrEmpty(_lastCrestIconPath))
        {
            Bundles.Textures.UnloadAsset(_lastCrestIconPath);
        }

        mesh.gameObject.SetActive(false);
        Bundles.Textures.Load(new LoadWaiter<Texture2D>
        {
            Preload = false,
            sender = this,
            Callback = tx =>
            {
                SetMaterial(mesh, tx, CrestIconMatRenderQueue);
                _lastCrestIconPath = iconURL;
            }
        }, iconURL);
    }
    
    /// <summary>
    /// Works the same way as SetCrestIcon, but for the crest form, at its own render queue.
    /// </summary>
    private void SetCrestForm(MeshRenderer mesh, string iconURL)
    {
        if (!string.IsNullOrEmpty(_lastCrestFormPath))
        {
            Bundles.Textures.UnloadAsset(_lastCrestFormPath);
        }

        mesh.gameObject.SetActive(false);
        Bundles.Textures.Load(new LoadWaiter<Texture2D>
        {
            Preload = false,
            sender = this,
            Callback = tx =>
            {
                SetMaterial(mesh, tx, CrestFormMatRenderQueue);
                _lastCrestFormPath = iconURL;
            }
        }, iconURL);
    }

    private void OnDisable()
    {
        // A disabled object stops its coroutines, so the opening flag is released here.
        if (_clickAnimationCoroutine != null)
        {
            _clickAnimationCoroutine = null;
            PanelManager.Instance.IsPanelOpening = false;
        }
    }

    private void OnDestroy()
    {
        CoreBase.Game.CityManager.CityPhantomChanged -= CityPhantomChangedHandler;
        if (mDynamicMat != null)
        {
            Destroy(mDynamicMat);
        }

		// The pool is still null when no instance has run Init.
		if (_labelsPool != null)
		{
			_labelsPool.PushAndNull(ref _label);
		}

	    if (!string.IsNullOrEmpty(_lastCrestFormPath))
	    {
	        Bundles.Textures.UnloadAsset(_lastCrestFormPath);
	    }
	    _lastCrestFormPath = null;

        if (!string.IsNullOrEmpty(_lastCrestIconPath))
        {
            Bundles.Textures.UnloadAsset(_lastCrestIconPath);
        }
        _lastCrestIconPath = null;
	    if (this.CrestForm != null && this.CrestForm.material != null)
	    {
	        Destroy(this.CrestForm.material);
	    }

        if (this.CrestIcon != null && this.CrestIcon.material != null)
        {
            Destroy(this.CrestIcon.material);
        }
    }

    private void Update()
	{
		CheckVisibility();
	}

	public static void Clear()
	{
		initPool = true;
		if (_labelsPool != null)
		{
			_labelsPool.Clear();
		}
	}
	
	/// <summary>
	/// The kingdom counts as visible while its screen point lies within the margins from Awake. For
	/// a 768-wide screen, x = -100 is visible and x = -200 is not. A visible kingdom pops and
	/// initialises a label once, then moves it every frame; a hidden one deinits its label and
	/// returns it to the pool, which also nulls the field.
	/// </summary>
	private void CheckVisibility()
	{
		Vector3 p = _cachedTransform.position;
		Vector3 v = Camera.main.WorldToScreenPoint(p);
        bool visible = !(v.x < minHOffset || v.x > maxHOffset || v.y < minVOffset || v.y > maxVOffset);
        if (visible)
        {
			if (_label == null)
			{
				_label = _labelsPool.Pop();
				_label.Init(_data);
				_label.SetAdditionalInfoVisibleForce(KingdomsView.Instance.AdditionalInfovisible);
			}
			_label.UpdatePosition(Camera.main.WorldToScreenPoint(p));
			_label.SetAdditionalInfoVisible(KingdomsView.Instance.AdditionalInfovisible);
        }
        else
        {
			if (_label)
			{
				_label.Deinit();
			}
			_labelsPool.PushAndNull(ref _label);
        }
	}

	public override void OnHover(bool hover)
    {

    }

    private Coroutine _clickAnimationCoroutine;

    /// <summary>
    /// Stops on missing data, a missing texture, or a panel that is already opening. The flag is
    /// set before the coroutine starts and is released when the coroutine ends or in OnDisable.
    /// </summary>
    public override void OnClick()
    {
        if (_data == null)
        {
            Debug.Log("null");
            return;
        }

        CoreBase.Log("Kingdom clicked:" + _data.KingdomId);

        if (Texture == null)
        {
            return;
        }

        if (PanelManager.Instance.IsPanelOpening)
        {
            return;
        }
        
        PanelManager.Instance.IsPanelOpening = true;
        
        GameObject optionMesh = gameObject;
        // Coroutines cannot be started on an inactive object, so the object is activated first.
        if (!optionMesh.activeSelf)
        {
            optionMesh.SetActive(true);
        }

        if (_clickAnimationCoroutine != null)
        {
            StopCoroutine(_clickAnimationCoroutine);
        }

        _clickAnimationCoroutine = StartCoroutine(ClickAnimationCoroutine());
    }

    /// <summary>
    /// After one frame, _Shininess rises in steps of 0.1 every 0.015 s, clamped at 1, then falls
    /// back to 0 the same way. Starting from 0, that is about ten steps each way, roughly 0.3 s in
    /// total.
    /// </summary>
    private IEnumerator ClickAnimationCoroutine()
    {
        yield return null;

        int shininessId = Shader.PropertyToID("_Shininess");

        float val = Texture.material.GetFloat(shininessId);
        while (val < 1f)
        {
            val += 0.1f;
            if (val > 1f)
            {
                val = 1f;
            }
            Texture.material.SetFloat(shininessId, val);
            yield return new WaitForSeconds(0.015f);
        }

        while (val > 0f)
        {
            val -= 0.1f;
            if (val < 0f)
            {
                val = 0f;
            }
            Texture.material.SetFloat(shininessId, val);
            yield return new WaitForSeconds(0.015f);
        }

        // The flag is released before the view check, so it is cleared even when the dialog is not
        // shown.
        _clickAnimationCoroutine = null;

        PanelManager.Instance.IsPanelOpening = false;
        if (ViewSwitcher.Instance == null || ViewSwitcher.Instance.CurrentViewType != GUILocationType.Kingdoms)
        {
            yield break;
        }
        PanelManager.ShowKingdomLocationDialog(_data);
    }

	/// <summary>
	/// Does nothing without a label or while the current city has a phantom; otherwise it marks the
	/// label as the player's own kingdom when the kingdom ids match.
	/// </summary>
	private void CityPhantomChangedHandler()
	{
		if (_label == null || CoreBase.Game.User.CurrentCity.CityPhantom != null)
		{
			return;
		}
		_label.SetKingdomType(_label.Data.KingdomId == CoreBase.Game.User.CurrentCity.KingdomId);
	}

	/// <summary>
	/// Builds a new Custom/Building material with opaque white tint and the given render queue.
	/// When a renderer is passed, the material is assigned to it and the renderer is shown; the
	/// caller owns the returned material.
	/// </summary>
	private Material SetMaterial(MeshRenderer mesh, Texture2D tx, int renderQueue)
	{
	    Material dynamicMat = new Material(Shader.Find("Custom/Building"));
	    dynamicMat.mainTexture = tx;
        dynamicMat.color = new Color(1f, 1f, 1f, 1f);
        dynamicMat.renderQueue = renderQueue;
        if (mesh != null)
        {
            mesh.sharedMaterial = dynamicMat;
            mesh.gameObject.SetActive(true);
        }
	    return dynamicMat;
	}
}
