/*
 * Builds the description of one research entry from a JSON node, as either a regular or an
 * alliance research depending on a constructor flag. The constructor reads the scalar fields and
 * fills a per-fraction icon map. It then turns each element of the levels array into a
 * ResearchLevel, stores it under its Id and tracks the highest Id as MaxLevel.
 */
using System;
using System.Collections.Generic;
using Braredex.Vikings.Server.API.Dictionary;
using SimpleJson;
namespace DictionaryInfo
{
    public class Research
    {
        public readonly Dictionary<int, ResearchLevel> Levels = new Dictionary<int, ResearchLevel>();
        public Dictionary<int, string> Icons = new Dictionary<int, string>();

        public Research(JSONNode node) : this(node, false) { }

        /// <summary>
        /// Only one of Type and AllianceResearchType is read from researchType; the other keeps its
        /// enum default. Alliance entries take icons from fractionIcons, others from fractionSkins.
        /// </summary>
        public Research(JSONNode node, bool isAllianceResearch)
        {
            if (isAllianceResearch)
            {
                AllianceResearchType = (AllianceResearchType)node["researchType"].AsInt;
            }
            else
            {
                Type = (ResearchType)node["researchType"].AsInt;
            }

            Enabled = node["enabled"].AsBool;
            Name = node["name"].Value;
            IsAllianceResearch = isAllianceResearch;

            var icons = node[isAllianceResearch ? "fractionIcons" : "fractionSkins"].AsArray;
            foreach (JSONNode icon in icons)
            {
                Icons[Dictionary.GetFraction(icon)] = icon["icon"].Value;
            }

            Class = (ResearchClass)node["researchClass"].AsInt;
            var levelsNode = node["levels"].AsArray;

            // MaxLevel starts at 0, so an empty array leaves it at 0. Levels with Ids 1, 2 and 5
            // give MaxLevel 5, and a repeated Id replaces the earlier level in the map.
            for (int i = 0, n = levelsNode.Count; i < n; i++)
            {
                var level = new ResearchLevel(levelsNode[i]);
                Levels[level.Id] = level;
                MaxLevel = Math.Max(MaxLevel, level.Id);
            }
        }

        public ResearchType Type { get; private set; }
        public bool Enabled { get; private set; }
        public string Name { get; private set; }
        public ResearchClass Class { get; private set; }
        public int MaxLevel { get; private set; }
        public bool IsAllianceResearch { get; private set; }
        public AllianceResearchType AllianceResearchType { get; private set; }
    }

    public class ResearchLevel : Level
    {
        public ResearchLevel(JSONNode data) : base(data)
        {
            Value = data["value"].AsDouble;
        }

        public double Value { get; private set; }
    }
}
