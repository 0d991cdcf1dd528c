using EZData;

/// <summary>
/// A binding of one path whose value, of type T, a subclass applies to its object in its own way.
/// </summary>
public abstract class CustomBindingTemplate<T> : NguiBinding
{
    private Property _property;

    protected override void Bind()
    {
        base.Bind();
        TryFindProperty<T>(GetContext(Path), Path, out _property);
        if (_property != null)
        {
            _property.OnChange += OnChange;
        }
    }

    protected override void Unbind()
    {
        base.Unbind();
        if (_property != null)
        {
            _property.OnChange -= OnChange;
        }
        _property = null;
    }

    protected override void OnChange()
    {
        base.OnChange();
        if (_property != null)
        {
            ApplyNewValue((T)_property.GetOjectValue());
        }
    }

    protected abstract void ApplyNewValue(T newValue);
}
