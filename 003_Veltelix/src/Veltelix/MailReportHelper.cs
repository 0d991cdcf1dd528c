/*
 * Creates empty report blocks with 93 as the second argument.
 */
namespace Veltelix
{
    public class MailReportHelper : global::MailReportHelper
    {
        public override DynamicControl CreateEmptyBlock(bool isAttackerMine)
        {
            return new ReportMailEmptyBlock(isAttackerMine, 93);
        }
    }
}
