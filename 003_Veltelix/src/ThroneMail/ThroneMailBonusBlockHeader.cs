/*
 * A header row control drawn from its own ThroneMail prefab.
 */
namespace ThroneMail
{
	public class ThroneMailBonusBlockHeader : DynamicControl
	{
		public ThroneMailBonusBlockHeader() : base("ThroneMail/ThroneMailBonusBlockHeader")
		{
		}
	}
}
