/*
 * Builds typed effect records from dictionary JSON and gives each one a hash of its defining
 * parameters. Effect.Create reads the type code, clears a static value list and picks the
 * subclass. The base constructor appends type and bonus type, each subclass constructor then
 * appends its own fields, and Create folds the list into EffectHash. Effects with equal parameters
 * get equal hashes whatever their id, because the id is never added. Unknown type codes yield
 * null.
 */
using System;
using System.Collections.Generic;
using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;
using SimpleJson;

namespace DictionaryInfo
{
	#region Battle

	public class BattleEffect : Effect
	{
		public BattleEffect(EffectType effectType, JSONNode node) : base(effectType, node)
		{
			BattlePartySide = (BattlePartySide)node["side"].AsInt;
			UnitType = (UnitType)node["unitType"].AsInt;
			UnitTier = (UnitTier)node["unitTier"].AsInt;
			OppositeUnitType = (UnitType)node["oppositeUnitType"].AsInt;
			LocationKind = (LocationKind)node["locationKind"].AsInt;

			var jsNode = node["locationTypes"].AsArray;
			var locationTypes = new int[jsNode.Count];
			for (var i = 0; i < jsNode.Count; i++)
				locationTypes[i] = jsNode[i].AsInt;
			// Sorting before hashing makes the hash independent of the order the ids appear in the
			// JSON, so [3,1] and [1,3] hash alike.
			Array.Sort(locationTypes);
			LocationTypes = new LocationType[locationTypes.Length];
			for (var i = 0; i < locationTypes.Length; i++)
				LocationTypes[i] = (LocationType)locationTypes[i];

			jsNode = node["marchTypes"].AsArray;
			var marchTypes = new int[jsNode.Count];
			for (var i = 0; i < jsNode.Count; i++)
				marchTypes[i] = jsNode[i].AsInt;
			Array.Sort(marchTypes);
			MarchTypes = new MarchType[marchTypes.Length];
			for (var i = 0; i < marchTypes.Length; i++)
				MarchTypes[i] = (MarchType)marchTypes[i];
				
			// Scalar fields go in before the sorted arrays; reordering these calls changes every
			// battle effect hash.
			AddToHash((int)BattlePartySide, (int)UnitType,
			          (int)UnitTier, (int)OppositeUnitType,
			          (int)LocationKind);
			AddToHash(locationTypes);
			AddToHash(marchTypes);
		}

		public BattlePartySide BattlePartySide { get; private set; }

		public UnitType UnitType { get; private set; }

		public UnitTier UnitTier { get; private set; }

		public UnitType OppositeUnitType { get; private set; }

		public LocationKind LocationKind { get; private set; }

		public LocationType[] LocationTypes { get; private set; }
		public MarchType[] MarchTypes { get; private set; }
	}

	#endregion

	public class Effect
	{
		private readonly string _nodeString;

		public Effect(EffectType effectType, JSONNode node)
		{
			// Keeps a compact text form for ToString: every double quote and every
			// comma-plus-space pair is removed from the serialized node.
			_nodeString = node.ToString().Replace("\"", string.Empty).Replace(", ", string.Empty);
			Id = node["_id"].AsInt;
			Type = effectType;
			BonusType = (EffectBonusType)node["bonusType"].AsInt;
			// The byte cast keeps only the low 8 bits of the stored number before it is converted
			// to the category.
			Category = (EffectCategory)(byte)node["category"].AsInt;
			DicrionaryName = node["name"].Value;

			// Attack and Defense bonuses are flat amounts; all other bonus types count as
			// percentages.
			switch (BonusType)
			{
				case EffectBonusType.Attack:
				case EffectBonusType.Defense:
					IsPercentBonus = false;
					break;
				default:
					IsPercentBonus = true;
					break;
			}
			
			// Runs before any subclass constructor body, so type and bonus type always lead the
			// hashed sequence.
			AddToHash((int) Type, (int) BonusType);
		}

