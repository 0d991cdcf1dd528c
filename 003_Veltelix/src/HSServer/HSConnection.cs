/*
 * Connect closes any earlier connection and starts a background thread. That thread connects,
 * publishes the stream, then stays in ReadLoop, queueing each received text for TakeReceived on
 * the main thread. Send writes directly from the caller's thread on the published stream. The
 * _client reference marks which connection is current. Close and each new Connect replace it, and
 * every worker result (connect, read, failure) is checked against it, so a replaced connection can
 * neither queue texts nor set Error and the flags.
 */
namespace HSServer
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Net.Sockets;
    using System.Text;
    using System.Threading;

    /// <summary>
    /// One TCP connection to a server. Each frame, both ways, is a 4-byte little-endian length N and
    /// then N bytes: the plugin id and the UTF-8 JSON text. Connecting and reading run on worker
    /// threads; received texts wait in a queue until the main thread takes them.
    /// </summary>
    public class HSConnection
    {
        private readonly object _lock = new object();
        private readonly Queue<string> _received = new Queue<string>();
        private volatile TcpClient _client;
        private volatile NetworkStream _stream;

        public HSConnection(string name, PluginID defaultPluginID)
        {
            Name = name;
            DefaultPluginID = defaultPluginID;
        }

        public string Name { get; private set; }

        public PluginID DefaultPluginID { get; private set; }

        public string Host { get; private set; }

        public int Port { get; private set; }

        public bool IsConnected { get; private set; }

        public bool IsConnecting { get; private set; }

        /// <summary>
        /// The last connect or read failure; null while the connection is fine.
        /// </summary>
        public string Error { get; private set; }

        public void Connect(string host, int port)
        {
            // Closing first replaces _client, so a thread still busy with the previous connection
            // has its later results ignored.
            Close();
            Host = host;
            Port = port;
            Error = null;
            IsConnecting = true;
            TcpClient client = new TcpClient();
            _client = client;
            // A background thread keeps a blocked connect or read from holding the process open on
            // quit.
            new Thread(() => ConnectThread(client, host, port)) { IsBackground = true, Name = Name }.Start();
        }

        public void Close()
        {
            TcpClient client = _client;
            // _client is nulled before the close, so the read error the close causes on the worker
            // thread reaches Fail with a client that is no longer current, and Error stays null.
            _client = null;
            _stream = null;
            IsConnected = false;
            IsConnecting = false;
            if (client != null)
            {
                client.Close();
            }
            lock (_lock)
            {
                _received.Clear();
            }
        }

        public void Send(PluginID pluginID, string message)
        {
            // The volatile stream is read once. It is null before the connect ends or after Close
            // or Fail, and then the message is dropped without notice.
            NetworkStream stream = _stream;
            if (stream == null)
            {
                return;
            }

            byte[] text = Encoding.UTF8.GetBytes(message);
            // The frame holds the length field, the plugin byte and the text. Example: "{}" is 2
            // bytes, so the frame is 7 bytes, with length 3 written as 03 00 00 00, then the
            // plugin id, then the two text bytes.
            byte[] frame = new byte[4 + 1 + text.Length];
            WriteLength(frame, 1 + text.Length);
            frame[4] = (byte)pluginID;
            Buffer.BlockCopy(text, 0, frame, 5, text.Length);
            try
            {
                stream.Write(frame, 0, frame.Length);
            }
            catch (Exception exception)
            {
                // A write error marks this connection as failed with the exception's message, as a
                // read error does.
                Fail(_client, exception.Message);
            }
        }

        /// <summary>
        /// Takes the texts received so far, in arrival order.
        /// </summary>
        public List<string> TakeReceived()
        {
            lock (_lock)
            {
                // Copying and clearing happen under one lock, so each text the reader enqueues is
                // taken exactly once.
                List<string> list = new List<string>(_received);
                _received.Clear();
                return list;
            }
        }

        private void ConnectThread(TcpClient client, string host, int port)
        {
            try
            {
                client.Connect(host, port);
                client.NoDelay = true;
            }
            catch (Exception exception)
            {
                // An unreachable or refusing host ends here: Error is set and IsConnecting drops,
                // unless Close or another Connect replaced this client meanwhile.
                Fail(client, exception.Message);
                return;
            }

            // A Close or a newer Connect replaced _client while this thread was connecting. The
            // new socket is closed at once, and nothing is published.
            if (client != _client)
            {
                client.Close();
                return;
            }

            _stream = client.GetStream();
            // Connected before no longer connecting, so a reader never sees neither.
            IsConnected = true;
            IsConnecting = false;
            // The worker thread stays in ReadLoop for the connection's lifetime and leaves only
            // through an exception.
            ReadLoop(client, _stream);
        }

        private void ReadLoop(TcpClient client, NetworkStream stream)
        {
            byte[] header = new byte[4];
            try
            {
                while (true)
                {
                    ReadExactly(stream, header, 4);
                    // The four bytes are read as a little-endian int. The length counts the plugin
                    // byte, so 1 means an empty text. A size with the top bit set comes out
                    // negative and is rejected along with 0.
                    int length = header[0] | header[1] << 8 | header[2] << 16 | header[3] << 24;
                    if (length < 1)
                    {
                        throw new IOException("Bad frame length " + length);
                    }

                    byte[] body = new byte[length];
                    ReadExactly(stream, body, length);
                    // The first body byte (the plugin id) is skipped; only the UTF-8 text after it
                    // is queued.
                    string text = Encoding.UTF8.GetString(body, 1, length - 1);
                    lock (_lock)
                    {
                        // Close nulls _client before it clears the queue under this same lock.
                        // Late reads of a replaced connection are therefore either dropped here or
                        // cleared by Close, never delivered.
                        if (client == _client)
                        {
                            _received.Enqueue(text);
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                Fail(client, exception.Message);
            }
        }

        private static void ReadExactly(NetworkStream stream, byte[] buffer, int count)
        {
            int offset = 0;
            while (offset < count)
            {
                // Read may return fewer bytes than asked, so the loop continues until count bytes
                // are in. A return of 0 means the peer closed the stream.
                int read = stream.Read(buffer, offset, count - offset);
                if (read <= 0)
                {
                    throw new IOException("Connection closed by the server");
                }
                offset += read;
            }
        }

        private static void WriteLength(byte[] frame, int length)
        {
            // Writes the low byte first. Example: 300 (0x12C) becomes 2C 01 00 00.
            frame[0] = (byte)length;
            frame[1] = (byte)(length >> 8);
            frame[2] = (byte)(length >> 16);
            frame[3] = (byte)(length >> 24);
        }

        private void Fail(TcpClient client, string error)
        {
            // A failure of a connection that was already closed or replaced is not reported.
            if (client == null || client != _client)
            {
                return;
            }

            // _client is left as it is here, so a later error of the same client overwrites Error.
            // Only Close and Connect change which client is current.
            Error = error;
            IsConnected = false;
            IsConnecting = false;
            _stream = null;
            client.Close();
        }

        public override string ToString()
        {
            // Used as-is in log lines and in ConnectCoroutine's "Connection failed" text.
            return string.Format("{0} {1}:{2}", Name, Host, Port);
        }
    }
}
