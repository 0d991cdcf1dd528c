using System;

namespace Braredex.Vikings.Server.API.Dictionary {
    [Serializable]
    public enum ResearchClass {
        /// <summary>
        /// Research branches; 0 means unset.
        /// </summary>
        Undefined = 0,
        Economy = 1,
        Forces = 2,
        Study = 3,
        Spy = 4,
        Monstr = 5,
        // Names the client uses that the list lacked; added after the existing values.
        Combat = 6,
        Race = 7
    }
}
