/*
 * Creates one copy of a linked object as a child of this object, in Awake or in Start as _trigger
 * selects. The copy's local position, rotation and scale are reset so it sits at the parent's
 * origin with no offset.
 */
using UnityEngine;

public class GameObjectInstantiator : MonoBehaviour
{
    public enum Trigger
    {
        OnAwake,
        OnStart
    }

    [SerializeField] private GameObject _linkToGameObject;
    [SerializeField] private Trigger _trigger;

    private GameObject _instance;

    private void Awake()
    {
        if (_trigger == Trigger.OnAwake)
        {
            CreateInstance();
        }
    }

    private void Start()
    {
        if (_trigger == Trigger.OnStart)
        {
            CreateInstance();
        }
    }

    private void CreateInstance()
    {
        // Creation happens at most once and is skipped when no source is linked. Unity's bool
        // conversion treats destroyed objects as missing.
        if (_instance || !_linkToGameObject)
        {
            return;
        }

        _instance = Instantiate(_linkToGameObject);

        Transform _instanceTransform = _instance.transform;
        // SetParent with the default argument keeps the world pose, so the local transform values
        // are reset afterwards.
        _instanceTransform.SetParent(transform);
        _instanceTransform.localPosition = Vector3.zero;
        _instanceTransform.localScale = Vector3.one;
        _instanceTransform.localRotation = Quaternion.identity;
    }
}
