/// <summary>
/// Fixed width and height values for a sentinel item control.
/// </summary>
public class SentinelItemContentConst
{
	public const int ControlWidth = 742;
	public const int ControlHeight = 188;
}
