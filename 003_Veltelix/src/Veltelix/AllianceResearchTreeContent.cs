using Braredex.Vikings.Server.API.Dictionary;

namespace Veltelix
{
    /// <summary>
    /// The game's alliance research tree: the tree sits under an 11-unit top border, as the research page's scroll does.
    /// </summary>
    public class AllianceResearchTreeContent : global::AllianceResearchTreeContent
    {
        public AllianceResearchTreeContent(ResearchClass researchClass)
            : base(researchClass, "EmptyControl")
        {
        }

        protected override void TopSpacing()
        {
            AddChild(new VBorderSpacingControl(11));
        }
    }
}
