/*
 * Passes 50 to the base stats contact block and always hides the unblock contact close button.
 */
using Data;
using Braredex.Vikings.Server.API.Dictionary;


namespace Veltelix
{
    public class StatsContactBlock : global::StatsContactBlock
    {
        public StatsContactBlock() : base(50)
        {
        }

        public override bool UnblockContactCloseButtonVisible
        {
            get { return false; }
        }
    }
}
