/*
 * Shows one counselor's skill tree on the generic skill tree base. The constructor picks the data
 * provider, using real data when present or an empty provider for the counselor id. It then adds a
 * skill-points block and follows that block's visibility to set the tree's top spacing. When skill
 * contexts refresh, each one reads from the counselor's dictionary skill tree.
 */
using DictionaryInfo;
using Data;

public class CounselorSkillTreeContent : SkillTreeItemBase<CounselorSkillContextBinding>
{
    protected DictionaryInfo.Counselor _counselor;
    protected Data.CounselorData _counselorData;
    protected CounselorSkillTreePointsBlock _skillPointsBlock;

    public CounselorSkillTreeContent(string prefabName, DictionaryInfo.Counselor counselor,
        CounselorData counselorData) : base(prefabName)
    {
        _counselor = counselor;
        _counselorData = counselorData;
        if (_counselorData != null)
            HumanProvider = HumanDataProvider.Create(_counselorData);
        else
            HumanProvider = CounselorEmptyDataProvider.Create(_counselor.Id);
        _skillPointsBlock = AddChild<CounselorSkillTreePointsBlock>(IoCSetup.Resolve<CounselorSkillTreePointsBlock>(counselorData));
        // Attached here and removed in Clean. The direct call below sets the initial spacing.
        _skillPointsBlock.IsVisibleProperty.OnChange += SkillPointsBlockIsVisibleChangeHandler;

        SkillPointsBlockIsVisibleChangeHandler();
    }

    public override void Clean()
    {
        base.Clean();
        _skillPointsBlock.IsVisibleProperty.OnChange -= SkillPointsBlockIsVisibleChangeHandler;
    }

    public override void UpdatePoints()
    {
        _skillPointsBlock.UpdateData(_counselorData);
    }

    protected override void UpdateSkillContextsData(CounselorSkillContextBinding[] contexts)
    {
        base.UpdateSkillContextsData(contexts);

        CounselorSkillTree counselorSkillTree = null;
        // If no tree exists for the id, TryGetValue leaves null and every context receives null.
        CoreBase.Game.Dictionary.CounselorSkills.TryGetValue(_counselor.Id, out counselorSkillTree);

        foreach (var light in contexts)
        {
            light.FetchDataFromCounselorSkillsTree(counselorSkillTree);
        }
    }

    protected virtual void SkillPointsBlockIsVisibleChangeHandler()
    {
        // Example: visible gives 100 units of top spacing, hidden gives 35.
        TreeTopSpacing = _skillPointsBlock.IsVisible ? 100 : 35;
    }
}
