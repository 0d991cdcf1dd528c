/*
 * Adds a plain TabControl as a child of the given layout and returns it.
 */
using Data;


namespace Veltelix
{
    public class MailPanelHelper : IMailPanelHelper
    {
        public TabControl AddTabControl( DynamicControl layout )
        {
            return layout.AddChild<TabControl>( new TabControl());
        }
    }
}
