/*
 * A text block for the confirm dialog. Its Text is held in a bindable property that the prefab
 * displays, and a subclass may supply its own prefab path.
 */
using EZData;

public class ElderTeleportConfirmMessage : DynamicControl
{
    private readonly Property<string> _privateTextProperty = new Property<string>();

    /// <summary>
    /// A null prefab falls back to the default message block. The alert subclass passes its own
    /// path instead.
    /// </summary>
    public ElderTeleportConfirmMessage(string message, string prefab = null) : base(prefab ?? "World/ElderTeleport/ConfirmDialog/ElderTeleportConfirmMessageBlock")
    {
        Text = message;
    }

    public Property<string> TextProperty
    {
        get
        {
            return _privateTextProperty;
        }
    }

    public string Text
    {
        get
        {
            return TextProperty.GetValue();
        }
        set
        {
            TextProperty.SetValue(value);
        }
    }
}
