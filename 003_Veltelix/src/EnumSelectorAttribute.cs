using System;

/// <summary>
/// Marks an enum field set in the editor to be picked from a searchable list of its values.
/// </summary>
[AttributeUsage(AttributeTargets.Field)]
public class EnumSelectorAttribute : Attribute
{
}
