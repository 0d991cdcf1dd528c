/*
 * Shows one building on the city map by instantiating its prefab, which is loaded by a skin url.
 * Init or InitWithObject records the building data and subscribes to the construction or destroy
 * queues, then BuildingLoadedCallback places the object and runs a fixed chain of set-up steps for
 * sorting orders, label, shadows, animations, collider and the construction hammer. After that
 * chain it sets IsLoaded and raises BuildingLoaded. Upgrade reloads the prefab only when the skin
 * changes. Visibility of animations and effects comes from the city-wide settings combined with
 * local flags, which the hammer and the update-end effect switch off and on.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Data;

public class BuildingView : InteractiveMapObject
{
	/// <summary>
	/// Render queue given to effect renderers in PrepareAcademySprite; it is static but not
	/// readonly.
	/// </summary>
	private static int EFFECTS_RENDER_QUEUE = 4000;

	/// <summary>
	/// Shared by every view and keyed by texture name plus a shader tag, so non-dynamic shadowed
	/// models with the same texture name reuse one Material; nothing shown ever removes entries.
	/// </summary>
	private static readonly Dictionary<MaterialData, Material> materialsCache = new Dictionary<MaterialData, Material>();

	/// <summary>
	/// Dictionary key; the default struct equality compares both strings by value.
	/// </summary>
	private struct MaterialData
	{
		public string texture;

		public string shader;
	}

	public string BuildingKey;

	public int BuildingId;

	public int CityId;

	public int LayerOrder;

	/// <summary>
	/// Base sorting order for all renderers of this building; PrepareSprite also copies it into
	/// LayerOrder, which sets the object's z.
	/// </summary>
	public int Layer { get; set; }

	public bool IsLoaded { get; private set; }

	private bool IsRuneShopOrCouncil
	{
		get
		{
			// Buildings with these two ids get their own material copy and have their sorting
			// recomputed by FixRuneShopAndCouncil.
			return BuildingId == 21 || BuildingId == 20;
		}
	}

	private ViewLabel_v2 _label;

	protected GameObject _buildingObj;

	protected GameObject _buildingHammer;

	private GameObject _updateEndEffect;

	protected Transform _animations;

	private Transform _effects;

	protected Transform _pinnEffect;

	public BuildingData Building;

	public DictionaryInfo.BuildingType Type;

	public SpriteRenderer SpriteRndr;

	// Unity's serializer gives a public array field an empty array, so a view whose art never loads has no sprites.
	public SpriteRenderer[] SpriteRndrs = new SpriteRenderer[0];

	protected string _sortingLayerName = "1_1";

	private string _pinnSortingLayerName = "1_2";

	private bool _canUpgrade;

	public float clickAnimationTime;

	/// <summary>
	/// The flags from here down are combined with city-wide settings in ToggleEffects,
	/// ToggleAnimations and EnablePinnEffect; the hammer and the update-end effect clear and
	/// restore them.
	/// </summary>
	private bool _effectsVisible = true;

	private bool _pinnEnabled = true;

	private bool _animationsVisible = true;

	private bool _animationsExternalUnlock = true;

	private string _skinUrl;

	/// <summary>
	/// Both materials are static and shared by every view; they are created the first time a prefab
	/// loads.
	/// </summary>
	private static Material _councilBuidingMtrl;

	private static Material _buidingMtrl;

	/// <summary>
	/// Set by UpdateEndEffect and cleared by BuildingProcessEffect, so the delayed restore after
	/// the update effect does not show animations again while a hammer is active.
	/// </summary>
	private bool _updateEndHelperUnlock;

	private static GameObject _updateEndPrefab;

	/// <summary>
	/// Lets BuildingLoadedCallback ignore an asynchronous load that finishes after this object was
	/// destroyed.
	/// </summary>
	private bool _isDestroyed;

	public event ParameterHandler<BuildingView> BuildingLoaded;

	private void OnDestroy()
	{
		_isDestroyed = true;
	}

	/// <summary>
	/// Fallback when no prefab arrived. It reports to Bugsnag only if the bundle cache has an entry
	/// for the url, then still marks the view loaded and raises BuildingLoaded, so anyone waiting
	/// on the event is not left waiting.
	/// </summary>
	protected virtual void CreateEmptyBuilding()
	{
		BundleCaching.Bundle bundle = BundleCaching.BundleCache.Instance.Get(_skinUrl);
		if (bundle != null)
		{
			Bugsnag.Notify(new Exception("Problem with loading building: " + _skinUrl + " Error:" + bundle.Error));
		}
		IsLoaded = true;
		if (this.BuildingLoaded != null)
		{
			this.BuildingLoaded(this);
		}
	}

	/// <summary>
	/// Loads the shared building material on first use. For the two special ids it makes one
	/// separate copy, so later changes to that copy leave every other building unchanged.
	/// </summary>
	protected virtual void PrepareBuildingMaterial()
	{
		if (_buidingMtrl == null)
		{
			_buidingMtrl = Resources.Load<Material>("BuildingMaterials/building_mtrl");
		}
		if (IsRuneShopOrCouncil && _councilBuidingMtrl == null)
		{
			_councilBuidingMtrl = new Material(_buidingMtrl.shader);
			_councilBuidingMtrl.CopyPropertiesFromMaterial(_buidingMtrl);
		}
	}

	/// <summary>
	/// The steps after instantiation depend on their order: PrepareSprite picks SpriteRndr and
	/// _effects, which most later steps read, and CreateShadows assigns _animations, which
	/// PrepareAnimations and ToggleAnimations use.
	/// </summary>
	private void BuildingLoadedCallback(GameObject go)
	{
		if (_isDestroyed)
		{
			return;
		}
		if (go == null)
		{
			CreateEmptyBuilding();
			return;
		}
		PrepareBuildingMaterial();
		// On a reload triggered by Upgrade the previous instance is replaced.
		if (_buildingObj != null)
		{
			UnityEngine.Object.Destroy(_buildingObj);
		}
		_buildingObj = UnityEngine.Object.Instantiate(go, Vector3.zero, Quaternion.identity);
		if (!_buildingObj.activeSelf)
		{
			_buildingObj.SetActive(true);
		}
		// Without any SpriteRenderer the instance is neither parented nor configured, but the view
		// still counts as loaded.
		if (!PrepareSprite())
		{
			CoreBase.LogWarning("BuildignView.BuildingLoadedCallback: Failed to PrepareSprite. key={0}, id={1}, type={2}({3})", BuildingKey, BuildingId, Type.ToString(), (int)Type);
			IsLoaded = true;
			if (this.BuildingLoaded != null)
			{
				this.BuildingLoaded(this);
			}
			return;
		}
		_buildingObj.transform.parent = base.transform;
		// LayerOrder equals Layer here, so Layer 5 puts the object at z -5, in front of buildings
		// with lower layers.
		_buildingObj.transform.localPosition = new Vector3(0f, 0f, -LayerOrder);
		PreparePinnEffect();
		// The pin starts hidden until a caller enables it.
		EnablePinnEffect(false);
		PrepareShaders();
		PrepareParticleEffects();
		PrepareLabel();
		CreateShadows();
		PrepareAnimations();
		PrepareCollider();
		// Reapplies a flag set before loading, because the label may only exist from this point.
		SetCanUpgrade(_canUpgrade);
		_buildingObj.AddComponent<ParticleSystemHelper>().Init(true);
		// May clear the visibility flags when a construction is pending, so it runs before the two
		// toggles.
		BuildingProcessEffect();
		ToggleAnimations();
		ToggleEffects();
		// Runs last so its sorting values override those set by the earlier steps.
		FixRuneShopAndCouncil();
		IsLoaded = true;
		if (this.BuildingLoaded != null)
		{
			this.BuildingLoaded(this);
		}
	}

	private void FixRuneShopAndCouncil()
	{
		if (IsRuneShopOrCouncil)
		{
			if (_animations != null)
			{
				Renderer[] componentsInChildren = _animations.GetComponentsInChildren<Renderer>(true);
				foreach (Renderer rndr in componentsInChildren)
				{
					FlushRenderQueue(rndr);
				}
			}
			if (_effects != null)
			{
				Renderer[] componentsInChildren = _effects.GetComponentsInChildren<Renderer>(true);
				foreach (Renderer rndr in componentsInChildren)
				{
					FlushRenderQueue(rndr);
				}
			}
			SpriteRenderer[] spriteRndrs = SpriteRndrs;
			foreach (SpriteRenderer rndr in spriteRndrs)
			{
				FlushRenderQueue(rndr);
			}
		}
	}

	/// <summary>
	/// The sort order is the negated world z, truncated toward zero: z -12.7 gives (int) -12, so
	/// the order is 12.
	/// </summary>
	private void FlushRenderQueue(Renderer rndr)
	{
		rndr.sortingLayerName = "1_1";
		rndr.sortingOrder = -(int)rndr.transform.position.z;
	}

	/// <summary>
	/// The first sprite found becomes the reference, and the other sprites are ordered by their
	/// depth relative to it.
	/// </summary>
	protected virtual bool PrepareSprite()
	{
		SpriteRndrs = _buildingObj.GetComponentsInChildren<SpriteRenderer>(true);
		if (SpriteRndrs.Length == 0)
		{
			return false;
		}
		SpriteRndr = SpriteRndrs[0];
		LayerOrder = Layer;
		SpriteRenderer[] spriteRndrs = SpriteRndrs;
		foreach (SpriteRenderer rndr in spriteRndrs)
		{
			PrepareSprite(rndr);
		}
		if ((bool)_label)
		{
			// Puts the label slightly in front of the reference sprite.
			_label.gameObject.transform.localPosition = new Vector3(0f, 0f, SpriteRndr.gameObject.transform.localPosition.z - 0.1f);
		}
		_effects = _buildingObj.transform.Find("effects");
		PrepareAcademySprite();
		return true;
	}

	protected virtual void PrepareSprite(SpriteRenderer rndr)
	{
		float z = SpriteRndr.transform.position.z;
		rndr.sharedMaterial = ((!IsRuneShopOrCouncil) ? _buidingMtrl : _councilBuidingMtrl);
		rndr.sortingLayerName = _sortingLayerName;
		// Example: Layer 10, reference z 0, child z -2 gives order 10 + 2 = 12, so children nearer
		// the camera draw later.
		rndr.sortingOrder = Layer + (int)(z - rndr.transform.position.z);
	}

	/// <summary>
	/// Runs only for BuildingId 2. Reading renderer.material makes a per-renderer material
	/// instance, so the queue change affects only this building's effects.
	/// </summary>
	protected void PrepareAcademySprite()
	{
		if (BuildingId != 2)
		{
			return;
		}
		Renderer[] componentsInChildren = _effects.GetComponentsInChildren<Renderer>();
		foreach (Renderer renderer in componentsInChildren)
		{
			if (!(renderer == null) && !(renderer.material == null) && !(renderer.material.shader == null))
			{
				renderer.material.renderQueue = EFFECTS_RENDER_QUEUE;
			}
		}
	}

	/// <summary>
	/// The pin child is looked up under both capitalisations.
	/// </summary>
	protected virtual void PreparePinnEffect()
	{
		_pinnEffect = _buildingObj.transform.Find("pinn");
		if (!_pinnEffect)
		{
			_pinnEffect = _buildingObj.transform.Find("Pinn");
		}
		if (!(_pinnEffect == null) && !(SpriteRndr == null))
		{
			float z = SpriteRndr.transform.position.z;
			Renderer[] componentsInChildren = _pinnEffect.GetComponentsInChildren<Renderer>(true);
			foreach (Renderer renderer in componentsInChildren)
			{
				renderer.sortingLayerName = _pinnSortingLayerName;
				// Layer is counted twice, so with Layer 10 and no depth offset the order is 20;
				// the pin also sits on its own sorting layer.
				renderer.sortingOrder = Layer + Layer + (int)(z - renderer.transform.position.z);
			}
		}
	}

	/// <summary>
	/// Only MeshRenderers get sorting values here; every renderer is still passed to
	/// ProcessShaderEditor, which has an empty body.
	/// </summary>
	protected virtual void PrepareShaders()
	{
		float z = SpriteRndr.transform.position.z;
		Renderer[] componentsInChildren = _buildingObj.GetComponentsInChildren<Renderer>(true);
		foreach (Renderer renderer in componentsInChildren)
		{
			if (renderer is MeshRenderer)
			{
				renderer.sortingLayerName = _sortingLayerName;
				renderer.sortingOrder = Layer + (int)(z - renderer.transform.position.z);
				renderer.lightProbeUsage = UnityEngine.Rendering.LightProbeUsage.Off;
			}
			ProcessShaderEditor(renderer);
		}
	}

	protected void ProcessShaderEditor(Renderer mr)
	{
	}

	protected virtual void PrepareParticleEffects()
	{
		float z = SpriteRndr.transform.position.z;
		ParticleSystem[] componentsInChildren = _buildingObj.GetComponentsInChildren<ParticleSystem>(true);
		foreach (ParticleSystem particleSystem in componentsInChildren)
		{
			// Each particle system is expected to have a Renderer on the same object.
			Renderer component = particleSystem.GetComponent<Renderer>();
			component.sortingLayerName = _sortingLayerName;
			component.sortingOrder = Layer + (int)(z - particleSystem.transform.position.z);
		}
	}

	/// <summary>
	/// An existing label is moved under the "lvl" child, or under this object when that child is
	/// missing, and placed 100 units toward the camera. A label is created only for a level above
	/// 0. A building with MaxLevel 1 or less shows -1 in place of its level.
	/// </summary>
	private void PrepareLabel()
	{
		if (_buildingObj == null)
		{
			return;
		}
		if (_label != null)
		{
			Transform transform = _buildingObj.transform.Find("lvl");
			if ((bool)transform)
			{
				transform.gameObject.SetActive(true);
			}
			_label.gameObject.transform.parent = ((!transform) ? base.transform : transform);
			if ((bool)SpriteRndr)
			{
				_label.gameObject.transform.localPosition = new Vector3(0f, 0f, SpriteRndr.gameObject.transform.localPosition.z - 100f);
			}
			else
			{
				_label.gameObject.transform.localPosition = new Vector3(0f, 0f, -100f);
			}
		}
		if (Building.Level > 0)
		{
			if (_label == null)
			{
				CreateLabel(Building.Level);
			}
			if (_label != null)
			{
				_label.SetLevel((Building.Building.MaxLevel <= 1) ? (-1) : Building.Level);
			}
		}
	}

	/// <summary>
	/// A shadow plane named "Shadow" or "Shadow 1" under "animations" supplies a _DiffuseTint
	/// colour, is hidden, and is projected onto every skinned mesh there. Each Animation with its
	/// own "Shadow" child then does the same for its meshes. This method also sets _animations for
	/// the later steps.
	/// </summary>
	public virtual void CreateShadows()
	{
		if (_buildingObj == null)
		{
			return;
		}
		bool dynamicShadows = CityView_v2.Instance.DynamicShadows;
		_animations = _buildingObj.transform.Find("animations");
		var shadowColor = Vector4.zero;
		if (_animations != null)
		{
			Transform shadow = _animations.transform.Find("Shadow");
			if (shadow == null)
			{
				shadow = _animations.Find("Shadow 1");
			}
			if (shadow != null && shadow.gameObject.name.ToLower().Contains("shadow") && shadow.GetComponent<Renderer>() != null)
			{
				Material material = ((!(shadow.GetComponent<Renderer>().sharedMaterial != null)) ? shadow.GetComponent<Renderer>().material : shadow.GetComponent<Renderer>().sharedMaterial);
				if (material != null)
				{
					shadowColor = material.GetVector("_DiffuseTint");
				}
				shadowColor = new Vector4(shadowColor.x, shadowColor.y, shadowColor.z, shadowColor.w);
				shadow.GetComponent<Renderer>().enabled = false;
			}
			if (shadow != null && shadow.GetComponent<Renderer>() != null)
			{
				List<Renderer> list = new List<Renderer>(_animations.GetComponentsInChildren<SkinnedMeshRenderer>(true));
				foreach (Renderer item in list)
				{
					AttachShadow(item, shadow, shadowColor, dynamicShadows);
				}
			}
			// shadowColor carries over from the previous shadow when a plane has no material.
			Animation[] componentsInChildren = _animations.transform.GetComponentsInChildren<Animation>(true);
			foreach (Animation animation in componentsInChildren)
			{
				Transform transform = animation.transform.Find("Shadow");
				if (!transform)
				{
					continue;
				}
				Renderer component = transform.GetComponent<Renderer>();
				if ((bool)component)
				{
					component.enabled = false;
					Material material2 = ((!(component.sharedMaterial != null)) ? component.material : component.sharedMaterial);
					if ((bool)material2)
					{
						shadowColor = material2.GetVector("_DiffuseTint");
					}
					shadowColor = new Vector4(shadowColor.x, shadowColor.y, shadowColor.z, shadowColor.w);
					List<Renderer> list2 = new List<Renderer>(animation.transform.GetComponentsInChildren<SkinnedMeshRenderer>(true));
					foreach (Renderer item2 in list2)
					{
						AttachShadow(item2, transform, shadowColor, dynamicShadows);
					}
				}
			}
		}
	}

	/// <summary>
	/// Static shadows swap the model to a cached "Custom/Diffuse" material keyed by texture name,
	/// so two textures with the same name share one material. Dynamic shadows get a new
	/// "Custom/Diffuse Shadowed" material per model, fed with the plane's world-to-local matrix and
	/// the colour, and drawn at Layer + 3.
	/// </summary>
	private void AttachShadow(Renderer model, Transform shadow, Color shadowColor, bool isDynamic)
	{
		if (!model)
		{
			return;
		}
		model.useLightProbes = false;
		if (!isDynamic)
		{
			if (!model.sharedMaterial)
			{
				return;
			}
			MaterialData key = default(MaterialData);
			// A model without a main texture uses an empty name, so all such models share one
			// cache entry.
			key.texture = ((!(model.sharedMaterial.mainTexture == null)) ? model.sharedMaterial.mainTexture.name : string.Empty);
			key.shader = "Diffuse";
			Material value = null;
			if (!materialsCache.TryGetValue(key, out value))
			{
				Shader shader = Shader.Find("Custom/Diffuse");
				value = new Material(shader);
				value.mainTexture = model.GetComponent<Renderer>().sharedMaterial.mainTexture;
				materialsCache.Add(key, value);
			}
			model.sharedMaterial = value;
			return;
		}
		Material material = new Material(Shader.Find("Custom/Diffuse Shadowed"));
		material.name = "Diffuse Shadowed";
		if (model.sharedMaterial == null)
		{
			CoreBase.LogWarning("No material on model: " + _buildingObj.name);
			return;
		}
		material.mainTexture = model.sharedMaterial.mainTexture;
		model.sharedMaterial = material;
		model.sharedMaterial.SetMatrix("_World2Receiver", shadow.GetComponent<Renderer>().worldToLocalMatrix);
		model.sharedMaterial.SetVector("_ShadowColor", shadowColor);
		model.sortingLayerName = _sortingLayerName;
		model.sortingOrder = Layer + 3;
	}

	/// <summary>
	/// "Dynamic" and "Static" children are switched by OpenGL 3 support, and children using the
	/// shadow shader are hidden. GetComponentsInChildren is called without includeInactive, so
	/// Animation components on the child just deactivated get no AnimationHelper.
	/// </summary>
	private void PrepareAnimations()
	{
		if (_animations == null)
		{
			return;
		}
		int childCount = _animations.childCount;
		for (int i = 0; i < childCount; i++)
		{
			Transform child = _animations.GetChild(i);
			if (child.name == "Dynamic")
			{
				child.gameObject.SetActive(CoreBase.Params.SupportOpenGL3);
			}
			else if (child.name == "Static")
			{
				child.gameObject.SetActive(!CoreBase.Params.SupportOpenGL3);
			}
			Renderer component = child.GetComponent<Renderer>();
			if (!component || !component.sharedMaterial || !string.Equals(component.sharedMaterial.shader.name, "Custom/Shadow Shader"))
			{
				continue;
			}
			child.GetComponent<Renderer>().enabled = false;
		}
		Animation[] componentsInChildren = _animations.GetComponentsInChildren<Animation>();
		Animation[] array = componentsInChildren;
		foreach (Animation animation in array)
		{
			if (animation == null)
			{
				continue;
			}
			AnimationHelper animationHelper = animation.gameObject.AddComponent<AnimationHelper>();
			animationHelper.Init(animation, animation.gameObject.GetComponentsInChildren<Renderer>(true), 30, !IsRuneShopOrCouncil);
		}
	}

	/// <summary>
	/// Only enables a PolygonCollider2D on the reference sprite that is present but disabled.
	/// </summary>
	private void PrepareCollider()
	{
		PolygonCollider2D component = SpriteRndr.transform.GetComponent<PolygonCollider2D>();
		if (component != null && !component.enabled)
		{
			component.enabled = true;
		}
	}

	/// <summary>
	/// Does nothing if a hammer already exists, so repeated queue events do not stack hammers.
	/// Alliance buildings check only the construction queue; other buildings check the queue first
	/// and then the destroy list.
	/// </summary>
	private void BuildingProcessEffect()
	{
		if (!_buildingObj || Building == null || _buildingHammer != null)
		{
			return;
		}
		BuildingData buildingData;
		if (Building.IsAllianceBuilding)
		{
			buildingData = DataHelper.GetQueueBuilding(Building.Key, CityId, true);
		}
		else
		{
			BuildingData queueBuilding = DataHelper.GetQueueBuilding(Building.Key, CityId, false);
			BuildingData destroyBuilding = DataHelper.GetDestroyBuilding(Building.Key, CityId, false);
			buildingData = queueBuilding ?? destroyBuilding;
		}
		if (buildingData != null)
		{
			CreateBuildingHammer();
			SetPositionBuildingHammer();
			SetupRendererBuildingHammer();
			_animationsVisible = false;
			_effectsVisible = false;
			ToggleAnimations();
			ToggleEffects();
			// Stops a pending update-end restore from showing animations under the hammer.
			_updateEndHelperUnlock = false;
		}
	}

	private void CreateBuildingHammer()
	{
		GameObject original = Resources.Load<GameObject>("Build_places/Update_building");
		_buildingHammer = UnityEngine.Object.Instantiate(original, Vector3.zero, Quaternion.identity);
		_buildingHammer.transform.parent = base.transform;
	}

	/// <summary>
	/// The hammer goes to the "bs" marker's x and y when that marker exists, otherwise to the
	/// sprite; in both cases it sits 20 units in front of the sprite.
	/// </summary>
	protected virtual void SetPositionBuildingHammer()
	{
		if (SpriteRndr == null)
		{
			return;
		}
		Transform transform = _buildingObj.transform.Find("bs");
		if (transform != null)
		{
			_buildingHammer.transform.position = new Vector3(transform.transform.position.x, transform.transform.position.y, SpriteRndr.transform.position.z - 20f);
		}
		else
		{
			_buildingHammer.transform.position = SpriteRndr.transform.position - new Vector3(0f, 0f, 20f);
		}
	}

	protected virtual void SetupRendererBuildingHammer()
	{
		ParticleSystem[] componentsInChildren = _buildingHammer.GetComponentsInChildren<ParticleSystem>(true);
		foreach (ParticleSystem particleSystem in componentsInChildren)
		{
			Renderer component = particleSystem.GetComponent<Renderer>();
			component.sortingLayerName = _sortingLayerName;
			// Example: Layer 10 and particle z -40 give 10 + 40 + 3 = 53.
			component.sortingOrder = Layer - (int)particleSystem.transform.position.z + 3;
		}
		MeshRenderer[] componentsInChildren2 = _buildingHammer.GetComponentsInChildren<MeshRenderer>(true);
		foreach (MeshRenderer meshRenderer in componentsInChildren2)
		{
			meshRenderer.sortingLayerName = _sortingLayerName;
			meshRenderer.sortingOrder = Layer - (int)meshRenderer.transform.position.z + 3;
		}
	}

	/// <summary>
	/// Waits 0.5 s, then waits until a building object exists. It runs no second effect while one
	/// is alive and loads the prefab once into a static field. It places the effect at the "be"
	/// marker, hides animations and effects, and after 1.8 s destroys the effect, restoring
	/// visibility only if no hammer was created in the meantime.
	/// </summary>
	protected virtual IEnumerator UpdateEndEffect()
	{
		yield return new WaitForSeconds(0.5f);
		while (!_buildingObj)
		{
			yield return null;
		}
		if (_updateEndEffect != null)
		{
			yield break;
		}
		if (!_updateEndPrefab)
		{
			ResourceRequest req = Resources.LoadAsync<GameObject>("Build_places/Update_end");
			yield return req;
			_updateEndPrefab = req.asset as GameObject;
			if (!_updateEndPrefab)
			{
				yield break;
			}
		}
		_updateEndEffect = UnityEngine.Object.Instantiate(_updateEndPrefab, Vector3.zero, Quaternion.identity);
		_updateEndEffect.transform.parent = base.transform;
		Transform marker = _buildingObj.transform.Find("be");
		if (SpriteRndr != null)
		{
			if (marker != null)
			{
				_updateEndEffect.transform.position = new Vector3(marker.transform.position.x, marker.transform.position.y, SpriteRndr.transform.position.z - 20f);
			}
			else
			{
				_updateEndEffect.transform.position = SpriteRndr.transform.position - new Vector3(0f, 0f, 20f);
			}
			ParticleSystem[] componentsInChildren = _updateEndEffect.GetComponentsInChildren<ParticleSystem>(true);
			foreach (ParticleSystem particleSystem in componentsInChildren)
			{
				particleSystem.GetComponent<Renderer>().sortingLayerName = _sortingLayerName;
				// The large offset keeps these particles above the building's other renderers on
				// the same sorting layer.
				particleSystem.GetComponent<Renderer>().sortingOrder = Layer + 90001;
			}
		}
		_animationsVisible = false;
		_effectsVisible = false;
		ToggleAnimations();
		ToggleEffects();
		_updateEndHelperUnlock = true;
		Helper.Wait(1.8f, delegate
		{
			UnityEngine.Object.Destroy(_updateEndEffect);
			_updateEndEffect = null;
			if (_updateEndHelperUnlock)
			{
				_animationsVisible = true;
				_effectsVisible = true;
				ToggleAnimations();
				ToggleEffects();
			}
		}, null, false);
	}

	/// <summary>
	/// The prefab loads asynchronously; BuildingLoadedCallback runs when it arrives and checks
	/// _isDestroyed first.
	/// </summary>
	public void Init(CityData city, BuildingData building)
	{
		InitInternal(city, building);
		Bundles.Prefabs.Load(new LoadWaiter<GameObject>
		{
			Preload = false,
			sender = this,
			Callback = BuildingLoadedCallback
		}, _skinUrl, false, 1);
	}

	/// <summary>
	/// Runs the full set-up at once with a prefab supplied by the caller, passed to
	/// BuildingLoadedCallback as the one to instantiate.
	/// </summary>
	public void InitWithObject(CityData city, BuildingData building, GameObject go)
	{
		InitInternal(city, building);
		BuildingLoadedCallback(go);
	}

	/// <summary>
	/// Must run before any load, because the callback reads Building, BuildingId and _skinUrl. It
	/// subscribes to one event group, while Destroy unsubscribes all three handlers.
	/// </summary>
	protected void InitInternal(CityData city, BuildingData building)
	{
		CityId = city.Id;
		BuildingKey = building.Key;
		BuildingId = (int)building.Building.Type;
		_skinUrl = DataHelper.GetBuildingLevelSkin(building, 0);
		Building = building;
		if (Building.IsAllianceBuilding)
		{
			CoreBase.Game.AllianceCityBuildingManager.ConstructionsChanged += AllianceCityConstructionsChanged;
		}
		else
		{
			CoreBase.Game.BuildingManager.QueueChanged += BuildingQueueChangedHandler;
			CoreBase.Game.BuildingManager.DestroyChanged += BuildingDestroyChangedHandler;
		}
	}

	public override void OnHover(bool hover)
	{
	}

	public override void OnClick()
	{
		CoreBase.Log("Building clicked: cityId={0}, key={1}, id={2}", CityId, BuildingKey, BuildingId);
		CoreBase.Game.CityManager.BuildingClicked(this);
	}

	/// <summary>
	/// In fast mode, or when the view is inactive, no update-end effect is played. If the skin url
	/// is unchanged only the label is refreshed; otherwise the old asset is unloaded, IsLoaded is
	/// false until the new callback, and the same load path runs again.
	/// </summary>
	public virtual void Upgrade(BuildingData newData)
	{
		Building = newData;
		bool flag = base.gameObject.activeInHierarchy;
		if (CoreBase.Game.IsFast)
		{
			flag = false;
		}
		if (flag)
		{
			StartCoroutine(UpdateEndEffect());
		}
		string buildingLevelSkin = DataHelper.GetBuildingLevelSkin(Building, 0);
		if (buildingLevelSkin == _skinUrl)
		{
			PrepareLabel();
			return;
		}
		Bundles.Prefabs.UnloadAsset(_skinUrl, UnloadType.Normal);
		IsLoaded = false;
		_skinUrl = buildingLevelSkin;
		Bundles.Prefabs.Load(new LoadWaiter<GameObject>
		{
			Preload = false,
			sender = this,
			Callback = BuildingLoadedCallback
		}, _skinUrl, false, 1);
	}

	/// <summary>
	/// Unsubscribes before destroying so the managers keep no reference to this view; the asset is
	/// unloaded only when a url was set.
	/// </summary>
	public virtual void Destroy()
	{
		CoreBase.Game.AllianceCityBuildingManager.ConstructionsChanged -= AllianceCityConstructionsChanged;
		CoreBase.Game.BuildingManager.QueueChanged -= BuildingQueueChangedHandler;
		CoreBase.Game.BuildingManager.DestroyChanged -= BuildingDestroyChangedHandler;
		if (!string.IsNullOrEmpty(_skinUrl))
		{
			Bundles.Prefabs.UnloadAsset(_skinUrl, UnloadType.Normal);
		}
		_skinUrl = null;
		UnityEngine.Object.Destroy(base.gameObject);
	}

	/// <summary>
	/// Kept in a field so BuildingLoadedCallback can reapply it once a label exists.
	/// </summary>
	public void SetCanUpgrade(bool canUpgrade)
	{
		_canUpgrade = canUpgrade;
		if (_label == null)
		{
			return;
		}
		_label.SetCanUpgrade(canUpgrade);
	}

	/// <summary>
	/// Coroutines need an active object, so an inactive view only records the time.
	/// </summary>
	public void StartClickAnimation(float time)
	{
		clickAnimationTime = time;
		if (base.gameObject.activeInHierarchy)
		{
			StartCoroutine(ClickAnimationCoroutine());
		}
	}

	/// <summary>
	/// Puts a fresh copy of the building material on every sprite whose name lacks "_ns".
	/// _Shininess then rises for half the time and falls for the rest: with 1 s it gains 2·dt per
	/// frame up to 1 at 0.5 s and returns to 0. The copy stays on the sprites until
	/// StopClickAnimation restores the shared material.
	/// </summary>
	private IEnumerator ClickAnimationCoroutine()
	{
		if ((IsRuneShopOrCouncil && !_councilBuidingMtrl) || !_buidingMtrl)
		{
			yield break;
		}
		float time = clickAnimationTime;
		float shininess = 0f;
		Material tempMtrl = new Material((!IsRuneShopOrCouncil) ? _buidingMtrl : _councilBuidingMtrl);
		SpriteRenderer[] spriteRndrs = SpriteRndrs;
		foreach (SpriteRenderer rndr in spriteRndrs)
		{
			if (rndr.name.IndexOf("_ns") <= -1)
			{
				rndr.sharedMaterial = tempMtrl;
			}
		}
		float speed = 1f;
		while (time > 0f)
		{
			time -= Time.deltaTime;
			if (time < clickAnimationTime / 2f && speed > 0f)
			{
				speed *= -1f;
			}
			shininess += 2f * speed * Time.deltaTime / clickAnimationTime;
			shininess = Mathf.Clamp01(shininess);
			tempMtrl.SetFloat("_Shininess", shininess);
			yield return new WaitForEndOfFrame();
		}
	}

	public void StopClickAnimation()
	{
		SpriteRenderer[] spriteRndrs = SpriteRndrs;
		foreach (SpriteRenderer rndr in spriteRndrs)
		{
			rndr.sharedMaterial = ((!IsRuneShopOrCouncil) ? _buidingMtrl : _councilBuidingMtrl);
		}
		StopCoroutine(ClickAnimationCoroutine());
	}

	private bool CheckRendererOnOverridedMaterialType(Renderer rndr)
	{
		return false;
	}

	/// <summary>
	/// The requested state is stored for ToggleEffects. For the Academy type the pin is also hidden
	/// while effects are off.
	/// </summary>
	public void EnablePinnEffect(bool enabled)
	{
		_pinnEnabled = enabled;
		if (_pinnEffect == null)
		{
			return;
		}
		DictionaryInfo.BuildingType buildingType = (DictionaryInfo.BuildingType)BuildingId;
		if (buildingType == DictionaryInfo.BuildingType.Academy)
		{
			enabled = enabled && CityView_v2.Instance.ShowEffects && _effectsVisible;
		}
		_pinnEffect.gameObject.SetActive(enabled);
	}

	/// <summary>
	/// The label is parented under "lvl" and placed 100 units in front of the sprite. Walls get a
	/// middle label, other types that are neither resource category nor Storage get a right label,
	/// and the rest get a left label.
	/// </summary>
	protected virtual void CreateLabel(int level)
	{
		GameObject gameObject = UnityEngine.Object.Instantiate(Resources.Load<GameObject>("ViewPrefabs/ViewLabel/ViewLabel_v2"));
		if (gameObject == null)
		{
			return;
		}
		Transform transform = _buildingObj.transform.Find("lvl");
		if ((bool)transform)
		{
			transform.gameObject.SetActive(true);
		}
		gameObject.transform.parent = transform;
		if (!SpriteRndr)
		{
			gameObject.transform.localPosition = new Vector3(0f, 0f, -100f);
		}
		else
		{
			gameObject.transform.localPosition = new Vector3(0f, 0f, SpriteRndr.gameObject.transform.localPosition.z - 100f);
		}
		_label = gameObject.GetComponent<ViewLabel_v2>();
		LevelDirection direction = LevelDirection.left;
		if (Building.Building != null)
		{
			if (Building.Building.Type == DictionaryInfo.BuildingType.Wall)
			{
				direction = LevelDirection.middle;
			}
			else if (Building.Building.Category != DictionaryInfo.BuildingCategory.Resource && Building.Building.Type != DictionaryInfo.BuildingType.Storage)
			{
				direction = LevelDirection.right;
			}
			else
			{
				direction = LevelDirection.left;
			}
		}
		if (Building.Building != null && Building.Building.MaxLevel > 1)
		{
			_label.Init(level, direction);
		}
		else
		{
			_label.Init(-1, direction);
		}
	}

	protected void Start()
	{
		// Debug labels showing the placement id appear only when that parameter is set.
		if (CoreBase.Params.ShowPlacements)
		{
			CreatePlacementLabel();
		}
	}

	private void CreatePlacementLabel()
	{
		GameObject gameObject = UnityEngine.Object.Instantiate(Resources.Load<GameObject>("ViewPrefabs/ViewLabel/ViewLabel"));
		if (gameObject == null)
		{
			return;
		}
		gameObject.name = "placementLabel";
		gameObject.transform.parent = base.transform;
		gameObject.transform.localPosition = new Vector3(50f, -60f);
		ViewLabel component = gameObject.GetComponent<ViewLabel>();
		component.Init(Building.PlacementId, false);
	}

	private void BuildingQueueChangedHandler(UpdateTypes type, int cityId, List<string> list)
	{
		UpdateFog();
	}

	private void BuildingDestroyChangedHandler(UpdateTypes type, int cityId, List<string> list)
	{
		UpdateFog();
	}

	private void AllianceCityConstructionsChanged(List<AllianceCityBuildingData> v)
	{
		UpdateFog();
	}

	/// <summary>
	/// Every queue or destroy event re-checks this building. With nothing pending the hammer is
	/// removed and visibility restored; otherwise a hammer is created if missing. It reads
	/// Building.CityId, where BuildingProcessEffect reads the CityId field.
	/// </summary>
	private void UpdateFog()
	{
		if (Building != null)
		{
			BuildingData queueBuilding = DataHelper.GetQueueBuilding(Building.Key, Building.CityId, Building.IsAllianceBuilding);
			BuildingData destroyBuilding = DataHelper.GetDestroyBuilding(Building.Key, Building.CityId, false);
			BuildingData buildingData = queueBuilding ?? destroyBuilding;
			if (buildingData == null)
			{
				if (_buildingHammer != null)
				{
					UnityEngine.Object.Destroy(_buildingHammer);
					_buildingHammer = null;
					_animationsVisible = true;
					_effectsVisible = true;
					ToggleAnimations();
					ToggleEffects();
				}
			}
			else
			{
				BuildingProcessEffect();
			}
		}
	}

	/// <summary>
	/// Effects show only when the city-wide setting and the local flag are both on; for BuildingId
	/// 2 the pin also needs the component enabled and _pinnEnabled.
	/// </summary>
	public void ToggleEffects()
	{
		if ((bool)_effects)
		{
			_effects.gameObject.SetActive(CityView_v2.Instance.ShowEffects && _effectsVisible);
		}
		if (BuildingId == 2 && _pinnEffect != null)
		{
			_pinnEffect.gameObject.SetActive(base.enabled && _pinnEnabled && CityView_v2.Instance.ShowEffects && _effectsVisible);
		}
	}

	public void ToggleAnimations()
	{
		// Animations need the city-wide setting, the external unlock and the local flag all on.
		bool flag = CityView_v2.Instance.PlayAnimations && _animationsExternalUnlock;
		if ((bool)_animations)
		{
			_animations.gameObject.SetActive(flag && _animationsVisible);
		}
	}

	/// <summary>
	/// Stores an external lock that persists across the internal hammer and update-end toggles.
	/// </summary>
	public void ToggleAnimations(bool isActive)
	{
		_animationsExternalUnlock = isActive;
		ToggleAnimations();
	}
}
