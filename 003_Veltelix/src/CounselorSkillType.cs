/// <summary>
/// The kind of a counselor skill ("skillsType").
/// </summary>
public enum CounselorSkillType
{
}
