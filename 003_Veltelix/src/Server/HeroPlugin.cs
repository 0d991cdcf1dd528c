/*
 * Connects the hero screens to the game server in both directions. The constructor registers one
 * listener per incoming message code. Each listener wraps the payload in a data object and raises
 * a public event, tagged Add, Update or Remove where the event carries an update type. Several
 * codes end in the same event: add, rename, level, state and last-monster messages all reach
 * HeroChanged. The public methods go the other way, building a request from an action code plus
 * named parameters and handing it to SendAndWait.
 */
using System.Collections.Generic;
using Data;
using Braredex.Vikings.Server.API;
using SimpleJson;
using UnityEngine;

namespace Server
{
    public class HeroPlugin : BasePlugin
    {
        #region Events

        /// <summary>
        /// Raised with Add for a new hero and with Update for rename, level, state and
        /// last-monster-attack messages, each time carrying a fresh HeroEventData built from the
        /// payload.
        /// </summary>
        public event UpdateHandler<HeroEventData> HeroChanged;
        /// <summary>
        /// Carries every fantom message: Add for a new fantom, Update from both fantom update
        /// codes, and Remove.
        /// </summary>
        public event UpdateHandler<FantomData> HeroFantomChanged;
        public event UpdateHandler<HeroEventData> HeroLevelChanged;
        public event UpdateHandler<HeroEventData> HeroArmorChanged;
        /// <summary>
        /// Parameter events like this one carry no update type, only the parsed payload.
        /// </summary>
        public event ParameterHandler<HeroEventData> HeroSpellPowerChanged;
        public event UpdateHandler<HeroSetEventData> HeroSetChanged;
        public event ParameterHandler<HeroSetEventData> HeroSetUpdatePointsChanged;
        public event ParameterHandler<HeroSetEventData> HeroSetUpdateSelectedSlotChanged;
        /// <summary>
        /// Raised once per skin id, both for each entry of a full skin list and for a single added
        /// skin, so subscribers cannot tell the two sources apart.
        /// </summary>
        public event ParameterHandler<int> HeroAddAvailableSkin;

        public const string HERO_ADD = "her.add";
        public const string HERO_PRF = "her.prf";
        /// <summary>
        /// Shares its handler with HER_STATE_UPD, so both codes raise HeroLevelChanged and
        /// HeroChanged.
        /// </summary>
        public const string HERO_UPD = "her.lvl";

        public const string HER_STATE_UPD = "her.stt";

        public const string HERO_ARMOR_UPD = "her.arm";

        public const string SUCCESS_HERO_RENAME = "act.hrn";
        public const string HERO_UPGRADE_SKILL = "act.hru";

        public const string HERO_SPELLPOWER_UPD = "her.spl";

        // last monster update
        public const string HERO_LAST_MONSTER_ATTACK_UPD = "her.mlt";

        // hero skin
        public const string HERO_UPD_SKIN = "act.hrs";

        //add armor to hero slot (equip)
        public const string HERO_ADD_ARMOR = "act.gaa2";

        //remove armor to hero slot (unequip)
        public const string HERO_REMOVE_ARMOR = "act.gar2";

        //resetskills
        public const string HERO_RESET_SKILLS = "act.hrr";

        // available skins
        public const string HERO_AVAILABLE_SKIN_LIST = "her.skl";
        public const string HERO_AVAILABLE_SKIN_ADD = "her.ska";

        #endregion

        #region fantoms

        // user get fantom
        public const string HERO_FANTOM_ADD = "fnm.add";
        // eg auto reinforcements fantom
        public const string HERO_FANTOM_UPDATE = "fnt.upd";
        // user update fantom state (changed stats percent)
        public const string HERO_FANTOM_UPDATE_STATE = "fnm.upd";
        // fantom removed
        public const string HERO_FANTOM_DELETE = "fnm.del";

