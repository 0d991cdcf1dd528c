using EZData;
using UnityEngine;

/// <summary>
/// Hands a component of this object to the context: the property at the path (of type T) holds
/// the component while the binding is bound.
/// </summary>
public class ComponentBinding<T> : NguiBinding where T : Component
{
    private Property _property;

    protected override void Bind()
    {
        base.Bind();
        if (TryFindProperty<T>(GetContext(Path), Path, out _property))
        {
            _property.SetObjectValue(GetComponent<T>());
        }
    }

    protected override void Unbind()
    {
        base.Unbind();
        // The context lets go of the component, unless another one was set meanwhile.
        if (_property != null && ReferenceEquals(_property.GetOjectValue(), GetComponent<T>()))
        {
            _property.SetObjectValue(null);
        }
        _property = null;
    }
}
