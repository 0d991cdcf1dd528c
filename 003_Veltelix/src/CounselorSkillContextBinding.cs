/*
 * Binds a skill view to the counselor skill picked by SkillType. It looks up that skill's SkillId
 * in a skill tree and, when no skill matches, labels the view with the missing type.
 */
using Braredex.Vikings.Server.API.Dictionary;
using UnityEngine;

public class CounselorSkillContextBinding : SkillContextBinding
{
	[EnumSelector]
	public CounselorSkillType SkillType;

	protected override bool CreateBlockViewIfBecomeVisible => true;

	/// <summary>
	/// Keeps the first skill in the tree whose type matches. SkillId stays -1 when the tree is null
	/// or has no match.
	/// </summary>
	public virtual void FetchDataFromCounselorSkillsTree(DictionaryInfo.CounselorSkillTree skillsTree)
	{
		SkillId = -1;
		if(skillsTree != null)
		{
			foreach(var kvp in skillsTree.Skills)
			{
				var skill = kvp.Value;
				if(skill.SkillsType == SkillType)
				{
					SkillId = skill.SkillId;
					break;
				}
			}
		}
	}

	protected override void LogMissingSkillWarning()
	{
		Debug.LogWarning("Missing counselor skill: " + SkillType);
	}

	protected override void UpdateViewForInvalidSkill()
	{
		base.UpdateViewForInvalidSkill();
		if (Caption)
		{
			Caption.text = "Missing: " + SkillType;
		}
	}
}
