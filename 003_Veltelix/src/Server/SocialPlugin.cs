/*
 * Links the player's account to an external sign-in service, restores an account from one, and
 * confirms or removes such a link. Link and Restore pick a command by service, copy the caller's
 * key-value pairs into request parameters and send them. Link always goes over the game socket,
 * while Restore uses the game or balancer socket as the caller asks. Two listened commands arrive
 * as raw data, and the handlers wrap that data in StateData or UserData for subscribers.
 */
namespace Server
{
	using static CoreBase;
	using Data.Social;
	using System.Collections.Generic;
	using Braredex.Vikings.Server.API;
	using Braredex.Vikings.Server.API.Dictionary;

	public class SocialPlugin : BasePlugin
	{

		#region Event Commands

		public static string StateChanged  = "usr.bgu"; 
		public static string User  = "usr.bui"; 
		public static string LinkConfirmCmd  = "abc.rba"; 
		public static string RestoreConfirmCmd  = "abc.cra"; 
		public static string UnlinkMsg  = "abc.uba"; 

		public static string FacebookLink  = "abc.bfb"; 
		public static string FacebookRestore  = "abc.rfb"; 
		public static string GameCenterLink  = "abc.bgc"; 
		public static string GameCenterRestore  = "abc.rgc"; 
		public static string PlayGamesLink  = "abc.bpgdc"; 
		public static string PlayGamesRestore  = "abc.rpgdc"; 

		#endregion

		#region Events
		
		public event ParameterHandler<StateData> StateEvent;
		
		public event ParameterHandler<UserData> UserEvent;
		
		#endregion
		
		#region Constructors

		public SocialPlugin(ServerController server)
		{
			server.AddServerEventListener(StateChanged, StateChangedHandler);
			server.AddServerEventListener(User, UserHandler);
		}
		#endregion
		
		#region Methods
		
		public void Link(BindingService serivce, Dictionary<string, string> data)
		{
			string cmd = string.Empty;
			
			// Any service other than the three listed leaves cmd empty, and the check below then
			// returns without sending anything.
			switch (serivce)
			{
			    case BindingService.FacebookFriends:
					cmd = FacebookLink;
					break;
				case BindingService.GameCenter:
					cmd = GameCenterLink;
					break;
				case BindingService.PlayGames:
					cmd = PlayGamesLink;
					break;
			}
			
			if (string.IsNullOrEmpty(cmd))
				return;
			
			Send(cmd, data, true);
		}
		
		public void Restore(BindingService serivce, Dictionary<string, string> data, bool toGameServer = true)
		{
			string cmd = string.Empty;

		    switch (serivce)
		    {
			    case BindingService.FacebookFriends:
			        cmd = FacebookRestore;
			        break;
			    case BindingService.GameCenter:
			        cmd = GameCenterRestore;
			        break;
			    case BindingService.PlayGames:
			        cmd = PlayGamesRestore;
			        break;
		    }
			
			if (string.IsNullOrEmpty(cmd))
				return;
			
			Send(cmd, data, toGameServer);
		}
		
		/// <summary>
		/// Copies the caller's dictionary first and enumerates the copy, so each pair becomes one
		/// request parameter; a null dictionary throws at the copy. With toGameServer false, the
		/// request goes over the balancer socket instead of the game socket.
		/// </summary>
		private void Send(string cmd, Dictionary<string, string> data, bool toGameServer = true)
		{
			    data = new Dictionary<string, string>(data);

			    RequestBuilder requestBuilder = RequestBuilder.Build(cmd);

			    requestBuilder.SetSocket(toGameServer ? Socket.GameSocket : Socket.BalancerSocket);

			    foreach (KeyValuePair<string, string> pair in data)
			    {
			        requestBuilder.AddParam(pair.Key, pair.Value);
			    }

			    SendAndWait(requestBuilder);
			
		}

		/// <summary>
		/// The confirm and unlink calls send only the service's integer value under bs and never
		/// set a socket on the builder.
		/// </summary>
		public void LinkConfirm(BindingService service)
		{
			SendAndWait(RequestBuilder.Build(LinkConfirmCmd).AddParam("bs", (int)service));
		}

		public void RestoreConfirm(BindingService service)
		{
			SendAndWait(RequestBuilder.Build(RestoreConfirmCmd).AddParam("bs", (int)service));
		}


		public void Unlink(BindingService service)
		{
			SendAndWait(RequestBuilder.Build(UnlinkMsg).AddParam("bs", (int)service));
		}
		#endregion
		
		#region Handlers
		
		private void StateChangedHandler(SocketEventData data)
		{
			if (StateEvent != null)
				StateEvent(new StateData(data.Data));
		}
		
		private void UserHandler(SocketEventData data)
		{
			if (UserEvent != null)
				UserEvent(new UserData(data.Data));
		}
		#endregion
	}
}
