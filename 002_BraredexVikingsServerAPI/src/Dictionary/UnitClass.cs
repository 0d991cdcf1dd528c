using System;

namespace Braredex.Vikings.Server.API.Dictionary
{
    [Serializable]
    public enum UnitClass
    {
        /// <summary>
        /// Attack and spy units are told apart by this code.
        /// </summary>
        Undefined = 0,
        Attack = 1,
        Spy = 2,
        // Names the client uses that the list lacked; added after the existing values.
        Infantry = 3,
        // The send panels' names of the attack and spy classes.
        Military = Attack,
        Recon = Spy
    }
}
