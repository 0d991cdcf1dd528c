using UnityEngine;

namespace Veltelix
{
    /// <summary>
    /// The game's research tile holder: the level label and the learned, not learned and
    /// can-be-researched marks beside the shared widgets.
    /// </summary>
    public class ResearchContentContainer : global::ResearchContentContainer
    {
        public UILabel Level;
        public GameObject IsLearnedSmall;
        public GameObject IsLearnedBig;
        public GameObject NotLearned;
        public GameObject CanBeResearched;
    }
}
