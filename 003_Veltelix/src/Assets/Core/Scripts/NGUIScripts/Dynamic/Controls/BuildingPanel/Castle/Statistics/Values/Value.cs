namespace Assets.Core.Scripts.NGUIScripts.Dynamic.Controls.BuildingPanel.Castle.Statistics.Values
{
    /// <summary>
    /// A source of rows in a statistics group: adds its rows through the helper and returns the
    /// head value with its own share added (or taken away when Plus is false).
    /// </summary>
    public abstract class Value
    {
        protected readonly bool Plus;

        protected Value(bool plus = true)
        {
            Plus = plus;
        }

        public abstract double AddValues(UserCityStatisticHelper helper, DetailTownStatisticsGroup group, ValueInfo valueInfo, double headValue);

        // A bare research, alliance research, hero skill or armor characteristic in a FillGroup
        // list stands for its own row source.
        public static implicit operator Value(Braredex.Vikings.Server.API.Dictionary.ResearchType researchType)
        {
            return new ResearchValue(researchType);
        }

        public static implicit operator Value(Braredex.Vikings.Server.API.Dictionary.AllianceResearchType researchType)
        {
            return new AllianceResearchValue(researchType);
        }

        public static implicit operator Value(Braredex.Vikings.Server.API.Dictionary.HeroSkillsType heroSkillType)
        {
            return new HeroSkillValue(heroSkillType);
        }

        public static implicit operator Value(Braredex.Vikings.Server.API.Dictionary.CharacterType characterType)
        {
            return new ArmorValues(characterType);
        }
    }
}
