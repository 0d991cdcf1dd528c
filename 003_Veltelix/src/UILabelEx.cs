/*
 * Defines a data record for one symbol's character, color, link, wrap flags and layout, and a
 * label component that adds nothing to its base.
 */
using UnityEngine;

public struct UISymbolInfo
{
    public int Character;
    public int OriginTextPosition;
    public bool TintColor;
    public int Alpha;
    public Color32 Color;
    public string Url;
    public Point Coord;
    public bool CanWrap;
    public bool AutoWrap;
    public bool CanSelect;
    public bool AdvancedSpace;
    public bool IsSpace;
    public int Space;
    public UISymbolOptions Options;
    public Vector2 Position;
    public NGUIText.GlyphInfo Glyph;
    public int OriginalCharacter;
    public bool IsHidden;

    public bool HasOption(UISymbolOptions option)
    {
        // A combined flag argument returns true if any one of its bits is set, not only when all
        // are.
        return (Options & option) != 0;
    }
}

[ExecuteInEditMode]
[AddComponentMenu("NGUI/UI/NGUI LabelEx")]
public class UILabelEx : UILabelBase
{
}
