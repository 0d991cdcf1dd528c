/*
 * Sends plugin requests over a shared server connection and lets at most one request across all
 * plugins wait for a reply event at a time. A request with a wait command sent while another is
 * pending goes into a static FIFO queue. Queued requests are sent one by one as each wait ends
 * normally. While waiting, the instance that started the wait listens to server events and
 * "act.err". A matching event code ends the wait and sends the next queued request. An error ends
 * it with the error id and leaves the queue as it is. JSON helpers build the array payloads that
 * requests carry.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Firebase.Messaging;
using Braredex.Vikings.Server.API.Dictionary;
using SimpleJson;
using UnityEngine;

namespace Server
{
	public class BasePlugin
	{
		/// <summary>
		/// Static, so one queue is shared by every plugin instance; it holds only requests that
		/// have a wait command.
		/// </summary>
		private static readonly Queue<RequestBuilder> _queueCommandData = new Queue<RequestBuilder>();

		public static DateTime LastMessageTime { get; private set; }

		/// <summary>
		/// The controller given to the plugin's constructor, for plugins that register through it
		/// after construction.
		/// </summary>
		protected ServerController Server { get; private set; }

		protected BasePlugin()
		{
		}

		protected BasePlugin(ServerController server)
		{
			Server = server;
		}
		
		protected void SendAndWait(RequestBuilder request)
		{
			// The wait ends when a server event whose code equals the request's own command
			// arrives.
			request.WaitCommand = request.Command;
			Send(request);
		}

		protected void Send(RequestBuilder request)
		{
			if (!CoreBase.Socket || !CoreBase.Socket.IsConnected(request.Socket))
			{
				CoreBase.LogWarning("Sending message '{2}' while socket not exist or not connected.\nSocket '{0}', game connected '{1}'"
					, CoreBase.Socket, 
					CoreBase.Socket != null && CoreBase.Socket.IsGameConnected, 
					request.ToString());
				// The request is dropped, not queued, so it will not be retried later.
				return;
			}

			if (request.SingleInstance)
			{
				// Single-instance requests are compared by ToSortedString against both the pending
				// request and every queued one.
				if (IsWaitCommand && !string.IsNullOrEmpty(WaitingCommandData) && WaitingCommandData == request.ToSortedString())
				{
					CoreBase.LogWarning("Duplicate send of single instance command: '{0}'", request.Command);
					return;
				}

				if (_queueCommandData.Any(req => req.ToSortedString() == request.ToSortedString()))
				{
					CoreBase.LogWarning("Duplicate send of single instance command: '{0}'", request.Command);
					return;
				}
			}

			if (!string.IsNullOrEmpty(request.WaitCommand))
			{
				if (IsWaitCommand)
					_queueCommandData.Enqueue(request);
				else
				{
					LastMessageTime = DateTime.Now;
					CoreBase.Server.SendMessage(request.Socket, request.ToString(), request.PluginID);
					WaitCommand(request.WaitCommand);
					// IsWaitCommand was false and WaitCommand is non-empty, so WaitCommand
					// succeeds here and the stored data belongs to this request.
					WaitingCommandData = request.ToSortedString();
				}
			} else
			{
				LastMessageTime = DateTime.Now;
				CoreBase.Server.SendMessage(request.Socket, request.ToString(), request.PluginID);
			}
		}

		public static bool IsWaitCommand => !string.IsNullOrEmpty(WaitingCommand);
		public static string WaitingCommand { get; private set; }
		public static string WaitingCommandData { get; private set; }
		public static event Parameter3Handler<string, CommandWaitingType, int> Waiting;

		private void WaitCommand(string command)
		{
			if (!string.IsNullOrEmpty(WaitingCommand))
			{
				CoreBase.LogError("Already wait command: executed '{0}', waiting '{1}'", command, WaitingCommand);
				return;
			}
			
			if (string.IsNullOrEmpty(command))
			{
				CoreBase.LogError("Wait empty command");
				return;
			}

			WaitingCommand = command;
			
			// Both handlers are instance methods, so the plugin that started the wait is the one
			// that ends it and sends the next queued request.
			CoreBase.Server.Event += EventHandler;
			CoreBase.Server.AddServerEventListener("act.err", ErrorHandler);
			
			Waiting?.Invoke(WaitingCommand, CommandWaitingType.Start, 0);
		}

		private void StopWait(bool error = false, int errorCode = 0)
		{
			if (string.IsNullOrEmpty(WaitingCommand))
				return;

			CoreBase.Server.Event -= EventHandler;
			CoreBase.Server.RemoveServerEventListener("act.err", ErrorHandler);
			
			string executedCommand = WaitingCommand;
			// Cleared before Send below so the dequeued request is sent at once instead of being
			// queued again.
			WaitingCommand = null;
			WaitingCommandData = null;
			
			Waiting?.Invoke(executedCommand, error ? CommandWaitingType.Exception : CommandWaitingType.Stop, errorCode);

			// After an error, queued requests stay until a later wait ends normally or Cleanup
			// clears them.
			if (error)
				return;
			
			if (_queueCommandData.Count == 0)
				return;

			// Goes through Send again, so the connection and duplicate checks apply again, and a
			// wait command starts the next wait.
			Send(_queueCommandData.Dequeue());
		}

		public void Cleanup()
		{
			_queueCommandData.Clear();
			// The queue is cleared first, so StopWait reports an Exception with code 0 if a wait
			// was pending and sends nothing further.
			StopWait(true);
		}
		
		private void ErrorHandler(SocketEventData data)
		{
			StopWait(true, data.GetInt("eid"));
		}

		private void EventHandler(SocketEventData data)
		{
			string eventCode = data.GetString("e");

			// Compared case-insensitively with the current culture; events with any other code
			// leave the wait running.
			if (string.Compare(eventCode, WaitingCommand, StringComparison.CurrentCultureIgnoreCase) != 0)
				return;

			StopWait();
		}

		protected JSONArray GetKeysArray(List<string> keys)
		{
			JSONArray array = new JSONArray();

			for (int index = 0; index <= keys.Count - 1; ++index)
				array.Add(keys[index]);

			return array;
		}

		protected JSONArray GetKeysArray(List<int> keys)
		{
			JSONArray array = new JSONArray();

			for (int index = 0; index <= keys.Count - 1; ++index)
				array.Add(keys[index]);

			return array;
		}

		protected JSONArray GetItemsArray(Dictionary<int, long> items)
		{
			JSONArray array = new JSONArray();

			foreach (KeyValuePair<int, long> item in items)
			{
				JSONClass node = new JSONClass();
				// Each entry becomes an object such as {"iid": 5, "c": 3} for key 5 and count 3.
				node["iid"] = item.Key;
				node["c"] = item.Value;
				array.Add(node);
			}

			return array;
		}

		protected JSONArray GetResourceArray(Dictionary<ResourceType, long> resource)
		{
			JSONArray array = new JSONArray();

			foreach (KeyValuePair<ResourceType, long> keyValuePair in resource)
			{
				JSONClass node = new JSONClass();
				// The enum is written as its integer value.
				node["rid"] = (int) keyValuePair.Key;
				node["v"] = keyValuePair.Value;
				array.Add(node);
			}

			return array;
		}
	}
}