        /// <summary>
        /// Wraps the whole payload with this message's receive time and raises Remove. The payload
        /// is parsed only when someone is subscribed, and every handler in this class follows that
        /// pattern.
        /// </summary>
        private void HeroFantomDeleteHandler(SocketEventData data)
        {
            if (HeroFantomChanged != null)
                HeroFantomChanged(UpdateTypes.Remove, new FantomData(data.Data, data.ReceiveTime));
        }

        private void HeroFantomUpdateStateHandler(SocketEventData data)
        {
            if (HeroFantomChanged != null)
            {
                // The hero's current fantom supplies the time stamp, so a state change keeps the
                // time of the earlier receipt, and the message's own time is used only when there
                // is no current fantom. CurrentCity and its Hero are dereferenced without checks,
                // so both must exist when this code arrives.
                FantomData oldData = CoreBase.Game.User.CurrentCity.Hero.FantomData;
                HeroFantomChanged(UpdateTypes.Update, new FantomData(data.Data, oldData != null ? oldData.ReceiveTime : data.ReceiveTime));
            }
        }

        private void HeroFantomUpdateHandler(SocketEventData data)
        {
            if (HeroFantomChanged != null)
                HeroFantomChanged(UpdateTypes.Update, new FantomData(data.Data, data.ReceiveTime));
        }
        
        private void HeroFantomAddHandler(SocketEventData data)
        {
            // Only the first element of the fnm array becomes a fantom; any further elements in
            // the same message are not raised.
            if (HeroFantomChanged != null)
                HeroFantomChanged(UpdateTypes.Add, new FantomData(data.Data["fnm"][0], data.ReceiveTime));
        }
        #endregion

        /// <summary>
        /// The set codes are constants declared further down, and being const they are usable here
        /// regardless of position. Each code maps to one handler except HeroUpdateHandler, which is
        /// registered for two codes.
        /// </summary>
        public HeroPlugin(ServerController server) : base(server)
        {
            Server.AddServerEventListener(HERO_ADD, HeroAddHandler);
            Server.AddServerEventListener(HERO_UPD, HeroUpdateHandler);
            Server.AddServerEventListener(HER_STATE_UPD, HeroUpdateHandler);
            Server.AddServerEventListener(HERO_PRF, HeroRenameHandler);
            Server.AddServerEventListener(HERO_ARMOR_UPD, HeroArmorUpdate);
            Server.AddServerEventListener(HERO_SPELLPOWER_UPD, HeroSpellPowerUpdate);
            Server.AddServerEventListener(HERO_LAST_MONSTER_ATTACK_UPD, HeroMonsterLastAttackUpdate);

            Server.AddServerEventListener(HERO_FANTOM_ADD, HeroFantomAddHandler);
            Server.AddServerEventListener(HERO_FANTOM_UPDATE, HeroFantomUpdateHandler);
            Server.AddServerEventListener(HERO_FANTOM_UPDATE_STATE, HeroFantomUpdateStateHandler);
            Server.AddServerEventListener(HERO_FANTOM_DELETE, HeroFantomDeleteHandler);

            Server.AddServerEventListener(HERO_SET_ADD, HeroSetAddHandler);
            Server.AddServerEventListener(HERO_SET_DELETE, HeroSetDeleteHandler);
            Server.AddServerEventListener(HERO_SET_UPDATE, HeroSetUpdateHandler);
            Server.AddServerEventListener(HERO_SET_UPDATE_POINTS, HeroSetUpdatePointsHandler);
            Server.AddServerEventListener(HERO_SET_UPDATE_SELECTED_SLOT, HeroSetUpdateSelectedSlotHandler);

            Server.AddServerEventListener(HERO_AVAILABLE_SKIN_LIST, HeroAvailableSkinList);
            Server.AddServerEventListener(HERO_AVAILABLE_SKIN_ADD, HeroAvailableSkinAdd);
        }

        /// <summary>
        /// Last-monster-attack data has no event of its own and goes out as a general hero Update.
        /// </summary>
        void HeroMonsterLastAttackUpdate(SocketEventData data)
        {
            if (HeroChanged != null)
                HeroChanged(UpdateTypes.Update, new HeroEventData(data.Data));
        }

