/*
 * Send resource block for either an alliance member or a resource recipient, using the common Max
 * text as its maximum title.
 */
using Data;

namespace Veltelix
{
    public class SendResourceBlock : global::SendResourceBlock
    {
        public SendResourceBlock(AllianceMemberData allianceMember)
            : base(allianceMember)
        {
        }

        public SendResourceBlock(ResourceRecipientData resourceRecipient)
            : base(resourceRecipient)
        {
        }

        protected override void SetMaximumTile()
        {
            MaximumTitle = Language.Common.Max;
        }
    }
}
