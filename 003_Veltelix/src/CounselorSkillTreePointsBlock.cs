/*
 * Shows a counselor's unspent skill points and decides whether the block and its reset button
 * appear. UpdateData runs from the constructor and on every refresh. It caches the data, which may
 * be null, shows "0" for null, and then recomputes visibility.
 */
using Data;
using DictionaryInfo;

public class CounselorSkillTreePointsBlock : SkillTreePointsBlock
{
    protected CounselorData _counselorData;

    public CounselorSkillTreePointsBlock(CounselorData counselorData, string prefabName = "Counselor/SkillsTree/CounselorSkillTreePointsBlock") : base(prefabName)
    {
        UpdateData(counselorData);
    }

    /// <summary>
    /// Does nothing without data. Otherwise it opens the reset dialog for the cached counselor.
    /// </summary>
    public override void ResetSkillsClick()
    {
        if (_counselorData == null)
        {
            return;
        }

        PanelManager.OpenCounselorSkillResetDialog(_counselorData);
        SoundManager.Instance.PlaySoundByName("click_base");
    }

    public void UpdateData(CounselorData counselorData)
    {
        _counselorData = counselorData;
        SkillPoints = (_counselorData != null ? _counselorData.SkillPoints : 0).ToString();

        UpdateVisibility();
    }

    private void UpdateVisibility()
    {
        // With learned skills, the reset button always shows. The block stays visible until every
        // skill in the dictionary tree reaches its MaxLevel.
        if (_counselorData != null && _counselorData.Skills.Count > 0)
        {
            // Indexer lookup, so a tree entry must exist for this counselor id.
            CounselorSkillTree curentSkillsTree = CoreBase.Game.Dictionary.CounselorSkills[_counselorData.Id];
            bool skillsMaxLvl = true;
            foreach (var kvp in curentSkillsTree.Skills)
            {
                CounselorSkill currSkill = kvp.Value;
                int levelSkillCounselor = 0;

                // A skill missing from the learned map counts as not maxed. Example: max levels 3
                // and 3 with learned levels 3 and 2 keep the block visible.
                if (_counselorData.Skills.TryGetValue(currSkill.SkillId, out levelSkillCounselor) == false ||
                    levelSkillCounselor < currSkill.MaxLevel)
                {
                    skillsMaxLvl = false;
                    break;
                }                          
            }

             
            IsVisible = !skillsMaxLvl;
            IsResetButtonVisible = true;
        }
        else
        {
            // With no learned skills, nothing can be reset. The block shows only while points are
            // above zero.
            IsVisible = _counselorData != null ? _counselorData.SkillPoints > 0 : false;
            IsResetButtonVisible = false;
        }
    }
}