        private void HeroRenameHandler(SocketEventData data)
        {
            if (HeroChanged != null)
                HeroChanged(UpdateTypes.Update, new HeroEventData(data.Data));
        }

        public void RenameHero(int cityId, string name, bool money)
        {
            // The money flag is sent as 1 or 0, the same encoding used by UpdateSkin, ResetSkills
            // and ActivateSet.
            SendAndWait(RequestBuilder.Build(SUCCESS_HERO_RENAME)
                .AddParam("cid", cityId)
                .AddParam("n", name)
                .AddParam("m", money ? 1 : 0)
            );
        }

        /// <summary>
        /// Skill upgrades carry no money flag, only the city and the skill id.
        /// </summary>
        public void UpgradeHeroSkill(int cityId, int skillId)
        {
            SendAndWait(RequestBuilder.Build(HERO_UPGRADE_SKILL)
                .AddParam("cid", cityId)
                .AddParam("sid", skillId));
        }

        private void HeroUpdateHandler(SocketEventData data)
        {
            // One HeroEventData instance is shared by both events, and level subscribers are
            // called before general hero subscribers.
            HeroEventData heroData = new HeroEventData(data.Data);

            if (HeroLevelChanged != null)
                HeroLevelChanged(UpdateTypes.Update, heroData);

            if (HeroChanged != null)
                HeroChanged(UpdateTypes.Update, heroData);
        }

        private void HeroAddHandler(SocketEventData data)
        {
            if (HeroChanged != null)
                HeroChanged(UpdateTypes.Add, new HeroEventData(data.Data));
        }

        private void HeroArmorUpdate(SocketEventData data)
        {
            if (HeroArmorChanged != null)
                HeroArmorChanged(UpdateTypes.Update, new HeroEventData(data.Data));
        }

        private void HeroSpellPowerUpdate(SocketEventData data)
        {
            if (HeroSpellPowerChanged != null)
                HeroSpellPowerChanged(new HeroEventData(data.Data));
        }

        private void HeroAvailableSkinList(SocketEventData data)
        {
            if (HeroAddAvailableSkin == null)
                return;

            // When the sk field yields no array, nothing is raised. Otherwise each element's sid
            // is read as an int and raised separately, so a list of three skins raises the event
            // three times.
            JSONArray skins = data.Data["sk"].AsArray;
            if (skins == null)
                return;

            foreach (JSONNode skin in skins)
                HeroAddAvailableSkin(skin["sid"].AsInt);
        }

        /// <summary>
        /// Single-skin messages carry sid at the top level of the payload rather than inside an sk
        /// array.
        /// </summary>
        private void HeroAvailableSkinAdd(SocketEventData data)
        {
            if (HeroAddAvailableSkin == null)
                return;

            HeroAddAvailableSkin(data.Data["sid"].AsInt);
        }

        public void UpdateSkin(int cityId, int skinId, HeroSexType heroSex, bool forMoney)
        {
            // The hero sex enum travels as its integer value under hid.
            SendAndWait(RequestBuilder.Build(HERO_UPD_SKIN)
                .AddParam("cid", cityId)
                .AddParam("sid", skinId)
                .AddParam("hid", (int)heroSex)
                .AddParam("m", forMoney ? 1 : 0));
        }

        public void AddArmor(int cityId, int armorKey, int slotId)
        {
            // Equip names the armour by key and the target slot, while RemoveArmor below needs
            // only the slot.
            SendAndWait(RequestBuilder.Build(HERO_ADD_ARMOR)
                .AddParam("cid", cityId)
                .AddParam("akk", armorKey)
                .AddParam("sid", slotId)
            );
        }

        public void RemoveArmor(int cityId, int slotId)
        {
            SendAndWait(RequestBuilder.Build(HERO_REMOVE_ARMOR)
                .AddParam("cid", cityId)
                .AddParam("sid", slotId)
            );
        }

