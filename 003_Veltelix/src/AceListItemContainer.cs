/*
 * Fixed-height row that creates its AceListItem only the first time it becomes visible and
 * afterwards just shows or hides it, so rows that are never scrolled into view never build an
 * item.
 */
using UnityEngine;

public class AceListItemContainer : VerticalLayout
{
    public AceListItemContainer(int aceId) : base(VerticalAnchor.Center, "LayoutControl")
    {
        AceId = aceId;
    }

    public override Point PreferableSize
    {
        // The height is fixed, so the scroll can lay out rows before any item exists.
        get
        {
            // 206*1 + border bottom
            return new Point(0, 220, 0);
        }
    }

    public int AceId { get; private set; }

    public void SetContentVisible(bool visible)
    {
        var child = GetChild<AceListItem>();
        if (visible)
        {
            if(child == null)
            {
                child = AddChild(IoCSetup.Resolve<AceListItem>(AceId));
            }

            child.Instance.SetActive(true);
            child.Visible = true;
            Update();
        }
        else
        {
            if(child == null)
            {
                return;
            }

            child.Instance.SetActive(false);
            child.Visible = false;
        }
    }
}
