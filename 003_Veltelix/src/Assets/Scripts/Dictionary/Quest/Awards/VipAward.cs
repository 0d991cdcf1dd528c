/*
 * Award for VIP points. It passes "vipPoints" to the base award constructor and takes its
 * description and icon from bank text and client settings.
 */
using SimpleJson;

namespace Assets.Scripts.Dictionary.Quest.Awards
{
    public class VipAward : DictionaryInfo.AwardBase
    {
        public VipAward(JSONNode data) : base(data, "vipPoints") {}

        public override string GetLocalizedDescription()
        {
            return Language.Bank_Dialog.VipPoints;
        }

        public override string GetIconPath()
        {
            return CoreBase.Game.Dictionary.ClientSettings.VipPointsIconPath;
        }
    }
}
