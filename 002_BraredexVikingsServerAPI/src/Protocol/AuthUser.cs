using System;

namespace Braredex.Vikings.Server.API.Protocol
{
    //These constants names must be the same as named in protocol
    public static class AuthUser
    {
        /// <summary>
        /// Values are the literal key strings on the wire; renaming the constant is fine, changing
        /// the string is not.
        /// </summary>
        public const string Name = "scl.atn";
        public const string Version = "v";
        public const string Network = "nid";
    }
}
