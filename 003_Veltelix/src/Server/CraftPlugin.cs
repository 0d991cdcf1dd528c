/*
 * Sends crafting and armor actions to the server and turns the server's crafting notices into C#
 * events. Each request method builds a named action with RequestBuilder, keyed by the city id cid
 * plus item keys and slots, and hands it to SendAndWait. The constructor binds each notice name to
 * a handler that wraps the payload in a typed event-data object and raises the matching event,
 * marked Add, Update, Remove or Refresh. Nothing is raised when an event has no subscribers. Armor
 * handlers parse only the arm field together with the receive time, while the other handlers pass
 * the whole SocketEventData to the event-data constructor.
 */
using System;
using Data;
using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;
using SimpleJson;

namespace Server
{
	public class CraftPlugin : BasePlugin
	{
		/// <summary>
		/// Carries all four update kinds; Refresh comes only from mat.rfr.
		/// </summary>
		public event UpdateHandler<MaterialEventData> MaterialChanged;
		public event UpdateHandler<JewelEventData> JewelChanged;
		public event UpdateHandler<JewelCraftEventData> JewelCraftChanged;
		public event UpdateHandler<RuneEventData> RuneChanged;
		public event UpdateHandler<RuneCraftEventData> RuneCraftChanged;
		public event UpdateHandler<RuneFragmentEventData> RuneFragmentChanged;
		public event UpdateHandler<CraftEventData> CraftChanged;
		/// <summary>
		/// Carries the array parsed from the payload's arm field; Remove arrives from both arm.del
		/// and act.arr.
		/// </summary>
		public event UpdateHandler<ArrayData<ArmorData>> ArmorChanged;
		/// <summary>
		/// A separate event for arm.rst that carries the whole array without an update type, so
		/// subscribers can tell a reset from an ordinary change.
		/// </summary>
		public event ParameterHandler<ArrayData<ArmorData>> ArmorReseted; 
		/// <summary>
		/// Raised as Update with CraftEventData for the replies to all three speed-up names:
		/// act.asd, act.csj and act.csr.
		/// </summary>
		public event UpdateHandler<CraftEventData> SuccessSpeedUp;
		public event UpdateHandler<JewelCraftEventData> JewelSuccessSpeedUp;
		/// <summary>
		/// Raised locally by DestroyArmor rather than by a server notice, and carries the same
		/// armorId that was sent.
		/// </summary>
		public event ParameterHandler<int> WaitingForDestroyArmor;
		
		/// <summary>
		/// The names through CRAFT_DELETE are server notice names, each bound in the constructor to
		/// an add, update, delete or refresh handler.
		/// </summary>
		public const string MATERIAL_ADD = "mat.add";
		public const string MATERIAL_UPDATE = "mat.upd";
		public const string MATERIAL_DELETE = "mat.del";
		public const string MATERIAL_REFRESH = "mat.rfr";
		public const string JEWEL_ADD = "jwr.add";
		public const string JEWEL_REMOVE = "jwr.del";
		public const string JEWEL_UPDATE = "jwr.upd";
		public const string JEWEL_CRAFT_ADD = "jct.add";
		public const string JEWEL_CRAFT_DEL = "jct.del";
		public const string JEWEL_CRAFT_UPDATE = "jct.upd";
		public const string RUNE_ADD = "run.add";
		public const string RUNE_REMOVE = "run.del";
		public const string RUNE_UPDATE = "run.upd";
		public const string RUNE_CRAFT_ADD = "rct.add";
		public const string RUNE_CRAFT_DEL = "rct.del";
		public const string RUNE_CRAFT_UPDATE = "rct.upd";
		public const string RUNE_FRAGMENT_ADD = "rft.add";
		public const string RUNE_FRAGMENT_REMOVE = "rft.del";
		public const string RUNE_FRAGMENT_UPDATE = "rft.upd";

		public const string CRAFT_ADD = "cft.add";
		public const string CRAFT_UPDATE = "cft.upd";
		public const string CRAFT_DELETE = "cft.del";

