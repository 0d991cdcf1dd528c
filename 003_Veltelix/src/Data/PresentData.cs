/*
 * Describes one reward from server JSON, with getters that read cached fields by short key.
 * Several reward kinds share fields: "rid" is read both as a resource type and as a rune type, and
 * "cid" supplies the material class for materials, armor, jewelry and runes. PresentId joins the
 * type with the fields that kind uses into a string key. CreateCounselorXp makes a second present
 * over the same JSON, marked as counselor experience.
 */
using Braredex.Vikings.Server.API.Dictionary;
using SimpleJson;
using System;

namespace Data
{
	public class PresentData : BaseData
	{
		public PresentData(JSONNode data) : base(data)
		{
		}

		public PresentType Type
		{
			get
			{
				return (PresentType)GetCachedInt("pid");
			}
		}

		public int JewelryType
		{
			get
			{
				return GetCachedInt("jid");
			}
		}

		public int MaterialId
		{
			get
			{
				return GetCachedInt("mid");
			}
		}

		public int ArmorId
		{
			get
			{
				return GetCachedInt("aid");
			}
		}

		public MaterialClassType MaterialClassType
		{
			get
			{
				return (MaterialClassType)GetCachedInt("cid");
			}
		}

		public double Value
		{
			get
			{
				return GetCachedDouble("v");
			}

			set
			{
				SetCached("v", value);
			}
		}

		public int ItemId
		{
			get
			{
				return GetCachedInt("iid");
			}
		}

		public UnitId UnitId
		{
			get
			{
				return (UnitId)GetCachedInt("uid");
			}
		}

		public ResourceType Resource
		{
			get
			{
				return (ResourceType)GetCachedInt("rid");
			}
		}

		public int RuneType
		{
			get
			{
				return GetCachedInt("rid");
			}
		}

		public int RuneFragmentType
		{
			get
			{
				return GetCachedInt("fid");
			}
		}

		/// <summary>
		/// Set only by CreateCounselorXp; it is never read from JSON.
		/// </summary>
		public bool IsCounselor
		{
			get;
			private set;
		}

		/// <summary>
		/// Throws ArgumentException for any type other than Experience. The copy is built from the
		/// original's JSON node, so its fields match the original's.
		/// </summary>
		public static PresentData CreateCounselorXp(PresentData data)
		{
			if (data.Type != PresentType.Experience)
			{
				throw(new ArgumentException("PresentData not xp"));
			}
			return new PresentData(data._data) { IsCounselor = true };
		}

		/// <summary>
		/// Example: an item present with "iid" 12 gives "i_12", and a material with "mid" 3 gives
		/// "m_3_" followed by its MaterialClassType as text. IsCounselor plays no part, so a
		/// counselor copy has the same PresentId as its source.
		/// </summary>
		public string PresentId
		{
			get
			{
				switch (Type)
				{
					case PresentType.Experience:
					case PresentType.Gold:
					case PresentType.Streng:
					case PresentType.Fate:
					case PresentType.StringLesserFate:
						return "t_" + Type;
					case PresentType.Item:
						return "i_" + ItemId;
					case PresentType.Resources:
						return "res_" + Resource;
					case PresentType.AllianceResources:
						return "ares_" + Resource;
					case PresentType.Unit:
						return "u_" + UnitId;
					case PresentType.Material:
						return "m_" + MaterialId + "_" + MaterialClassType;
					case PresentType.Armor:
						return "a_" + ArmorId + "_" + MaterialClassType;
					case PresentType.Jewelry:
						return "j_" + JewelryType + "_" + MaterialClassType;
					case PresentType.Rune:
						return "r_" + RuneType + "_" + MaterialClassType;
					case PresentType.RuneFragment:
						return "rf_" + RuneFragmentType;
					default:
						// Types not listed above fall back to the same "t_" form as the simple
						// types.
						return "t_" + Type;
				}
			}
		}
	}
}
