/*
 * Wraps the counselor part of the server protocol in both directions. Each public method builds a
 * named request with RequestBuilder, adds the city id as cid (and the counselor id as csl in all
 * but GetCounselorsList), and passes it to SendAndWait. The constructor binds private handlers to
 * server notice names on the given ServerController. Each handler turns the JSON payload into
 * event data and raises one or two C# events, and does nothing when an event has no subscribers.
 * CounselorChanged collects adds and several kinds of update, while other notices raise only their
 * own narrower event.
 */
using Data;
using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Counselor;
using Braredex.Vikings.Server.API.Dictionary;
using SimpleJson;

namespace Server
{
	public class CounselorPlugin : BasePlugin
	{
		/// <summary>
		/// Raised with UpdateTypes.Add for csl.add and with UpdateTypes.Update for csl.upd,
		/// csl.mlt, csl.lvl, csl.qty and csl.skl; level and quality notices raise it on top of
		/// their own events.
		/// </summary>
		public event ParameterHandler<CounselorListEventData> CounselorsListChanged;
		public event UpdateHandler<CounselorEventData> CounselorChanged;
		public event ParameterHandler<CounselorStateType> CounselorStateChanged;
		public event ParameterHandler<CounselorEventData> CounselorLevelChanged;
		public event ParameterHandler<CounselorEventData> CounselorQualityChanged;
		public event ParameterHandler<CounselorEventData> CounselorSpellPowerChanged;
		public event ParameterHandler<CounselorEventData> CounselorActivatedChanged;
		public event ParameterHandler<CounselorEventData> CounselorArmorChanged;
		
		/// <summary>
		/// The names from here through COUNSELOR_USE_ITEM are passed to RequestBuilder.Build by the
		/// request methods; the names from COUNSELOR_LIST on are server notice names bound in the
		/// constructor.
		/// </summary>
		public const string COUNSELOR_ADD = "act.csa";
		public const string COUNSELOR_ACTIVATE = "csl.act";
		public const string COUNSELOR_UPGRADE = "csl.upg";
		public const string COUNSELOR_UPGRADE_SKILL = "act.csu";
		public const string COUNSELOR_RESET_SKILLS = "act.csd";
		public const string COUNSELOR_ADD_ARMOR = "act.caa";
		public const string COUNSELOR_REMOVE_ARMOR = "act.car";
		public const string COUNSELOR_GET_LIST = "act.cls";
		public const string COUNSELOR_USE_ITEM = "csl.itm";
		public const string COUNSELOR_LIST = "csl.lst";
		public const string COUNSELOR_ADDED = "csl.add";
		public const string COUNSELOR_UPD = "csl.upd";
		public const string COUNSELOR_LVL_UPD = "csl.lvl";
		public const string COUNSELOR_QUALITY_UPD = "csl.qty";
		public const string COUNSELOR_SKILL_UPD = "csl.skl";
		public const string COUNSELOR_SPELLPOWER_UPD = "csl.spl";
		public const string COUNSELOR_ACTIVATED =  "csl.acu";
		public const string COUNSELOR_STATE_UPD = "csl.stt";
		public const string COUNSELOR_LAST_MONSTER_ATTACK_UPD = "csl.mlt";
		public const string COUNSELOR_UPD_ARMOR = "csl.arm";
		
		public CounselorPlugin(ServerController server)
		{
			server.AddServerEventListener(COUNSELOR_LIST, CounselorsListHandler);
			server.AddServerEventListener(COUNSELOR_ACTIVATED, CounselorActivatedHandler);
			server.AddServerEventListener(COUNSELOR_ADDED, CounselorAddHandler);
			server.AddServerEventListener(COUNSELOR_UPD, CounselorUpdateHandler);
			server.AddServerEventListener(COUNSELOR_STATE_UPD, CounselorUpdateStateHandler);
			server.AddServerEventListener(COUNSELOR_LVL_UPD, CounselorLevelUpdateHandler);
			server.AddServerEventListener(COUNSELOR_QUALITY_UPD, CounselorQualityUpdateHandler);
			server.AddServerEventListener(COUNSELOR_SKILL_UPD, CounselorSkillUpdateHandler);
			server.AddServerEventListener(COUNSELOR_SPELLPOWER_UPD, CounselorSpellPowerUpdateHandler);
			// The last-monster-attack notice shares CounselorUpdateHandler, so subscribers get it
			// as an ordinary UpdateTypes.Update on CounselorChanged, with nothing to tell it apart
			// from csl.upd.
			server.AddServerEventListener(COUNSELOR_LAST_MONSTER_ATTACK_UPD, CounselorUpdateHandler);
			server.AddServerEventListener(COUNSELOR_UPD_ARMOR, CounselorArmorUpdateHandler);
		}

		public void GetCounselorsList(int cityId)
		{
			SendAndWait(RequestBuilder.Build(COUNSELOR_GET_LIST).AddParam("cid", cityId));
		}

		public void AddCounselor(int cityId, int counselorId, ObtainType obtainType)
		{
			// The enum is sent as its int value under oid, so changing ObtainType's numbering
			// changes what the server receives.
			SendAndWait(RequestBuilder.Build(COUNSELOR_ADD).AddParam("cid", cityId).AddParam("csl", counselorId).AddParam("oid", (int)obtainType));
		}