		/// <summary>
		/// The names through ARMOR_DESTROY, and the two at the end, are request names;
		/// JEWEL_CRAFT_SPEED_UP, RUNE_CRAFT_SPEED_UP, CRAFT_SPEED_UP and ARMOR_DESTROY are also
		/// registered as notice names, so a server message under the request's own name reaches a
		/// handler.
		/// </summary>
		public const string CRAFT_MATERIAL = "act.crm";
		public const string INSERT_JEWEL = "act.inj";
		public const string REMOVE_JEWEL = "act.rmj";
		public const string CRAFT_JEWEL = "act.scj";
		public const string JEWEL_CRAFT_CANCEL = "act.ccj";
		public const string JEWEL_CRAFT_SPEED_UP = "act.csj";
		public const string JEWEL_CRAFT_COMPLETE = "act.cjc";
		public const string INSERT_RUNE = "act.inr";
		public const string REMOVE_RUNE = "act.rmr";
		public const string CRAFT_RUNE = "act.scrc";
		public const string RUNE_CRAFT_CANCEL = "act.ccr";
		public const string RUNE_CRAFT_SPEED_UP = "act.csr";
		public const string RUNE_CRAFT_COMPLETE = "act.crc";
		public const string COMBINE_RUNE = "act.cbr";
		public const string CRAFT_ARMOR = "act.crs";
		public const string CRAFT_CANCEL = "act.acc";
		public const string CRAFT_SPEED_UP = "act.asd";
		public const string CRAFT_COMPLETE = "act.acm";
		public const string ARMOR_DESTROY = "act.arr";
		/// <summary>
		/// The arm.* notices all carry an arm array and go to the armor handlers.
		/// </summary>
		public const string ARMOR_ADD = "arm.add";
		public const string ARMOR_REMOVE = "arm.del";
		public const string ARMOR_UPDATE = "arm.upd";
		public const string ARMOR_RESET = "arm.rst";
		public const string ARMOR_DESTROY_ON_HERO = "act.har2";
		public const string ARMOR_DESTROY_ON_COUNSELOR = "act.cad";

		public CraftPlugin(ServerController server)
		{
			server.AddServerEventListener(MATERIAL_ADD, MaterialAddHandler);
			server.AddServerEventListener(MATERIAL_UPDATE, MaterialUpdateHandler);
			server.AddServerEventListener(MATERIAL_DELETE, MaterialDeleteHandler);
			server.AddServerEventListener(MATERIAL_REFRESH, MaterialRefreshHandler);
			
			server.AddServerEventListener(JEWEL_ADD, JewelAddHandler);
			server.AddServerEventListener(JEWEL_REMOVE, JewelRemoveHandler);
			server.AddServerEventListener(JEWEL_UPDATE, JewelUpdateHandler);
			server.AddServerEventListener(JEWEL_CRAFT_ADD, JewelCraftAddHandler);
			server.AddServerEventListener(JEWEL_CRAFT_UPDATE, JewelCraftUpdateHandler);
			server.AddServerEventListener(JEWEL_CRAFT_DEL, JewelCraftDeleteHandler);
			
			server.AddServerEventListener(RUNE_ADD, RuneAddHandler);
			server.AddServerEventListener(RUNE_REMOVE, RuneRemoveHandler);
			server.AddServerEventListener(RUNE_UPDATE, RuneUpdateHandler);
			server.AddServerEventListener(RUNE_CRAFT_ADD, RuneCraftAddHandler);
			server.AddServerEventListener(RUNE_CRAFT_UPDATE, RuneCraftUpdateHandler);
			server.AddServerEventListener(RUNE_CRAFT_DEL, RuneCraftDeleteHandler);
			server.AddServerEventListener(RUNE_FRAGMENT_ADD, RuneFragmentAddHandler);
			server.AddServerEventListener(RUNE_FRAGMENT_REMOVE, RuneFragmentRemoveHandler);
			server.AddServerEventListener(RUNE_FRAGMENT_UPDATE, RuneFragmentUpdateHandler);

			server.AddServerEventListener(CRAFT_ADD, CraftAddHandler);
			server.AddServerEventListener(CRAFT_UPDATE, CraftUpdateHandler);
			server.AddServerEventListener(CRAFT_DELETE, CraftDeleteHandler);
			// ARMOR_DESTROY is bound to the same handler as ARMOR_REMOVE, so ArmorChanged
			// subscribers see a destroy as an ordinary Remove.
			server.AddServerEventListener(ARMOR_DESTROY, ArmorRemoveHandler);
			server.AddServerEventListener(ARMOR_ADD, ArmorAddHandler);
			server.AddServerEventListener(ARMOR_REMOVE, ArmorRemoveHandler);
			server.AddServerEventListener(ARMOR_UPDATE, ArmorUpdateHandler);
			server.AddServerEventListener(ARMOR_RESET, ArmorResetHandler);
			// The three speed-up notices all end in SuccessSpeedUp; see the handlers below.
			server.AddServerEventListener(CRAFT_SPEED_UP, CraftSuccessSpeedUpHandler);
			server.AddServerEventListener(JEWEL_CRAFT_SPEED_UP, JewelCraftSuccessSpeedUpHandler);
			server.AddServerEventListener(RUNE_CRAFT_SPEED_UP, RuneCraftSuccessSpeedUpHandler);
		}

