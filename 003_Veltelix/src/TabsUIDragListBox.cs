/*
 * Forwards press, scroll and drag input received on this object to a TabsUIListBox. Target may be
 * set on the component; otherwise the first event searches the parents for it, once, and events
 * are dropped while no target is found.
 */
using EZData;
using UnityEngine;

public class TabsUIDragListBox : MonoBehaviour
{
    public TabsUIListBox Target;

    private bool _initialized;

    private void Init()
    {
        if (Target == null)
        {
            Target = GetComponentInParent<TabsUIListBox>();
        }
        // The component is marked initialized even when no list box was found, so the search is
        // not retried.
        _initialized = true;
    }

    public void OnPress(bool p)
    {
        if (!_initialized)
        {
            Init();
        }

        if (Target == null)
        {
            return;
        }
        Target.OnPress(p);
    }

    public void OnScroll(float delta)
    {
        if (!_initialized)
        {
            Init();
        }

        if (Target == null)
        {
            return;
        }
        Target.OnScroll(delta);
    }

    public void OnDrag(Vector2 delta)
    {
        if (!_initialized)
        {
            Init();
        }

        if (Target == null)
        {
            return;
        }
        Target.OnDrag(delta);
    }
}
