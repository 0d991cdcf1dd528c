/*
 * Visible columns get a user details block with horizontal relocation; hidden columns get an empty
 * block with 0.
 */
namespace Veltelix
{
    public class ReportMailDetailsInformation : global::ReportMailDetailsInformation
    {
        public ReportMailDetailsInformation(Data.ReportMailData mail)
            : base(mail)
        {
        }

        protected override DynamicControl CreateColumn(DynamicControl layout, bool isVisible, bool isVictory, bool isLeft)
        {
            // The empty block's flag is true when isLeft equals IsAttackerMine, e.g. left and mine
            // give !(true^true)=true.
            return isVisible
                ? layout.AddChild<DynamicControl>(new UserDetailsBlock(isVictory, isLeft, horizontalRelocation: true))
                : layout.AddChild(new ReportMailEmptyBlock(!(isLeft ^ _mail.IsAttackerMine), 0));
        }
    }
}
