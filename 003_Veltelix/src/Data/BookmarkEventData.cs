/*
 * Builds one BookmarkData per element of the event's "bkm" array, in order; a missing array leaves
 * the list empty.
 */
using System.Collections.Generic;
using Server;

namespace Data
{
	public class BookmarkEventData
	{
		public readonly List<BookmarkData> List = new List<BookmarkData>();

		public BookmarkEventData( SocketEventData data )
		{
			var array = data.GetArray("bkm");
			if(array == null)
			{
				return;
			}

			foreach(var element in array)
			{	
				List.Add(new BookmarkData(element));
			}
		}
	}
}
