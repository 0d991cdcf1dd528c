namespace Veltelix
{
    /// <summary>
    /// The game's research description: the level line reads how many of the levels are learned.
    /// </summary>
    public class ResearchDescriptionBlock : global::ResearchDescriptionBlock
    {
        public ResearchDescriptionBlock(bool isResearch, string prefab = null) : base(isResearch, prefab) {}

        protected override string GetAdditionalInfoString(int currentLevel, int maxLevel)
        {
            return string.Format(Language.Researches_Dialog.LearnedOf, currentLevel, maxLevel);
        }
    }
}
