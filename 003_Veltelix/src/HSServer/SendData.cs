/*
 * Pairs a plugin ID byte with a payload; the constructor stores both as given, keeping the
 * caller's array reference.
 */
namespace HSServer
{
    using System;

    using DWORD = System.UInt32;
    using WORD = System.UInt16;
    using BYTE = System.Byte;
    using QWORD = System.UInt64;

    internal class SendData
    {
        public byte PluginID;
        public byte[] Data;

        public SendData(byte pluginID, byte[] data)
        {
            PluginID = pluginID;
            Data = data;
        }
    }
}
