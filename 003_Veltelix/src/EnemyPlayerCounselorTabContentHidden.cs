/// <summary>Класс контента панели с информацией о броне, при скрытии</summary>
public class EnemyPlayerCounselorTabContentHidden : DynamicControl
{
	/// <summary>
	/// Shown instead of the counselor content when the opponent hides equipment; it holds no data.
	/// </summary>
	public EnemyPlayerCounselorTabContentHidden()
		: base("EnemyPlayerPanel/CounselorTabContentHidden")
	{
	}
}
