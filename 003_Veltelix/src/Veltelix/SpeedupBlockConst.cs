/*
 * Speedup block layout for each boost state: the timer sits at -245 either way, while the progress
 * bar is 450 wide at 130 with boost and 700 wide at 251 without.
 */
namespace Veltelix
{
	public class SpeedupBlockConst
	{
		public const int TimerPositionBoostEnabled = -245;
		public const int TimerPositionBoostDisabled = -245;
		public const int ProgressWidthBoostEnabled = 450;
		public const int ProgressWidthBoostDisabled = 700;
		public const int ProgressPositionBoostEnabled = 130;
		public const int ProgressPositionBoostDisabled = 251;
	}
}
