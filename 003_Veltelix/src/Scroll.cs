/// <summary>
/// The vertical list of a panel's content. Sticked (the default) brings it back to the top on each
/// layout; the position can be saved in the panel's data under a key and restored after a rebuild.
/// </summary>
public class Scroll : ListBox
{
    private const string PositionKey = "scrollPosition";

    public Scroll() : base("Scroll")
    {
        Sticked = true;
    }

    /// <summary>
    /// True: each layout returns the list to its top. False: the list keeps its position.
    /// </summary>
    public bool Sticked { get; set; }

    /// <summary>
    /// How far the list is scrolled from its top.
    /// </summary>
    public int AbsoluteYOffset
    {
        get { return ScrollAbsolutePosition; }
    }

    protected override void UpdateVerticalLayout()
    {
        base.UpdateVerticalLayout();
        if (Sticked)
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

    public void SavePosition(string key = "")
    {
        if (Data != null)
        {
            Data.Set(PositionKey + key, ScrollAbsolutePosition);
        }
    }

    /// <summary>
    /// Scrolls to the saved position, if there is one.
    /// </summary>
    public void RestorePosition(string key = "")
    {
        if (Data != null && Data.Contain(PositionKey + key))
        {
            ScrollToPosition(Data.Get<int>(PositionKey + key));
        }
    }

    public void ErasePosition(string key = "")
    {
        if (Data != null)
        {
            Data.Remove(PositionKey + key);
        }
    }
}
