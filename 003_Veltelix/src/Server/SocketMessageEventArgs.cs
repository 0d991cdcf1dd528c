/*
 * Event arguments that carry one parsed SocketEventData, set in the constructor and read-only
 * afterward.
 */
using System;
using SimpleJson;

namespace Server
{
    /// <summary>
    /// Прочитанный ответ с сервера
    /// </summary>
    public class SocketMessageEventArgs : EventArgs
    {
        public SocketMessageEventArgs(SocketEventData jo)
        {
            Event = jo;
        }

        public SocketEventData Event { get; private set; }
    }
}