		#region Handlers

		/// <summary>
		/// The material handlers differ only in the update kind they attach; each builds a fresh
		/// MaterialEventData from the full socket data.
		/// </summary>
		private void MaterialAddHandler(SocketEventData data)
		{
			if (MaterialChanged != null)
			{
				MaterialChanged(UpdateTypes.Add, new MaterialEventData(data));
			}
		}

		private void MaterialDeleteHandler(SocketEventData data)
		{
			if (MaterialChanged != null)
			{
				MaterialChanged(UpdateTypes.Remove, new MaterialEventData(data));
			}
		}

		private void MaterialRefreshHandler(SocketEventData data)
		{
			if (MaterialChanged != null)
			{
				MaterialChanged(UpdateTypes.Refresh, new MaterialEventData(data));
			}
		}

		private void MaterialUpdateHandler(SocketEventData data)
		{
			if (MaterialChanged != null)
			{
				MaterialChanged(UpdateTypes.Update, new MaterialEventData(data));
			}
		}

		private void JewelAddHandler(SocketEventData data)
		{
			if (JewelChanged != null)
			{
				JewelChanged(UpdateTypes.Add, new JewelEventData(data));
			}
		}

		private void JewelUpdateHandler(SocketEventData data)
		{
			if (JewelChanged != null)
			{
				JewelChanged(UpdateTypes.Update, new JewelEventData(data));
			}
		}

		private void JewelRemoveHandler(SocketEventData data)
		{
			if (JewelChanged != null)
			{
				JewelChanged(UpdateTypes.Remove, new JewelEventData(data));
			}
		}

		private void JewelCraftAddHandler(SocketEventData data)
		{
			if (JewelCraftChanged != null)
			{
				JewelCraftChanged(UpdateTypes.Add, new JewelCraftEventData(data));
			}
		}

		private void JewelCraftUpdateHandler(SocketEventData data)
		{
			if (JewelCraftChanged != null)
			{
				JewelCraftChanged(UpdateTypes.Update, new JewelCraftEventData(data));
			}
		}

		private void JewelCraftDeleteHandler(SocketEventData data)
		{
			if (JewelCraftChanged != null)
			{
				JewelCraftChanged(UpdateTypes.Remove, new JewelCraftEventData(data));
			}
		}

		private void RuneAddHandler(SocketEventData data)
		{
			if (RuneChanged != null)
			{
				RuneChanged(UpdateTypes.Add, new RuneEventData(data));
			}
		}

		private void RuneUpdateHandler(SocketEventData data)
		{
			if (RuneChanged != null)
			{
				RuneChanged(UpdateTypes.Update, new RuneEventData(data));
			}
		}

		private void RuneRemoveHandler(SocketEventData data)
		{
			if (RuneChanged != null)
			{
				RuneChanged(UpdateTypes.Remove, new RuneEventData(data));
			}
		}

		private void RuneCraftAddHandler(SocketEventData data)
		{
			if (RuneCraftChanged != null)
			{
				RuneCraftChanged(UpdateTypes.Add, new RuneCraftEventData(data));
			}
		}

		private void RuneCraftUpdateHandler(SocketEventData data)
		{
			if (RuneCraftChanged != null)
			{
				RuneCraftChanged(UpdateTypes.Update, new RuneCraftEventData(data));
			}
		}

		private void RuneCraftDeleteHandler(SocketEventData data)
		{
			if (RuneCraftChanged != null)
			{
				RuneCraftChanged(UpdateTypes.Remove, new RuneCraftEventData(data));
			}
		}

		private void RuneFragmentAddHandler(SocketEventData data)
		{
			if (RuneFragmentChanged != null)
			{
				RuneFragmentChanged(UpdateTypes.Add, new RuneFragmentEventData(data));
			}
		}

		private void RuneFragmentUpdateHandler(SocketEventData data)
		{
			if (RuneFragmentChanged != null)
			{
				RuneFragmentChanged(UpdateTypes.Update, new RuneFragmentEventData(data));
			}
		}

