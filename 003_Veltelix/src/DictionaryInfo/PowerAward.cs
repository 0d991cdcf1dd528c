/*
 * Award built in code from a quest's power rather than from JSON, so the base gets null data and
 * Value is set directly.
 */
namespace DictionaryInfo
{
	public class PowerAward : AwardBase
	{
		public PowerAward(int power) : base(null, string.Empty)
		{
			Value = power;
		}

		public override string GetLocalizedDescription()
		{
			return Language.Common.Power;
		}

		public override string GetIconPath()
		{
			return CoreBase.Game.Dictionary.ClientSettings.PowerIconPath;
		}
	}
}