		public void ActivateCounselor(int cityId, int counselorId)
		{
			SendAndWait(RequestBuilder.Build(COUNSELOR_ACTIVATE).AddParam("cid", cityId).AddParam("csl", counselorId));
		}

		public void UpgradeCounselor(int cityId, int counselorId, ObtainType obtainType)
		{
			SendAndWait(RequestBuilder.Build(COUNSELOR_UPGRADE).AddParam("cid", cityId).AddParam("csl", counselorId).AddParam("oid", (int)obtainType));
		}

		public void UpgradeCounselorSkill(int cityId, int counselorId, int skillId)
		{
			SendAndWait(RequestBuilder.Build(COUNSELOR_UPGRADE_SKILL).AddParam("cid", cityId).AddParam("csl", counselorId).AddParam("sid", skillId));
		}

		public void ResetSkills(int cityId, int counselorId, bool money)
		{
			// The bool becomes 1 or 0 under m; for example money true sends m=1.
			SendAndWait(RequestBuilder.Build(COUNSELOR_RESET_SKILLS).AddParam("cid", cityId).AddParam("csl", counselorId).AddParam("m", money ? 1 : 0));
		}

		public void AddArmor(int cityId, int counselorId, int armorKey, int slotId)
		{
			SendAndWait(RequestBuilder.Build(COUNSELOR_ADD_ARMOR).AddParam("cid", cityId).AddParam("csl", counselorId).AddParam("akk", armorKey).AddParam("sid", slotId));
		}

		public void RemoveArmor(int cityId, int counselorId, int slotId)
		{
			SendAndWait(RequestBuilder.Build(COUNSELOR_REMOVE_ARMOR).AddParam("cid", cityId).AddParam("csl", counselorId).AddParam("sid", slotId));
		}

		public void UseCounselorItem(int cityId, int counselorId, int itemId, int count, bool money)
		{
			// count goes as c, and money is flattened to 1 or 0 as in ResetSkills.
			SendAndWait(RequestBuilder.Build(COUNSELOR_USE_ITEM).AddParam("cid", cityId).AddParam("csl", counselorId).AddParam("iid", itemId).AddParam("c", count).AddParam("m", money ? 1 : 0));
		}

		private void CounselorsListHandler(SocketEventData data)
		{
			if (CounselorsListChanged != null)
			{
				CounselorsListChanged(new CounselorListEventData(data.Data));
			}
		}

		private void CounselorActivatedHandler(SocketEventData data)
		{
			if (CounselorActivatedChanged != null)
			{
				CounselorActivatedChanged(new CounselorEventData(data.Data));
			}
		}

		private void CounselorAddHandler(SocketEventData data)
		{
			if (CounselorChanged != null)
			{
				CounselorChanged(UpdateTypes.Add, new CounselorEventData(data.Data));
			}
		}

		private void CounselorUpdateHandler(SocketEventData data)
		{
			if (CounselorChanged != null)
			{
				CounselorChanged(UpdateTypes.Update, new CounselorEventData(data.Data));
			}
		}

		private void CounselorUpdateStateHandler(SocketEventData data)
		{
			if (CounselorStateChanged != null)
			{
				// This notice carries no counselor object: only the integer under key s is read
				// and cast to CounselorStateType, and an int-to-enum cast does not check the
				// range, so an unknown number arrives as an undefined enum value.
				CounselorStateChanged((CounselorStateType) data.Data["s"].AsInt);
			}
		}

		private void CounselorLevelUpdateHandler(SocketEventData data)
		{
			// Each event gets its own CounselorEventData parsed from the same payload, and the
			// specific level event fires before the general CounselorChanged.
			if (CounselorLevelChanged != null)
			{
				CounselorLevelChanged(new CounselorEventData(data.Data));
			}
			if (CounselorChanged != null)
			{
				CounselorChanged(UpdateTypes.Update, new CounselorEventData(data.Data));
			}
		}

		private void CounselorQualityUpdateHandler(SocketEventData data)
		{
			if (CounselorQualityChanged != null)
			{
				CounselorQualityChanged(new CounselorEventData(data.Data));
			}
			if (CounselorChanged != null)
			{
				CounselorChanged(UpdateTypes.Update, new CounselorEventData(data.Data));
			}
		}

		/// <summary>
		/// Unlike level and quality, a spell power notice raises only its own event and never
		/// reaches CounselorChanged.
		/// </summary>
		private void CounselorSpellPowerUpdateHandler(SocketEventData data)
		{
			if (CounselorSpellPowerChanged != null)
			{
				CounselorSpellPowerChanged(new CounselorEventData(data.Data));
			}
		}

		/// <summary>
		/// Skill notices have no dedicated event; they reach subscribers only as an Update on
		/// CounselorChanged.
		/// </summary>
		private void CounselorSkillUpdateHandler(SocketEventData data)
		{
			if (CounselorChanged != null)
			{
				CounselorChanged(UpdateTypes.Update, new CounselorEventData(data.Data));
			}
		}

		private void CounselorArmorUpdateHandler(SocketEventData data)
		{
			// Armor notices raise only CounselorArmorChanged, not CounselorChanged.
			if (CounselorArmorChanged != null)
			{
				CounselorArmorChanged(new CounselorEventData(data.Data));
			}
		}
	}
}
