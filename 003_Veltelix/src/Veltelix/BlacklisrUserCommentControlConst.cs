/*
 * Holds the character limit, 255, for the blacklist user comment control.
 */
using Data;

namespace Veltelix
{
	public class BlacklisrUserCommentControlConst
	{
		public const int MaxCharacters = 255;
	}
}
