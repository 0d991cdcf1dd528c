/*
 * Widens the inherited bottom bar to 768 units while keeping its base height, and labels its
 * action button with the common delete text.
 */
using Data;
using static Language;
using Braredex.Vikings.Server.API;

public class ContactsBottomControl : BlackListBottomControl
{
    public override Point PreferableSize
    {
        get
        {
            Point result = base.PreferableSize;
            result.X = 768;
            return result;
        }
    }

    protected override string ActionButtonText
    {
        get { return Common.Delete; }
    }
}
