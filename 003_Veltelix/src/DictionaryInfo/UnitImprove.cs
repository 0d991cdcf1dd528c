/*
 * Parses unit improvement definitions from JSON. UnitImprove indexes its UnitImproveLevel entries
 * by level id, keeps the highest id as MaxLevel and maps icons by fraction.
 * UnitImproveCategoryGroup stores improves both in one list, which enumeration walks in insertion
 * order, and in per-category lists that Sort orders by unit tier.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Braredex.Vikings.Server.API.Dictionary;
using SimpleJson;

namespace DictionaryInfo
{
	public class UnitImprove
	{
		public UnitImprove(JSONNode node)
		{
			Id = node["_id"].AsInt;
			Category = (UnitsImproveCategory)node["improveCategory"].AsInt;
			UnitType = (UnitType)node["unitType"].AsInt;
			UnitTier = (UnitTier)node["unitTier"].AsInt;
			EffectId = node["effectId"].AsInt;
			var levels = node["levels"].AsArray;
			for (int i = 0, max = levels.Count; i < max; i++)
			{
				var level = new UnitImproveLevel(levels[i]);
				Levels[level.Id] = level;
				// MaxLevel starts at 0 and stays 0 when there are no levels; ids 1 to 10 give 10.
				MaxLevel = Math.Max(MaxLevel, level.Id);
			}

			var jsNode = node["icons"].AsArray;
			foreach (var val in jsNode)
				Icons[Dictionary.GetFraction(val)] = val["icon"].Value;
		}

		public readonly Dictionary<int, UnitImproveLevel> Levels = new Dictionary<int, UnitImproveLevel>();

		public int Id { get; private set; }

		public UnitsImproveCategory Category { get; private set; }

		public UnitType UnitType { get; private set; }

		public UnitTier UnitTier { get; private set; }

		public int EffectId { get; private set; }

		public string Name { get; private set; }

		public Dictionary<int, string> Icons = new Dictionary<int, string>();

		public int MaxLevel { get; private set; }
		}

	public class UnitImproveLevel : Level
	{
		public UnitImproveLevel(JSONNode data) : base(data)
		{
			Value = data["effectValue"].AsDouble;
		}

		public double Value { get; private set; }
	}

	public class UnitImproveCategoryGroup : IEnumerable<UnitImprove>
	{
		private readonly List<UnitImprove> _improves = new List<UnitImprove>();
		private readonly Dictionary<UnitsImproveCategory, List<UnitImprove>> _unitsByCategory = new Dictionary<UnitsImproveCategory, List<UnitImprove>>(EnumComparer.UnitsImproveCategory);

		/// <summary>
		/// A missing category returns a fresh empty list that is not stored, so anything added to
		/// it is lost.
		/// </summary>
		public List<UnitImprove> this[UnitsImproveCategory category]
		{
			get
			{
				List<UnitImprove> improves;
				if (!_unitsByCategory.TryGetValue(category, out improves))
					improves = new List<UnitImprove>();

				return improves;
			}
		}

		public void Add(UnitImprove improve)
		{
			if (!_unitsByCategory.ContainsKey(improve.Category))
				_unitsByCategory[improve.Category] = new List<UnitImprove>();

			_unitsByCategory[improve.Category].Add(improve);
			_improves.Add(improve);
		}

		/// <summary>
		/// Reorders only the per-category lists, by ascending tier; enumeration order is unchanged.
		/// List.Sort is not stable, so improves with equal tiers may swap places.
		/// </summary>
		public void Sort()
		{
			foreach (var valuePair in _unitsByCategory)
				valuePair.Value.Sort((v1, v2) => v1.UnitTier.CompareTo(v2.UnitTier));
		}

		public IEnumerator<UnitImprove> GetEnumerator()
		{
			return _improves.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}
	}
}
