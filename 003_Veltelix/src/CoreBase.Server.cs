using Server;

public partial class CoreBase
{
	public static ServerController Server { get; private set; }

	partial void CreateServer()
	{
		// Created once per run: the controller subscribes to the socket for good.
		Server = new ServerController();
	}
}
