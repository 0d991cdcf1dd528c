/*
 * Layout constants for description blocks: text at the origin, a 225-square icon, a level label
 * offset, and a 210-square research icon.
 */
using UnityEngine;

namespace Veltelix
{
	public class DescriptionBlockConst
	{
        public static readonly Vector2 DescriptionPos = new Vector2(0, 0);
        public static readonly Point IconSize = new Point(225, 225);

        public static readonly Vector2 LevelPos = new Vector2(125, -241);

		public static readonly Point ResearchIconSize = new Point(210, 210);
	}
}
