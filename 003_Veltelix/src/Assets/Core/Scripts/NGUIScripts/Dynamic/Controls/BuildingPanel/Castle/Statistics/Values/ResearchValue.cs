namespace Assets.Core.Scripts.NGUIScripts.Dynamic.Controls.BuildingPanel.Castle.Statistics.Values
{
    /// <summary>
    /// A row source for the bonus of a research the player has learned.
    /// </summary>
    public class ResearchValue : Value
    {
        private readonly Braredex.Vikings.Server.API.Dictionary.ResearchType _researchType;

        public ResearchValue(Braredex.Vikings.Server.API.Dictionary.ResearchType researchType, bool plus = true)
            : base(plus)
        {
            _researchType = researchType;
        }

        public override double AddValues(UserCityStatisticHelper helper, DetailTownStatisticsGroup group, ValueInfo valueInfo, double headValue)
        {
            return helper.AddResearchValue(_researchType, group, valueInfo, headValue, Plus);
        }
    }
}
