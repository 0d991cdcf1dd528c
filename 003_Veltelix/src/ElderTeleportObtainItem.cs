/*
 * One line of text in the obtain list of the how-to-get content. It is set from the constructor
 * argument and exposed through a bindable property for the prefab.
 */
using EZData;
using UnityEngine;

public class ElderTeleportObtainItem : DynamicControl
{
    private readonly Property<string> _privateTextProperty = new Property<string>();

    public ElderTeleportObtainItem(string text) : base("World/ElderTeleport/ElderTeleportObtainItem")
    {
        Text = text;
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
