/*
 * Empty shaded dialog shell for the unit-removal flow; it adds no controls of its own.
 */
using System;
using Braredex.Vikings.Server.API.Dictionary;
using UnityEngine;

[Serializable]
internal class HospitalKillDialog : DynamicDialog
{
    #region ClassMethods

    public HospitalKillDialog()
        : base("EmptyDialogWithShading")
    {
    }

    #endregion ClassMethods
}
