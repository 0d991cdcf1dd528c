/*
 * Keeps reusable UI controls and preloaded prefab resources so the GUI can reuse them instead of
 * rebuilding them. A single instance is created lazily through Instance, which builds a "Pool"
 * GameObject beside the panels root. Its Awake starts PreparePool on PanelManager's coroutine
 * runner and listens for a language change. PreparePool loads the listed paths asynchronously into
 * _controlResourcePool, which GetResource reads back; without the low-memory config it then waits
 * for the language change and pre-fills a few controls. Controls are kept in one stack per type
 * name: AddControl parks and deactivates a control, GetControl pops one and calls Unpooled, and
 * Clean empties every stack.
 */
using System.Collections;
using System.Collections.Generic;
using Braredex.Vikings.Server.API.Dictionary;
using UnityEngine;
using Object = UnityEngine.Object;


public class PoolManager : MonoBehaviour
{
    /// <summary>
    /// Default cap on how many controls one type-name stack holds; once a stack has this many,
    /// AddControl cleans the incoming control instead of storing it.
    /// </summary>
    private const int MAX_POOL_COUNT = 60;

    private bool _inited;

    /// <summary>
    /// Set by LanguageChangedHandler; PreparePool polls it every frame and pre-fills controls only
    /// after it turns true.
    /// </summary>
    private bool _languageLoaded;

    /// <summary>
    /// Assigned by Create; Instance calls Create whenever this compares equal to null, which for a
    /// Unity object also covers a destroyed component.
    /// </summary>
    private static PoolManager _instance;

    /// <summary>
    /// Loaded prefabs keyed by their exact path string from ControlResourcePoolList; filled by
    /// PreparePool and read by GetResource.
    /// </summary>
    private readonly Dictionary<string, Object> _controlResourcePool = new Dictionary<string, Object>();
    /// <summary>
    /// Idle controls keyed by the short runtime type name, without namespace; AddControl keys by
    /// GetType().Name and GetControl by typeof(T).Name, so both must name the same class.
    /// </summary>
    private readonly Dictionary<string, Stack<DynamicControl>> _pool = new Dictionary<string, Stack<DynamicControl>>();

    // Список ресурсов, которые нужно загрузить в пул
    private readonly string[] ControlResourcePoolList = new string[]
    {
        /* 0 */  "Effects/CityEffects/CityEffects",
        /* 1 */  "ViewPrefabs/CellView/CellView",

        /* 2 */  "Effects/CityEffects/CityClanEffects",

        /* Тут уже не загружаются при налчии "GameConfigs.LowMemoryConfig" */
        /* 3 */  "GUI/Dynamics/Controls/ChatPanel/ChatMessage",
        /* 4 */  "GUI/Dynamics/Panels/EmptyPanel",
        /* 5 */  "GUI/Dynamics/Panels/EmptyDialogWithShading",
        /* 6 */  "GUI/Dynamics/Controls/PanelCaption",
        /* 7 */  "GUI/Dynamics/Controls/EmptyControlWithBackground",
        /* 8 */  "GUI/Dynamics/Controls/BackgroundControl",
        /* 9 */  "GUI/Dynamics/Controls/BuildingsStorePanel/BuildingsStoreItem",
        /* 10 */ "GUI/Dynamics/Controls/Blocks/Description",
        /* 11 */ "GUI/Dynamics/Controls/Blocks/Improve",
        /* 12 */ "GUI/Dynamics/Controls/Blocks/Progress",
        /* 13 */ "GUI/Dynamics/Controls/Blocks/Requirement",
        /* 14 */ "GUI/Dynamics/Controls/Blocks/RequirementItem",
        /* 15 */ "GUI/Dynamics/Controls/Blocks/Bonus",
        /* 16 */ "GUI/Dynamics/Controls/Blocks/BonusItem",
        /* 17 */ "GUI/Dynamics/Controls/BuildingsPanel/RemoveBlock",
        /* 18 */ "GUI/Dynamics/Controls/GameItem",
        /* 19 */ "GUI/Dynamics/Controls/GameItemBonus",
        /* 20 */ "GUI/Dynamics/Controls/GameItemBonusItem"
    };


    public static PoolManager Instance
    {
        get
        {
            if (_instance == null)
            {
                Create();
            }

            return _instance;
        }
    }

    public Transform Root
    {
        get
        {
            return transform;
        }
    }

    public static void Create()
    {
        var poolObject = new GameObject("Pool");
        // The pool object is parented next to the panels root, not inside it, and shifted 3000
        // units left on x, so parked controls stay out of the panel hierarchy.
        poolObject.transform.parent = PanelManager.Instance.PanelsRoot.parent;
        poolObject.transform.localPosition = new Vector3(-3000, 0);
        poolObject.transform.localScale = Vector3.one;

        // AddComponent runs Awake on the new component at once, which starts PreparePool before
        // _instance is assigned.
        _instance = poolObject.AddComponent<PoolManager>();
    }

    /// <summary>
    /// Pops every parked control and calls Clean on it; the now-empty stacks stay in the
    /// dictionary, and the resource pool is untouched.
    /// </summary>
    public void Clean()
    {
        foreach (var pool in _pool)
        {
            while (pool.Value.Count > 0)
            {
                pool.Value.Pop().Clean();
            }
        }
    }

