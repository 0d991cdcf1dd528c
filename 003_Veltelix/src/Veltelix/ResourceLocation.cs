/*
 * Resource location item on the sentinel search prefab that prefixes its title with NGUI color
 * tags. The user's own name and non-friends share one tag, friends get another, and uncaptured
 * locations a third; the attack button uses the common attack text.
 */
using Data;

namespace Veltelix
{
    public class ResourceLocation : global::ResourceLocation
    {
        #region Constructors

        public ResourceLocation(WorldLocationData worldLocationData, string prefab = "BuildingsPanel/Sentinel/SearchTab/Item/Locations/ResourceLocation") : base(worldLocationData, prefab)
        {
        }
        #endregion

        #region Methods

        protected override void UpdateMyUserNameTitle()
        {
            Title = "[c10000]" + CoreBase.Game.User.Name;
        }

        protected override void UpdateUserNameTitle(string userName, bool isFriend)
        {
            Title = (isFriend ? "[2b5600]" : "[c10000]") + userName;
        }

        protected override void UpdateLocationTitle()
        {
            Title = "[52280a]" + Language.WatchTower_Dialog.LocationNotCaptured;
        }

        protected override string GetAttackBtnText()
        {
            return Language.Common.ToAttack;
        }
        #endregion
    }
}
