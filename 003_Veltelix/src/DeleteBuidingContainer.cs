/*
 * Abstract fixed-size container on a dialog backdrop prefab; it sets a horizontal layout before
 * running base control creation.
 */
using UnityEngine;

public abstract class DeleteBuidingContainer : FixedSizeDynamicContent
{
    protected DeleteBuidingContainer(Point size) : base("EnemyPlayerPanel/Modal/DialogBack", size) { }

    protected override void CreateControls()
    {
        _layoutType = LayoutType.Horizontal;
        base.CreateControls();
    }
}
