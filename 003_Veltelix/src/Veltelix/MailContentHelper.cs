/*
 * Mail content helper whose top border hook adds nothing to the layout.
 */
namespace Veltelix
{
    public class MailContentHelper : IMailContentHelper
    {
        public void AddTopBorder(DynamicControl layout)
        {
        }
    }
}