		public int Id { get; private set; }

		public EffectType Type { get; private set; }

		public EffectBonusType BonusType { get; private set; }

		public EffectCategory Category { get; private set; }

		public bool IsPercentBonus { get; private set; }

		public string DicrionaryName { get; private set; }

		public int EffectHash { get; private set; }

		/// <summary>
		/// Shared by all instances. Create clears it and the constructors of the one effect being
		/// built fill it, so Create calls must not overlap. An effect built outside Create leaves
		/// its values behind for the next one.
		/// </summary>
		private static readonly List<int> _hashValuesCache = new List<int>(8);

		protected void AddToHash(params int[] values)
		{
			for (var i = 0; i < values.Length; i++)
				_hashValuesCache.Add(values[i]);
		}

		public static Effect Create(JSONNode node)
		{
			_hashValuesCache.Clear();
			var type = (EffectType)node["type"].AsInt;
			Effect effect = null;
			switch (type)
			{
				case EffectType.None:
					effect = new Effect(type, node);
					break;

				case EffectType.Resource:
					effect = new ResourceEffect(type, node);
					break;

				case EffectType.Battle:
					effect = new BattleEffect(type, node);
					break;

				case EffectType.Mining:
					effect = new MiningEffect(type, node);
					break;

				case EffectType.Human:
					effect = new HumanEffect(type, node);
					break;

				case EffectType.UnitParam:
					effect = new UnitEffect(type, node);
					break;

				case EffectType.March:
					effect = new MarchEffect(type, node);
					break;

				default:
					return null;
			}

			// Seeds with the value count, then folds each value as hash*37+value; int GetHashCode
			// is the value itself and overflow wraps in default unchecked arithmetic. Example:
			// values 1, 2, 3 give 3, then 3*37+1=112, 112*37+2=4146, 4146*37+3=153405.
			var hash = _hashValuesCache.Count.GetHashCode();
			for (var i = 0; i < _hashValuesCache.Count; i++)
				hash = (hash * 37) + _hashValuesCache[i].GetHashCode();

			effect.EffectHash = hash;
			return effect;
		}

		public override string ToString()
		{
			return _nodeString;
		}
	}

	public class HumanEffect : Effect
	{
		public HumanEffect(EffectType effectType, JSONNode node) : base(effectType, node)
		{
			HumanType = (HeroType)node["heroType"].AsInt;
			AddToHash((int)HumanType);
		}

		public HeroType HumanType { get; private set; }
	}

	public class MarchEffect : Effect
	{
		public MarchEffect(EffectType effectType, JSONNode node) : base(effectType, node)
		{
			MarchType = (MarchType)node["marchType"].AsInt;
			AddToHash((int)MarchType);
		}

		public MarchType MarchType { get; private set; }
	}

	public class MiningEffect : Effect
	{
		public MiningEffect(EffectType effectType, JSONNode node) : base(effectType, node)
		{
			MiningType = (MiningType)node["miningType"].AsInt;
			AddToHash((int)MiningType);
		}

		public MiningType MiningType { get; private set; }
	}

	public class ResourceEffect : Effect
	{
		public ResourceEffect(EffectType effectType, JSONNode node) : base(effectType, node)
		{
			ResourceType = (ResourceType)node["resourceType"].AsInt;
			AddToHash((int)ResourceType);
		}

		public ResourceType ResourceType { get; private set; }
	}

	public class UnitEffect : Effect
	{
		public UnitEffect(EffectType effectType, JSONNode node) : base(effectType, node)
		{
			UnitType = (UnitType)node["unitType"].AsInt;
			UnitTier = (UnitTier)node["unitTier"].AsInt;
			AddToHash((int)UnitType, (int) UnitTier);
		}

		public UnitType UnitType { get; private set; }

		public UnitTier UnitTier { get; private set; }
	}
}
