/*
 * Keeps the bound text rather than drawing it, and shows it through UITooltip when NGUI asks for a
 * tooltip; empty text shows nothing, and hiding clears the tooltip.
 */
using UnityEngine;

[System.Serializable]
[AddComponentMenu("NGUI/NData/Tooltip Binding")]
public class NguiTooltipBinding : NguiTextBinding
{
    private string _tooltipText;

    private void OnTooltip(bool show)
    {
        if (!show)
        {
            UITooltip.ShowText(null);
            return;
        }

        if (string.IsNullOrEmpty(_tooltipText))
            return;

        UITooltip.ShowText(_tooltipText);
    }

    protected override void ApplyNewValue(string newValue)
    {
        _tooltipText = newValue;
    }
}