        public void ResetSkills(int cityId, bool forMoney)
        {
            // The request names no skills, only the city and the money flag.
            SendAndWait(RequestBuilder.Build(HERO_RESET_SKILLS)
                .AddParam("cid", cityId)
                .AddParam("m", forMoney ? 1 : 0)
            );
        }

        #region sets eventhandlers

        public const string HERO_SET_ADD = "set.add";
        public const string HERO_SET_DELETE = "set.del";
        public const string HERO_SET_UPDATE = "set.upd";
        public const string HERO_SET_UPDATE_POINTS = "set.upp";
        public const string HERO_SET_UPDATE_SELECTED_SLOT = "set.ups";

        /// <summary>
        /// Set events receive the whole SocketEventData rather than its Data node, unlike the hero
        /// events above.
        /// </summary>
        private void HeroSetAddHandler(SocketEventData data)
        {
            if (HeroSetChanged != null)
                HeroSetChanged(UpdateTypes.Add, new HeroSetEventData(data));
        }

        private void HeroSetDeleteHandler(SocketEventData data)
        {
            if (HeroSetChanged != null)
                HeroSetChanged(UpdateTypes.Remove, new HeroSetEventData(data));
        }

        private void HeroSetUpdateHandler(SocketEventData data)
        {
            if (HeroSetChanged != null)
                HeroSetChanged(UpdateTypes.Update, new HeroSetEventData(data));
        }

        /// <summary>
        /// Points and selected-slot changes bypass HeroSetChanged and go to their own parameter
        /// events without an update type.
        /// </summary>
        private void HeroSetUpdatePointsHandler(SocketEventData data)
        {
            if (HeroSetUpdatePointsChanged != null)
                HeroSetUpdatePointsChanged(new HeroSetEventData(data));
        }

        private void HeroSetUpdateSelectedSlotHandler(SocketEventData data)
        {
            if (HeroSetUpdateSelectedSlotChanged != null)
                HeroSetUpdateSelectedSlotChanged(new HeroSetEventData(data));
        }

        #endregion

        #region set requests

        public const string HERO_CREATE_SET = "act.sec";
        public const string HERO_ACTIVATE_SET = "act.sea";
        public const string HERO_UPDATE_SET_NAME = "act.sen";
        public const string HERO_DELETE_SET = "act.sed";
        public const string HERO_SET_RESAVE = "act.seu";

        /// <summary>
        /// create set request
        /// </summary>
        public void CreateSet(int cityId, int setId, string setName)
        {
            // Create, rename, delete and re-save requests all identify the set by sid within city
            // cid. Only ActivateSet adds a money flag, and only create and rename send a name.
            SendAndWait(RequestBuilder.Build(HERO_CREATE_SET)
                .AddParam("cid", cityId)
                .AddParam("sid", setId)
                .AddParam("n", setName)
            );
        }

        /// <summary>
        /// activate set request
        /// </summary>
        public void ActivateSet(int cityId, int setId, bool forMoney)
        {
            SendAndWait(RequestBuilder.Build(HERO_ACTIVATE_SET)
                .AddParam("cid", cityId)
                .AddParam("sid", setId)
                .AddParam("m", forMoney? 1 : 0)
            );
        }

        /// <summary>
        /// update set name request
        /// </summary>
        public void UpdateSetName(int cityId, int setId, string setName)
        {
            SendAndWait(RequestBuilder.Build(HERO_UPDATE_SET_NAME)
                .AddParam("cid", cityId)
                .AddParam("sid", setId)
                .AddParam("n", setName)
            );
        }

        /// <summary>
        /// delete set request
        /// </summary>
        public void DeleteSet(int cityId, int setId)
        {
            SendAndWait(RequestBuilder.Build(HERO_DELETE_SET)
                .AddParam("cid", cityId)
                .AddParam("sid", setId)
            );
        }

        /// <summary>
        /// re-save set request
        /// </summary>
        public void ResaveSet(int cityId, int setId)
        {
            SendAndWait(RequestBuilder.Build(HERO_SET_RESAVE)
                .AddParam("cid", cityId)
                .AddParam("sid", setId)
            );
        }

        #endregion
    }
}
