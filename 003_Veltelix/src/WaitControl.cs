/*
 * Animated wait circle that squares its texture to the given size, 128 by default. It stays
 * outside layout and context binding. On each layout pass it covers its parent's rect, offset
 * according to the parent's anchor.
 */
using UnityEngine;

/// <summary>
/// Анимированный кружок ожидания
/// </summary>
public class WaitControl : DynamicControl
{
    private readonly int _size;
    
    /// <summary>
    /// Size = 128
    /// </summary>
    public WaitControl() : this(128)
    {
    }
    
    /// <summary>
    /// WaitControl
    /// Анимированный кружок ожидания
    /// </summary>
    public WaitControl(int size) : base("Common/WaitControl")
    {
        IsFlexibleWidth = IsFlexibleHeight = true;
        RequireContextBinding = false;
        ExcludeFromLayout = true;
        _size = size;
    }
    
    protected override void CreateControls()
    {
        base.CreateControls();
        UITexture texture = Instance.GetComponentInChildren<UITexture>();
        if (texture == null)
            return;
        
        texture.width = _size;
        texture.height = _size;
    }
    
    protected override void CustomUpdateLayout()
    {
        int x = 0;
        UIWidget topParent = Parent.UIWidget;
        // Right-anchored parent gives x = -width. A parent that is neither right- nor
        // left-anchored gives -width/2, for example -150 for 300 wide. A left-anchored parent
        // gives 0.
        if (Helper.IsRightAnchor(topParent))
            x = -topParent.width;
        else if (!Helper.IsLeftAnchor(topParent))
            x = 0 - topParent.width / 2;
        
        // When hidden, the control is shifted 10000 units right rather than removed.
        if (!Visible)
            x += 10000;
        
        SetPositionAndRect(x, 0, topParent.width, topParent.height);
    }
}
