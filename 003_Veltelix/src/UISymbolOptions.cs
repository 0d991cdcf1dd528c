using System;

/// <summary>
/// Flags of one laid-out symbol of a label.
/// </summary>
[Flags]
public enum UISymbolOptions
{
	None = 0
}