    /// <summary>
    /// Returns true only when the control was stored; on false it was either null or has already
    /// had Clean called on it (low-memory config or full stack).
    /// </summary>
    public bool AddControl(DynamicControl control, int maxPoolCount = MAX_POOL_COUNT)
    {
        if (control == null)
        {
            return false;
        }

        // The implicit bool checks on Instance and its transform treat missing or destroyed Unity
        // objects as false; a control with no transform parent is moved under Root first.
        var controlTransform = control.Instance ? control.Instance.transform : null;
        if (controlTransform && controlTransform.parent == null)
        {
            controlTransform.parent = Root;
        }

        // Under the low-memory config nothing is pooled: every control handed in is cleaned at
        // once.
        if (CoreBase.Params.LowMemoryConfig)
        {
            control.Clean();
            return false;
        }

        var controlName = control.GetType().Name;

        if (!_pool.ContainsKey(controlName))
        {
            _pool[controlName] = new Stack<DynamicControl>();
        }

        var stack = _pool[controlName];

        // With the default cap of 60, a 61st control of the same type is cleaned and rejected
        // while the first 60 stay stored.
        if (stack.Count >= maxPoolCount)
        {
            control.Clean();
            return false;
        }

        // A control with a parent control is detached through RemoveChild; one without a parent
        // has its GameObject moved under Root.
        if (control.Parent != null)
        {
            control.Parent.RemoveChild(control);
        }
        else
        {
            control.Instance.transform.parent = Root;
        }

        // State is reset before pushing (visible, marked pooled, position and rect reset,
        // GameObject deactivated), so a control popped later starts from these values.
        control.Visible = true;
        control.Pooled();
        control.SetPositionAndRect(0, 0, -1, -1, true);
        control.Instance.SetActive(false);

        stack.Push(control);

        return true;
    }

    /// <summary>
    /// Returns null when no stack exists for typeof(T).Name, when the stack is empty, or when the
    /// popped control is not a T; callers then create their own. Only a returned control gets
    /// Unpooled.
    /// </summary>
    public T GetControl<T>() where T : DynamicControl
    {
        var controlName = typeof(T).Name;

        if (!_pool.ContainsKey(controlName))
        {
            return null;
        }

        var stack = _pool[controlName];

        var dc = stack.Count > 0 ? stack.Pop() as T : null;
        if (dc != null)
        {
            dc.Unpooled();
        }

        return dc;
    }

    /// <summary>
    /// Returns null when the path was never stored (not loaded yet, skipped under low memory, or
    /// failed to load) or when the stored object is not a T.
    /// </summary>
    public T GetResource<T>(string path) where T : Object
    {
        Object data;
        _controlResourcePool.TryGetValue(path, out data);

        return data as T;
    }

    #region MonoBehaviour

    private void Awake()
    {
        // The coroutine runs on PanelManager's instance rather than on this component.
        PanelManager.Instance.StartCoroutine(PreparePool());
        LanguageInitializer.LanguageChanged += LanguageChangedHandler;
    }

    #endregion MonoBehaviour

    #region Event handlers

    /// <summary>
    /// Unsubscribes on the first call, so only the first language change is seen.
    /// </summary>
    private void LanguageChangedHandler()
    {
        _languageLoaded = true;
        LanguageInitializer.LanguageChanged -= LanguageChangedHandler;
    }

    private IEnumerator PreparePool()
    {
        // Loading starts after a 0.1 second delay.
        yield return new WaitForSeconds( .1f );

        CoreBase.Log("PreparePool: control resources loading");

        for (var i = 0; i < ControlResourcePoolList.Length; i++)
        {
            // Under the low-memory config only the first three paths are loaded (indices 0 to 2),
            // matching the note inside the list.
            if (CoreBase.Params.LowMemoryConfig && i >= 3)
            {
                break;
            }

            var path = ControlResourcePoolList[i];
            var request = Resources.LoadAsync<GameObject>(path);

            // Yielding the request resumes the coroutine once the asynchronous load has finished.
            yield return request;

            var resource = request.asset as GameObject;

            // A path that yields no GameObject is logged and skipped, and the loop moves on to the
            // next path.
            if (!resource)
            {
                CoreBase.LogError("Invalid resource path for pool: {0}", path);
                continue;
            }

            _controlResourcePool[path] = resource;

            // One frame passes between consecutive loads.
            yield return null;
        }

        CoreBase.LogVerbose("PreparePool: resources loaded");

        // Under the low-memory config the coroutine ends here, before any control is pre-filled.
        if (CoreBase.Params.LowMemoryConfig)
        {
            CoreBase.Log("PreparePool: low memory config done");
            yield break;
        }

        // Polled once per frame; the pool is not filled until a language change has been handled.
        while (_languageLoaded == false)
        {
            yield return null;
        }

        CoreBase.LogVerbose("PreparePool: start fill pool");

        {
            // Pre-fills one PanelCaptionControl and then four BuildingsStoreItem controls, each
            // with its resource initialized and one frame apart.
            DynamicControl control = new PanelCaptionControl();
            
            control.InitializeResource();
            AddControl( control, MAX_POOL_COUNT );
                
            yield return null;


            for (var i = 0; i < 4; i++)
            {
                control = new BuildingsStoreItem();
                control.InitializeResource();
                AddControl(control, MAX_POOL_COUNT);
                yield return null;
            }
            
            yield return null;
        }

        CoreBase.Log("PreparePool: done");
    }

    #endregion Event handlers
}
