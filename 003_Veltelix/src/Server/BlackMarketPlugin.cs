/*
 * Its constructor takes the server controller but neither subscribes to events nor stores it.
 */
using Data;
using UnityEngine;

namespace Server
{
	public class BlackMarketPlugin
	{
		public BlackMarketPlugin (ServerController server)
		{
		}
	}
}
