/// <summary>
/// Base for dialog parts with flexible width. Changing Visible makes the parent panel run Update so
/// layout follows, while setting the same value does nothing.
/// </summary>
public class DialogControl : DynamicControl
{
    protected DialogControl(string prefabName = null) : base(prefabName)
    {
        IsFlexibleWidth = true;
    }
    
    public override bool Visible
    {
        set
        {
            if (base.Visible == value)
            {
                return;
            }

            base.Visible = value;

            var parentPanel = ParentPanel;
            if (parentPanel != null)
            {
                parentPanel.Update();
            }
        }
    }
}