		private void RuneFragmentRemoveHandler(SocketEventData data)
		{
			if (RuneFragmentChanged != null)
			{
				RuneFragmentChanged(UpdateTypes.Remove, new RuneFragmentEventData(data));
			}
		}

		private void CraftAddHandler(SocketEventData data)
		{
			if (CraftChanged != null)
			{
				CraftChanged(UpdateTypes.Add, new CraftEventData(data));
			}
		}

		private void CraftUpdateHandler(SocketEventData data)
		{
			if (CraftChanged != null)
			{
				CraftChanged(UpdateTypes.Update, new CraftEventData(data));
			}
		}

		private void CraftDeleteHandler(SocketEventData data)
		{
			if (CraftChanged != null)
			{
				CraftChanged(UpdateTypes.Remove, new CraftEventData(data));
			}
		}

		private void ArmorAddHandler(SocketEventData data)
		{
			if (ArmorChanged != null)
			{
				// Only the arm field of the payload is parsed, and ReceiveTime is kept alongside
				// it in the ArrayData.
				ArmorChanged(UpdateTypes.Add, new ArrayData<ArmorData>(data.Data["arm"], data.ReceiveTime));
			}
		}

		private void ArmorRemoveHandler(SocketEventData data)
		{
			if (ArmorChanged != null)
			{
				ArmorChanged(UpdateTypes.Remove, new ArrayData<ArmorData>(data.Data["arm"], data.ReceiveTime));
			}
		}

		private void ArmorUpdateHandler(SocketEventData data)
		{
			if (ArmorChanged != null)
			{
				ArmorChanged(UpdateTypes.Update, new ArrayData<ArmorData>(data.Data["arm"], data.ReceiveTime));
			}
		}

		private void ArmorResetHandler(SocketEventData data)
		{
			if (ArmorReseted != null)
			{
				// A reset hands over the full arm array as one value, without an update type.
				ArmorReseted(new ArrayData<ArmorData>(data.Data["arm"], data.ReceiveTime));
			}
		}

		/// <summary>
		/// Bound to the CRAFT_SPEED_UP reply. It raises SuccessSpeedUp with the payload
		/// parsed as CraftEventData.
		/// </summary>
		private void CraftSuccessSpeedUpHandler(SocketEventData data)
		{
			if (SuccessSpeedUp != null)
			{
				SuccessSpeedUp(UpdateTypes.Update, new CraftEventData(data));
			}
		}
		
		/// <summary>
		/// It uses the same CraftEventData parsing and the same SuccessSpeedUp event as
		/// CraftSuccessSpeedUpHandler.
		/// </summary>
		private void JewelCraftSuccessSpeedUpHandler(SocketEventData data)
		{
			if (SuccessSpeedUp != null)
			{
				SuccessSpeedUp(UpdateTypes.Update, new CraftEventData(data));
			}
		}
		
		private void RuneCraftSuccessSpeedUpHandler(SocketEventData data)
		{
			if (SuccessSpeedUp != null)
			{
				SuccessSpeedUp(UpdateTypes.Update, new CraftEventData(data));
			}
		}

		#endregion

		public void CraftMaterial(int cityId, int count, int materialId, MaterialClassType classType, ObtainType obtainType)
		{
			// The enums go as ints under oid and clid, and the amount goes as c.
			SendAndWait(RequestBuilder.Build(CRAFT_MATERIAL).AddParam("cid", cityId).AddParam("mid", materialId).AddParam("oid", (int) obtainType)
										.AddParam("clid", (int) classType).AddParam("c", count));
		}

		[Obsolete("Use InsertJewel with ArmorLocation argument")]
		public void InsertJewel(int cityId, bool heroArmor, int armorKey, int heroArmorSlotId, int jewelrySlotId, MaterialClassType classType, int jewerlyType)
		{
			// The bool maps to Hero or City only, never to a counselor; counselorId keeps its
			// default of -1, so no csl key is sent.
			InsertJewel(cityId, heroArmor ? ArmorLocation.Hero : ArmorLocation.City, armorKey, heroArmorSlotId, jewelrySlotId, classType, jewerlyType);
		}

		[Obsolete("Use RemoveJewel with ArmorLocation argument")]
		public void RemoveJewel(int cityId, bool heroArmor, int armorKey, int heroArmorSlotId, int jewelrySlotId, int itemId, bool money)
		{
			RemoveJewel(cityId, heroArmor ? ArmorLocation.Hero : ArmorLocation.City, armorKey, heroArmorSlotId, jewelrySlotId, itemId, money);
		}

