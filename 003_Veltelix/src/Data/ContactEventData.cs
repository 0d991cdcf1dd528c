/*
 * Builds one ContactData per element of the event's "cnt" array, in order; a missing array leaves
 * the list empty.
 */
using System.Collections.Generic;
using Server;
namespace Data
{
	public class ContactEventData
	{
		public readonly List<ContactData> List = new List<ContactData>();

		public ContactEventData( SocketEventData data )
		{
			var _array = data.GetArray("cnt");

			if(_array == null)
			{
				return;
			}

			foreach(var element in _array)
			{
				List.Add(new ContactData(element));
			}
		}
	}
}
