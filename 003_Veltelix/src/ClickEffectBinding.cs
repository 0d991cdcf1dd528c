/*
 * Lets a data context, taken from an NguiDataContext on this object or a parent, decide the
 * pressed state. Start looks up an instance method named PressChanged by reflection. It keeps the
 * method only if it returns bool and takes exactly one bool. OnPress passes the raw press to that
 * method and stores its result as the Pressed flag. Without a valid method it uses the raw press
 * as the base class does.
 */
using System;
using System.Reflection;
using UnityEngine;

public class ClickEffectBinding : ClickEffectObject
{
    private object _context;
    private MethodInfo _pressChanged;

    protected override void Start()
    {
        // GetComponentInParent also checks this game object itself before its parents.
        NguiDataContext nguiDataContext = gameObject.GetComponentInParent<NguiDataContext>();
        if (nguiDataContext)
        {
            _context = nguiDataContext.Context;
            Type contextType = _context.GetType();
            // Both public and non-public instance methods are searched. If several overloads share
            // the name, GetMethod throws AmbiguousMatchException.
            _pressChanged = contextType.GetMethod("PressChanged",
                BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (_pressChanged != null && _pressChanged.ReturnType != typeof(bool))
            {
                Debug.LogWarningFormat("ClickEffectBinding: PressChanged return type is invalid: '{0}', '{1}'",
                    _pressChanged.ReturnType.FullName, transform.name);
                _pressChanged = null;
            }
            if (_pressChanged != null)
            {
                ParameterInfo[] parameters = _pressChanged.GetParameters();
                if (parameters.Length != 1 || parameters[0].ParameterType != typeof(bool))
                {
                    Debug.LogWarningFormat("ClickEffectBinding: PressChanged have invalid arguments: '{0}'", 
                        transform.name);
                    _pressChanged = null;
                }
            }
        }

        // The base Start runs UpdateState only after the binding has been resolved.
        base.Start();
    }

    protected override void OnPress(bool isPressed)
    {
        if (_pressChanged == null)
        {
            SetState(isPressed, EffectState.Pressed);
        }
        else
        {
            // The result is boxed. Because the return type was checked to be bool, the fallback
            // branch below covers only unexpected values.
            object result = _pressChanged.Invoke(_context, new object[] {isPressed});
            if (result is bool)
            {
                // If PressChanged returns false, the effect stays off even while the button is
                // held.
                SetState((bool)result, EffectState.Pressed);
            }
            else
            {
                SetState(isPressed, EffectState.Pressed);
            }
        }
        UpdateState();
    }
}
