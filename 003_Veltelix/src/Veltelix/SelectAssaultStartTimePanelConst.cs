/*
 * Holds the fixed caption width, 574, for the assault start time panel.
 */
using Data;

namespace Veltelix
{
	public class SelectAssaultStartTimePanelConst
	{
		public const int CaptionWidth = 574;
	}
}
