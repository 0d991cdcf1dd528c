/*
 * Exposes an attack-failure mail whose Reason is the "fid" value cast to AttackFailReason.
 */
using Braredex.Vikings.Server.API;
using SimpleJson;

namespace Data
{
	public class AttackFailMailData : FailMailData
	{
		public AttackFailMailData(JSONNode data) : base(data)
		{
		}

		public AttackFailReason Reason
		{
			get { return (AttackFailReason) GetCachedInt("fid"); }
		}
	}
}
