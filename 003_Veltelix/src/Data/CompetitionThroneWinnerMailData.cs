/*
 * Reads the rewards of a throne competition winner mail. It carries the competition timer id,
 * present list, dignity and hero skin ids, armor entries and friend present items. Two small
 * nested readers decode the armor and friend present entries. Lists are pulled from cached
 * ArrayData wrappers and exposed through their List.
 */
using Braredex.Vikings.Server.API;
using SimpleJson;
using System.Collections.Generic;
using Braredex.Vikings.Server.API.Dictionary;

namespace Data
{
    public class CompetitionThroneWinnerMailData : BaseData
    {
        /// <summary>
        /// One armor reward: id from "aid" and a material class cast from the integer in "cls".
        /// </summary>
        public class ArmorData : BaseData
        {
            public ArmorData(JSONNode data) : base(data) { }
            public int Id
            {
                get { return GetCachedInt("aid"); }
            }

            public MaterialClassType ClassType
            {
                get { return (MaterialClassType)GetCachedInt("cls"); }
            }
        }

        /// <summary>
        /// One present for friends: item id from "iid" and quantity from "c".
        /// </summary>
        public class FriendPresentItem : BaseData
        {
            public FriendPresentItem(JSONNode data) : base(data) { }
            public int Id
            {
                get { return GetCachedInt("iid"); }
            }

            public int Count
            {
                get { return GetCachedInt("c"); }
            }
        }

        public CompetitionThroneWinnerMailData(JSONNode data)
            : base(data)
        {
        }

        public int CompetitionTimerId
        {
            get { return GetCachedInt("tid"); }
        }

        public ArrayData<PresentData> Presents
        {
            get { return GetCached<ArrayData<PresentData>>("prs"); }
        }

        public int DignityId
        {
            get { return GetCachedInt("did"); }
        }

        public int HeroSkinId
        {
            get { return GetCachedInt("sid"); }
        }

        /// <summary>
        /// Returns the List inside the cached ArrayData for "arm", so callers see the same list
        /// instance on repeated reads.
        /// </summary>
        public List<ArmorData> Armors { get { return GetCached<ArrayData<ArmorData>>("arm").List; } }

        public List<FriendPresentItem> FriendPresentItems { get { return GetCached<ArrayData<FriendPresentItem>>("fprs").List; } }
    }
}
