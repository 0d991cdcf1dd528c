/*
 * An item frame whose content transform is its child named "content".
 */
namespace ThroneMail
{
	public class ThroneMailItemBackground : DynamicControl
	{
		public ThroneMailItemBackground() : base("ThroneMail/ThroneMailItemBackground")
		{

		}

		public override UnityEngine.Transform ContentTransform
		{
			get
			{
				return Find("content");
			}
		}
	}
}
