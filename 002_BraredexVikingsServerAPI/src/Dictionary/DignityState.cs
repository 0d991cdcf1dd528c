using System;

namespace Braredex.Vikings.Server.API.Dictionary {
    [Serializable]
    public enum DignityState {
        /// <summary>
        /// NotApplicable is separate from NotFree, so a dignity can be neither free nor taken.
        /// </summary>
        Undefined = 0,
        Free = 1,
        NotFree = 2,
        NotApplicable = 3,
        // Names the client uses that the list lacked; added after the existing values.
        Issued = 4
    }
}
