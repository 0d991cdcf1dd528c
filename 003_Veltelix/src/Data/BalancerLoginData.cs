/*
 * Turns a balancer login socket event into account fields, client settings and the list of game
 * servers the client may connect to. The constructor reads every value at once, so the object is a
 * snapshot of that event. GetServer then looks servers up by id in the parsed list.
 */
using System.Collections.Generic;
using Server;

namespace Data
{
    public class BalancerLoginData
    {
        public readonly List<BalancerLoginServer> Servers = new List<BalancerLoginServer>();

        public BalancerLoginData(SocketEventData data)
        {
            UserId = data.Data["uid"].AsInt;
            ServerId = data.Data["sid"].AsInt;
            Token = data.Data["tn"].Value;
            UseFbAvatar = data.Data["av"].AsBool;
            FbConnect = data.Data["fb"].Value;
            TermsOfUseVersion = data.Data["tof"].AsLong;
            // The "us" field is itself a JSON string that is parsed a second time. When parsing
            // yields null, an empty object is used, so Settings is never built from null.
            Settings = new SettingsData(SimpleJson.JSON.Parse(data.Data["us"].Value) ?? new SimpleJson.JSONClass());
            SimpleJson.JSONArray array = data.Data["sct"].AsArray;
            foreach (SimpleJson.JSONNode element in array)
            {
                Servers.Add(new BalancerLoginServer(element["id"].AsInt, element["host"].Value, element["port"].AsInt));
            }
        }

        public int UserId { get; private set; }
        
        /// <summary>
        /// Unlike the other values, ServerId can be reassigned after construction.
        /// </summary>
        public int ServerId { get; set; }

        public string Token { get; private set; }

        public bool UseFbAvatar { get; private set; }

        public string FbConnect { get; private set; }
        
        public long TermsOfUseVersion { get; private set; }

        public SettingsData Settings { get; private set; }

        /// <summary>
        /// Searches Servers in order. The first entry with a matching id wins, and null means no
        /// server with that id was sent.
        /// </summary>
        public BalancerLoginServer GetServer(int id)
        {
            for(int i = 0, count = Servers.Count; i < count; i++)
            {
                BalancerLoginServer server = Servers[i];
                if (server.Id == id)
                {
                    return server;
                }
            }
            return null;
        }
    }

    public class BalancerLoginServer
    {
        public BalancerLoginServer(int id, string host, int port)
        {
            Id = id;
            Host = host;
            Port = port;
        }

        public int Id { get; private set; }

        public string Host { get; private set; }
        
        public int Port { get; private set; }
    }
}
