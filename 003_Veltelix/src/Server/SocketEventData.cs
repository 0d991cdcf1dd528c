/*
 * Holds one message received over the socket: its JSON payload, an action name read from the
 * payload's "e" field, and the local time the object was created. The typed getters share GetNode,
 * so a null payload, an empty name or a missing key all yield 0, false or null instead of an
 * exception.
 */
using System;
using Braredex.Vikings.Server.API;
using SimpleJson;
using UnityEngine;

namespace Server
{
    public class SocketEventData
    {
        private JSONNode _data;

        public SocketEventType Type;
        
        public int Id;
        
        public int FunctionId;

        /// <summary>
        /// Регистните на стринговые параметры завязаны на фронте. 
        /// В случае нестандартного регистра - конвертировать в JSONNode и доставать примитив через GetInt, GetBool, GetString methods.
        /// </summary>
        public JSONNode Data
        {
            get { return _data; }
            set
            {
                _data = value;
                // Setting null stores it but returns before "e" is read, so the previous
                // ActionField stays.
                if (_data == null)
                    return;
                
                ActionField = GetString("e");
            }
        }

        public string ActionField { get; private set; }

        public bool ServerDisconnect;

        /// <summary>
        /// Set once in the constructor from DateTime.Now, in local time, not when Data is assigned.
        /// </summary>
        public DateTime ReceiveTime { get; private set; }

        public JSONArray Parameters;

        public SocketEventData()
        {
            ReceiveTime = DateTime.Now;
        }

        #region GetPart

        public int GetInt(string param)
        {
            JSONNode node = GetNode(param);
            // A missing key and a stored 0 both give 0, so callers cannot tell them apart.
            return node != null ? node.AsInt : 0;
        }

        public long GetLong(string param)
        {
            JSONNode node = GetNode(param);
            return node != null ? node.AsLong : 0;
        }

        public bool GetBool(string param)
        {
            JSONNode node = GetNode(param);
            return node != null && node.AsBool;
        }

        public float GetFloat(string param)
        {
            JSONNode node = GetNode(param);
            return node != null ? node.AsFloat : 0;
        }

        public double GetDouble(string param)
        {
            JSONNode node = GetNode(param);
            return node != null ? node.AsDouble : 0;
        }

        public string GetString(string param)
        {
            JSONNode node = GetNode(param);
            // null marks a missing key; a present key returns its Value text.
            return node != null ? node.Value : null;
        }

        public JSONArray GetArray(string param)
        {
            JSONNode node = GetNode(param);
            return node != null ? node.AsArray : null;
        }
        
        #endregion GetPart

        #region private methods

        private JSONNode GetNode(string param)
        {
            if (_data==null || string.IsNullOrEmpty(param))
                return null;
            
            // ContainsKey is checked first so that a missing key returns null instead of whatever
            // the indexer yields for unknown keys.
            if (!_data.ContainsKey(param))
            {
                return null;
            }

            return _data[param];
        }
        
        #endregion
    }
}
