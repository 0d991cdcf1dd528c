/// <summary>
/// The vertical list of a panel's content. Sticked (the default) brings it back to the top when it is
/// emptied (a rebuild); the layout keeps the position.
/// </summary>
public class Scroll : ListBox
{
    public Scroll() : base("Scroll")
    {
        Sticked = true;
    }

    /// <summary>
    /// True: emptying the list returns it to its top. False: the list keeps its position.
    /// </summary>
    public bool Sticked { get; set; }

    /// <summary>
    /// How far the list is scrolled from its top.
    /// </summary>
    public int AbsoluteYOffset
    {
        get { return ScrollAbsolutePosition; }
    }

    public override void RemoveChild(DynamicControl control)
    {
        base.RemoveChild(control);
        if (Sticked && ChildCount == 0)
        {
            ScrollToPosition(0);
        }
    }

    /// <summary>
    /// Puts the position back in range after the content changed.
    /// </summary>
    public void UpdatePosition()
    {
        ScrollToPosition(ScrollAbsolutePosition);
    }

    public void ScrollToItem(int index)
    {
        ShowItem(index);
    }
}