		public void InsertJewel(int cityId, ArmorLocation armorLocation, int armorKey, int armorSlotId, int jewelrySlotId, MaterialClassType classType, int jewerlyType, int counselorId=-1)
		{
			// The armor is identified by key (akk) and slot (sid), and the jewel's place inside it
			// by jsid; class and jewel type go as clid and jid.
			RequestBuilder builder = RequestBuilder.Build(INSERT_JEWEL).AddParam("cid", cityId)
										.AddParam("akk", armorKey).AddParam("sid", armorSlotId)
										.AddParam("jsid", jewelrySlotId).AddParam("clid", (int) classType).AddParam("jid", jewerlyType);
			
			builder.AddParam("al", (int)armorLocation);
			// -1 means no counselor: counselorId 0 adds csl=0, while the default -1 leaves the key
			// out.
			if (counselorId >= 0)
			{
				builder.AddParam("csl", counselorId);
			}
			
			SendAndWait(builder);
		}

		public void RemoveJewel(int cityId, ArmorLocation armorLocation, int armorKey, int armorSlotId, int jewelrySlotId, int itemId, bool money, int counselorId=-1)
		{
			// Same addressing as InsertJewel, but iid and m take the place of the class and jewel
			// type.
			RequestBuilder builder = RequestBuilder.Build(REMOVE_JEWEL).AddParam("cid", cityId)
										.AddParam("akk", armorKey).AddParam("sid", armorSlotId).AddParam("jsid", jewelrySlotId)
										.AddParam("iid", itemId).AddParam("m", money);
			
			builder.AddParam("al", (int)armorLocation);
			if (counselorId >= 0)
			{
				builder.AddParam("csl", counselorId);
			}
			
			SendAndWait(builder);
		}

		/// <summary>
		/// count defaults to 1, so a single jewel is requested unless the caller asks for more.
		/// </summary>
		public void CraftJewel(int cityId, int jewelId, ObtainType obtainType, MaterialClassType classType, int count = 1)
		{
			SendAndWait(RequestBuilder.Build(CRAFT_JEWEL).AddParam("cid", cityId).AddParam("jid", jewelId).AddParam("oid", (int) obtainType).AddParam("clid", (int) classType).AddParam("c", count));
		}

		public void CancelJewelCraft(int cityId, string craftKey)
		{
			// Jewel crafts are addressed by the string key jkk, rune crafts by rkk and armor
			// crafts by ckk; the cancel, speed-up and complete methods differ only in this key
			// name and action.
			SendAndWait(RequestBuilder.Build(JEWEL_CRAFT_CANCEL).AddParam("cid", cityId).AddParam("jkk", craftKey));
		}

		public void SpeedupJewelCraft(int cityId, string craftKey, int itemId, bool money, int count)
		{
			// money is flattened to 1 or 0 under m, and count goes as c.
			SendAndWait(RequestBuilder.Build(JEWEL_CRAFT_SPEED_UP).AddParam("cid", cityId).AddParam("jkk", craftKey).AddParam("iid", itemId).AddParam("m", money ? 1 : 0).AddParam("c", count));
		}

		public void CompleteJewelCraft(int cityId, string craftKey)
		{
			SendAndWait(RequestBuilder.Build(JEWEL_CRAFT_COMPLETE).AddParam("cid", cityId).AddParam("jkk", craftKey));
		}
		
		public void InsertRune(int cityId, ArmorLocation armorLocation, int armorKey, int armorSlotId, int slotId, MaterialClassType classType, int jewerlyType, int counselorId=-1)
		{
			// The rune slot goes as rsid and the rune type as rid; the csl rule is the same as in
			// InsertJewel.
			RequestBuilder builder = RequestBuilder.Build(INSERT_RUNE).AddParam("cid", cityId).AddParam("al", (int)armorLocation)
									.AddParam("akk", armorKey).AddParam("sid", armorSlotId).AddParam("rsid", slotId)
									.AddParam("clid", (int) classType).AddParam("rid", jewerlyType);
			
			if (counselorId >= 0)
			{
				builder.AddParam("csl", counselorId);
			}
			
			SendAndWait(builder);
		}

