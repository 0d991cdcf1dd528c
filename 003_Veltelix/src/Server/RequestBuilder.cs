/*
 * Builds one outgoing server request as a JSON object whose "e" key holds the command, along with
 * settings such as the reply command to wait for, the connection and a plugin id. A static Build
 * or BuildFromJSON call creates the builder, and chained AddParam and Set calls fill it in and
 * return the same builder. ToString or ToSortedString then gives the text wrapped in square
 * brackets.
 */
using HSServer; 

namespace Server
{
    public class RequestBuilder
    {
        public string Command;
        public string WaitCommand;
        public bool SingleInstance;
        public HSConnection Socket;
        public PluginID? PluginID;

        private SimpleJson.JSONClass json;

        /// <summary>
        /// Every other constructor chains here, so each builder starts on the game socket until
        /// SetSocket replaces it.
        /// </summary>
        private RequestBuilder()
        {
            Socket = CoreBase.Socket.GameSocket;
        }

        private RequestBuilder(string command, string waitCommand = null) : this()
        {
            Command = command;
            json = new SimpleJson.JSONClass();
            json["e"] = command;
            WaitCommand = waitCommand;
        }

        /// <summary>
        /// Uses the given object without copying it, so later AddParam calls also change the
        /// caller's object. Command is read once, from its "e" value.
        /// </summary>
        private RequestBuilder(SimpleJson.JSONClass json, string waitCommand = null) : this()
        {
            if (json == null) throw new System.ArgumentNullException("json");
            if (!json.ContainsKey("e")) throw new System.ArgumentException("not contains command(\"e\")", "json");
            
            this.json = json;
            Command = json["e"].Value;
            WaitCommand = waitCommand;
        }

        public static RequestBuilder Build(string command, string waitCommand = null)
        {
            return new RequestBuilder(command, waitCommand);
        }

        public static RequestBuilder BuildFromJSON(SimpleJson.JSONClass json, string waitCommand = null)
        {
            return new RequestBuilder(json, waitCommand);
        }

        /// <summary>
        /// Each overload writes one key and returns this for chaining. A key given twice keeps the
        /// last value. Writing "e" changes the command that is sent but not the Command field.
        /// </summary>
        public RequestBuilder AddParam(string key, bool value)
        {
            json[key].AsBool = value;
            return this;
        }

        public RequestBuilder AddParam(string key, string value)
        {
            json[key] = value;
            return this;
        }

        public RequestBuilder AddParam(string key, int value)
        {
            json[key] = value;
            return this;
        }

        public RequestBuilder AddParam(string key, long value)
        {
            json[key] = value;
            return this;
        }

        public RequestBuilder AddParam(string key, double value)
        {
            json[key].AsDouble = value;
            return this;
        }

        public RequestBuilder AddParam(string key, SimpleJson.JSONArray value)
        {
            json[key] = value;
            return this;
        }

        public RequestBuilder AddParam(string key, SimpleJson.JSONClass value)
        {
            json[key] = value;
            return this;
        }

        public RequestBuilder SetSingleInstance(bool singleInstance)
        {
            SingleInstance = singleInstance;
            return this;
        }

        public RequestBuilder SetSocket(HSConnection socket)
        {
            Socket = socket;
            return this;
        }

        public RequestBuilder SetPlaginID(PluginID? pluginID)
        {
            PluginID = pluginID;
            return this;
        }

        public override string ToString()
        {
            return string.Format("[{0}]", json.ToString());
        }

        /// <summary>
        /// Uses the same bracketed form as ToString, built from the object's ToSortedString
        /// instead.
        /// </summary>
        public string ToSortedString()
        {
            return string.Format("[{0}]", json.ToSortedString());
        }
    }
}
