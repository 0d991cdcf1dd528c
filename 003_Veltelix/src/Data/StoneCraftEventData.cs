/*
 * Holds the typed craft list that subclass constructors fill from their socket events.
 */
using System.Collections.Generic;



using SimpleJson;



using Braredex.Vikings.Server.API.Dictionary;

using Server;



namespace Data

{

	public abstract class StoneCraftEventData<T> where T : StoneCraftData

	{

		public readonly List<T> List = new List<T>();



		protected StoneCraftEventData() { }

	}

}