		public void RemoveRune(int cityId, ArmorLocation armorLocation, int armorKey, int armorSlotId, int slotId, int itemId, bool money, int counselorId=-1)
		{
			// iid and m replace the class and rune type; csl is added only for counselorId of 0 or
			// above.
			RequestBuilder request  = RequestBuilder.Build(REMOVE_RUNE).AddParam("cid", cityId).AddParam("al", (int)armorLocation)
									.AddParam("akk", armorKey).AddParam("sid", armorSlotId).AddParam("rsid", slotId).AddParam("iid", itemId).AddParam("m", money);
			if (counselorId >= 0)
			{
				request.AddParam("csl", counselorId);
			}
			
			SendAndWait(request);
		}

		public void CraftRune(int cityId, int jewelId, ObtainType obtainType, MaterialClassType classType, int count = 1)
		{
			// The jewelId argument is sent under rid as the rune type.
			SendAndWait(RequestBuilder.Build(CRAFT_RUNE).AddParam("cid", cityId).AddParam("rid", jewelId).AddParam("oid", (int) obtainType).AddParam("clid", (int) classType).AddParam("c", count));
		}

		public void CancelRuneCraft(int cityId, string craftKey)
		{
			SendAndWait(RequestBuilder.Build(RUNE_CRAFT_CANCEL).AddParam("cid", cityId).AddParam("rkk", craftKey));
		}

		public void SpeedupRuneCraft(int cityId, string craftKey, int itemId, bool money, int count)
		{
			SendAndWait(RequestBuilder.Build(RUNE_CRAFT_SPEED_UP).AddParam("cid", cityId).AddParam("rkk", craftKey).AddParam("iid", itemId).AddParam("m", money ? 1 : 0).AddParam("c", count));
		}

		public void CompleteRuneCraft(int cityId, string craftKey)
		{
			SendAndWait(RequestBuilder.Build(RUNE_CRAFT_COMPLETE).AddParam("cid", cityId).AddParam("rkk", craftKey));
		}

		public void CombineRune(int cityId, int runeType, int count)
		{
			// Sends only the rune type rid and an amount c, with no armor or slot.
			SendAndWait(RequestBuilder.Build(COMBINE_RUNE).AddParam("cid", cityId).AddParam("rid", runeType).AddParam("c", count));
		}

		public void CraftArmor(int cityId, int armorId, ObtainType obtainType, JSONArray materials, JSONArray armors)
		{
			// Both JSONArray arguments are attached as given under mtr and arm; their contents are
			// not checked here.
			SendAndWait(RequestBuilder.Build(CRAFT_ARMOR).AddParam("cid", cityId).AddParam("aid", armorId).AddParam("oid", (int)obtainType).AddParam("mtr", materials).AddParam("arm", armors));
		}

		public void CancelCraft(int cityId, string craftKey)
		{
			SendAndWait(RequestBuilder.Build(CRAFT_CANCEL).AddParam("cid", cityId).AddParam("ckk", craftKey));
		}

		public void SpeedupCraft(int cityId, string craftKey, int itemId, bool money, int count)
		{
			SendAndWait(RequestBuilder.Build(CRAFT_SPEED_UP).AddParam("cid", cityId).AddParam("ckk", craftKey).AddParam("iid", itemId).AddParam("m", money ? 1 : 0).AddParam("c", count));
		}

		public void CompleteCraft(int cityId, string craftKey)
		{
			SendAndWait(RequestBuilder.Build(CRAFT_COMPLETE).AddParam("cid", cityId).AddParam("ckk", craftKey));
		}

		public void DestroyArmor(int cityId, int armorId)
		{
			// armorId is sent under akk, the key name the other armor actions use for the armor
			// key.
			SendAndWait(RequestBuilder.Build(ARMOR_DESTROY).AddParam("cid", cityId).AddParam("akk", armorId));

			// Fires after SendAndWait returns and does not depend on any reply handler; listeners
			// learn which armor id the destroy request used.
			if (WaitingForDestroyArmor != null)
			{
				WaitingForDestroyArmor(armorId);
			}
		}

		public void DestoryArmorOnHero(int cityId, int slotId)
		{
			// Armor on the hero is addressed by slot alone, with no armor key.
			SendAndWait(RequestBuilder.Build(ARMOR_DESTROY_ON_HERO).AddParam("cid", cityId).AddParam("sid", slotId));
		}

		public void DestroyArmorOnCounselor(int cityId, int slotId, int counselorId)
		{
			// Counselor armor is addressed by slot plus the counselor id under csl.
			SendAndWait(RequestBuilder.Build(ARMOR_DESTROY_ON_COUNSELOR).AddParam("cid", cityId).AddParam("sid", slotId).AddParam("csl", counselorId));
		}
	}
}
