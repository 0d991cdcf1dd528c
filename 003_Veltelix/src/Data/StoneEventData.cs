/*
 * Plain holder for the stone list that subclass constructors fill.
 */
using System.Collections.Generic;



using Server;



namespace Data

{

	public class StoneEventData<T> where T : StoneData

	{

		public readonly List<T> List = new List<T>();

	}

}
