/*
 * Gives world-map city titles a colour prefix that depends on the relation to the viewer, and sets
 * the attack button's text. The overrides replace the base class versions.
 */
using Data;
using Braredex.Vikings.Server.API;
using UnityEngine;

using Braredex.Vikings.Server.API.Dictionary;

namespace Veltelix
{
    public class CityLocation : global::CityLocation 
    {
        public CityLocation(WorldLocationData worldLocationData)
            :base (worldLocationData)
        {
        }

        /// <summary>
        /// Bracketed colour tags are put in front of the owner's user name to form Title.
        /// </summary>
        private const string FRIEND_COLOR = "[2b5600]";
        private const string ENEMY_COLOR = "[c10000]";
        private const string KVK_COLOR = "[fff000]";

        protected override void UpdateTitle(bool isFriend)
        {
            Title = (isFriend ? FRIEND_COLOR : ENEMY_COLOR) + WorldLocationData.Data.User.Name; 
        }

        protected override void UpdateTitle(SentinelLocation.LocationState state)
        {
            // Only the friend state and the KvK-ignore state get their own colour; every other
            // state uses the enemy colour.
            switch (state)
            {
                case SentinelLocation.LocationState.FriendFriendState:
                    Title = FRIEND_COLOR + WorldLocationData.Data.User.Name;
                    break;
                case SentinelLocation.LocationState.KvKIgnore:
                    Title = KVK_COLOR + WorldLocationData.Data.User.Name;
                    break;
                default:
                    Title = ENEMY_COLOR + WorldLocationData.Data.User.Name;
                    break;
            }
        }

        protected override string GetAttackBtnText()
        {
            return Language.Common.ToAttack;
        }
    }
}
