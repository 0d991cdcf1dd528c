/// <summary>
/// Who a dignity effect is given to.
/// </summary>
public enum DignityTargetType
{
	User = 0,
	Alliance = 1,
	Kingdom = 2,
	King = 3,
}
