/*
 * Input field that clears its text whenever it gains selection.
 */
using global::System;
using global::UnityEngine;

/// <summary>
/// Basic integer field.
/// </summary>
[RequireComponent(typeof(UILabelBase))]
[AddComponentMenu("NGUI/UI/Input Field Integer")]
public class UIInputInteger : UIInputBase
{
	protected override void OnSelect(bool select)
	{
		if (select)
			this.value = string.Empty;
		base.OnSelect(select);
		// Cleared a second time so that any text set during base.OnSelect is discarded.
		if (select)
			this.value = string.Empty;
	}
}
