using System;

/// <summary>
/// Names the prefab a control class is built from, for the tools that list the controls with
/// their prefabs.
/// </summary>
[AttributeUsage(AttributeTargets.Class, Inherited = false)]
public class MixInformationAttribute : Attribute
{
    public MixInformationAttribute(string prefab)
    {
        Prefab = prefab;
    }

    public string Prefab { get; private set; }
}
