/*
 * Supplies the assault list item's count colors as bracketed NGUI hex tags: one default, one for
 * counts below the maximum and one for a full count.
 */
using Braredex.Vikings.Server.API.Dictionary;
using Data;

namespace Veltelix
{
	public class AssaultListItem : global::AssaultListItem
	{
		public AssaultListItem(AssaultData assaultData, string prefab = "Assault/AssaultListItem") : base(assaultData, prefab) { }

		protected override string DefaultCountColor
		{
			get { return "[553615]"; }
		}

		protected override string NotMaxCountColor
		{
			get { return "[8E0802]"; }
		}

		protected override string MaxCountColor
		{
			get { return "[EE1A04]"; }
		}
	}
}
