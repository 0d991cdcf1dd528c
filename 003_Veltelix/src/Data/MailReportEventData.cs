/*
 * Turns each node in a socket event's "mal" array into a non-alliance ReportMailData; a missing
 * array leaves the list empty.
 */
using System.Collections.Generic;
using Server;

namespace Data
{
	public class MailReportEventData
	{
		public readonly List<ReportMailData> List = new List<ReportMailData>();

		public MailReportEventData(SocketEventData data)
		{
			var array = data.GetArray("mal");
			if (array == null)
				return;
			foreach (var node in array)
			{
				this.List.Add(new ReportMailData(node, false));
			}
		}
	}
}
