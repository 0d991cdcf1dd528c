using EZData;

/// <summary>
/// A screen element of the scene (a bar, a widget, a full-screen layer) built once by the root
/// UI context: its bound Visible flag shows or hides it, and Init runs once the game objects are
/// there.
/// </summary>
public class Control : Context
{
    private readonly Property<bool> _privateVisibleProperty = new Property<bool>();

    public Control()
    {
        VisibleProperty.OnChange += FireVisibleChanged;
    }

    /// <summary>
    /// Fires on every change of the bound Visible flag.
    /// </summary>
    public event EmptyHandler VisibleChanged;

    public Property<bool> VisibleProperty
    {
        get { return _privateVisibleProperty; }
    }

    public virtual bool Visible
    {
        get { return VisibleProperty.GetValue(); }
        set
        {
            if (Visible == value)
            {
                return;
            }
            VisibleProperty.SetValue(value);
            if (value)
            {
                Showed();
            }
            else
            {
                Hided();
            }
        }
    }

    public bool IsInitialized { get; private set; }

    /// <summary>
    /// Runs once, after the scene is loaded.
    /// </summary>
    public virtual void Init()
    {
        IsInitialized = true;
    }

    protected virtual void Showed()
    {
    }

    protected virtual void Hided()
    {
    }

    protected static void Destroy(UnityEngine.Object obj)
    {
        if (obj != null)
        {
            UnityEngine.Object.Destroy(obj);
        }
    }

    private void FireVisibleChanged()
    {
        if (VisibleChanged != null)
        {
            VisibleChanged();
        }
    }
}
