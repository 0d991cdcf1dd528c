using Braredex.Vikings.Server.API.Dictionary;

namespace Veltelix
{
    /// <summary>
    /// The game's research page: the scroll sits between an 11-unit top and a 12-unit bottom border.
    /// </summary>
    public class ResearchItemContent : global::ResearchItemContent
    {
        public ResearchItemContent(ResearchType researchType)
            : base(researchType)
        {
        }

        public ResearchItemContent(AllianceResearchType researchType)
            : base(researchType)
        {
        }

        protected override void PreScrollBorder()
        {
            AddChild(new VBorderSpacingControl(11));
        }

        protected override void PostScrollBorder()
        {
            AddChild(new VBottomBorderSpacingControl(12));
        }
    }
}
