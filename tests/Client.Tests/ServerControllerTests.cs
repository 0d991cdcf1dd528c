using System.Collections.Generic;
using Server;
using Xunit;
using static Client.Tests.ServerPluginTests;

namespace Client.Tests
{
	/// <summary>
	/// ServerController's dispatch of incoming messages to the listeners of their action name.
	/// </summary>
	public class ServerControllerTests
	{
		[Fact]
		public void AcknowledgementsInTheIgnoreListReachOnlyTheGeneralEvent()
		{
			ServerController server = Controller();
			var general = new List<string>();
			int listener = 0;
			server.Event += data => general.Add(data.ActionField);
			server.AddServerEventListener("act.rsa", data => listener++);

			Receive(server, "{\"e\":\"act.rsa\"}");
			Receive(server, "{\"nothing\":1}");

			Assert.Equal(new[] { "act.rsa" }, general);
			Assert.Equal(0, listener);
		}

		[Fact]
		public void ListenerAddedTwiceRunsTwiceAndOneRemovalLeavesOne()
		{
			ServerController server = Controller();
			int calls = 0;
			ServerController.ServerEventHandler handler = data => calls++;
			server.AddServerEventListener("tst.one", handler);
			server.AddServerEventListener("tst.one", handler);

			Receive(server, "{\"e\":\"tst.one\"}");
			server.RemoveServerEventListener("tst.one", handler);
			Receive(server, "{\"e\":\"tst.one\"}");

			Assert.Equal(3, calls);
		}

		[Fact]
		public void ChangesDuringDispatchTakeEffectFromTheNextMessage()
		{
			ServerController server = Controller();
			var calls = new List<string>();
			ServerController.ServerEventHandler second = data => calls.Add("second");
			ServerController.ServerEventHandler first = null;
			first = data =>
			{
				calls.Add("first");
				server.RemoveServerEventListener("tst.two", second);
				server.RemoveServerEventListener("tst.two", first);
			};
			server.AddServerEventListener("tst.two", data => throw new System.InvalidOperationException("listener fault"));
			server.AddServerEventListener("tst.two", first);
			server.AddServerEventListener("tst.two", second);

			Receive(server, "{\"e\":\"tst.two\"}");
			Receive(server, "{\"e\":\"tst.two\"}");

			// A throwing listener does not stop the others; the removals apply to the second message.
			Assert.Equal(new[] { "first", "second" }, calls);
		}
	}
}
