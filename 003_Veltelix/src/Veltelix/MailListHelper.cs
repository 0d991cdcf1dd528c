/*
 * Mail list helper that adds fixed vertical spacers: 14 units for the top border and 12 for the
 * scroll border.
 */
namespace Veltelix
{
    public class MailListHelper : IMailListHelper
    {
        public void AddTopBorder(DynamicControl layout)
        {
            layout.AddChild<SpacingControl>(new SpacingControl(0, 14));
        }

        public void AddScrollBorder(DynamicControl layout)
        {
            layout.AddChild<SpacingControl>(new SpacingControl(0, 12));
        }
    }
}
