/*
 * Awake creates the two connections. Update then drains them each frame, the balancer before the
 * game server. Each text is parsed with JSON.Parse and passed to ProcessMessage, and texts that
 * fail to parse are logged and skipped. After draining a connection, Receive compares its state
 * with the _wasConnected flag to detect a loss. Connect and Disconnect clear that flag, so a
 * failed first connect or a deliberate close never raises Disconnected. Send checks that the
 * connection is open before handing the text to HSConnection.
 */
namespace HSServer
{
    using System;
    using System.Collections.Generic;
    using Server;
    using SimpleJson;
    using UnityEngine;

    /// <summary>
    /// Holds the balancer and the game server connections. In the player loop it takes what each
    /// connection received and raises ProcessMessage on the main thread, once per JSON object (a
    /// received array gives one event per element).
    /// </summary>
    public class SocketManager : MonoBehaviour
    {
        public event ParameterHandler<SocketMessageEventArgs> ProcessMessage;

        /// <summary>
        /// Raised on the main thread when an open connection is lost.
        /// </summary>
        public event ParameterHandler<HSConnection> Disconnected;

        public HSConnection BalancerSocket { get; private set; }

        public HSConnection GameSocket { get; private set; }

        /// <summary>
        /// Per connection, whether it was seen connected since the last Connect or Disconnect.
        /// Example: connected in frame 10 makes it true. If a read fails before frame 11, that
        /// frame finds it neither connected nor connecting, raises Disconnected once and resets the
        /// flag, so frame 12 raises nothing.
        /// </summary>
        private readonly Dictionary<HSConnection, bool> _wasConnected = new Dictionary<HSConnection, bool>();

        /// <summary>
        /// The live connection: the game server once connected, otherwise the balancer.
        /// </summary>
        public HSConnection ConnectedSocket
        {
            get
            {
                if (IsConnected(GameSocket))
                {
                    return GameSocket;
                }

                // The result is null when neither connection is open.
                return IsConnected(BalancerSocket) ? BalancerSocket : null;
            }
        }

        public bool IsGameConnected
        {
            get { return IsConnected(GameSocket); }
        }

        private void Awake()
        {
            BalancerSocket = new HSConnection("Balancer", PluginID.Balancer);
            GameSocket = new HSConnection("Game", PluginID.Game);
            _wasConnected[BalancerSocket] = false;
            _wasConnected[GameSocket] = false;
        }

        public bool IsConnected(HSConnection socket)
        {
            return socket != null && socket.IsConnected;
        }

        public void Connect(HSConnection socket, string host, int port)
        {
            CoreBase.Log("Connecting {0} to {1}:{2}", socket.Name, host, port);
            // The reset means a failed connect raises no Disconnected; ConnectCoroutine reports
            // that failure itself.
            _wasConnected[socket] = false;
            socket.Connect(host, port);
        }

        public void Disconnect(HSConnection socket)
        {
            // A deliberate close, as in Game.StopGame, resets the flag first, so it is not
            // reported as a lost connection.
            _wasConnected[socket] = false;
            socket.Close();
        }

        public void Send(PluginID pluginID, HSConnection socket, string message)
        {
            if (!IsConnected(socket))
            {
                // Messages to a closed connection are dropped, with a warning naming the
                // connection and the text.
                CoreBase.LogWarning("Send on a closed connection {0}: {1}", socket, message);
                return;
            }

            CoreBase.LogVerbose("-> {0} [{1}] {2}", socket.Name, pluginID, message);
            socket.Send(pluginID, message);
        }

        private void Update()
        {
            Receive(BalancerSocket);
            Receive(GameSocket);
        }

        private void Receive(HSConnection socket)
        {
            // TakeReceived empties the connection's queue, so each text is handled in one frame,
            // in arrival order.
            foreach (string text in socket.TakeReceived())
            {
                CoreBase.LogVerbose("<- {0} {1}", socket.Name, text);
                JSONNode node;
                try
                {
                    node = JSON.Parse(text);
                }
                catch (Exception exception)
                {
                    CoreBase.LogError("Bad message from {0}: {1}\n{2}", socket.Name, exception.Message, text);
                    // One unparsable text is logged and skipped; the texts after it are still
                    // handled.
                    continue;
                }

                // A top-level array is split into its elements. For example, [{"a":1},{"b":2}]
                // raises ProcessMessage twice, in array order.
                JSONArray array = node as JSONArray;
                if (array == null)
                {
                    Raise(node);
                    continue;
                }

                foreach (JSONNode element in array)
                {
                    Raise(element);
                }
            }

            // The state is checked only after draining, so texts that arrived before a loss are
            // delivered before Disconnected.
            if (socket.IsConnected)
            {
                _wasConnected[socket] = true;
            }
            else if (_wasConnected[socket] && !socket.IsConnecting)
            {
                _wasConnected[socket] = false;
                CoreBase.LogWarning("{0} disconnected: {1}", socket, socket.Error);
                if (Disconnected != null)
                {
                    Disconnected(socket);
                }
            }
        }

        private void Raise(JSONNode node)
        {
            if (ProcessMessage != null)
            {
                ProcessMessage(new SocketMessageEventArgs(new SocketEventData { Data = node, Type = SocketEventType.Message }));
            }
        }
    }
}
