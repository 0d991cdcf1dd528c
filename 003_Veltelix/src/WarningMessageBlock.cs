/*
 * Warning text block built from a prefab. Its text is given at construction and kept in a bindable
 * EZData property for the view, with a plain string wrapper over it.
 */
using UnityEngine;

public class WarningMessageBlock : DynamicControl
{
    private readonly EZData.Property<string> _privateTextProperty = new EZData.Property<string>();
    
    public WarningMessageBlock(string text) : base("Common/WarningTextMessageBlock")
    {
        Text = text;
    }
    
    public EZData.Property<string> TextProperty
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
