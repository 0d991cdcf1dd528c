/*
 * Values are numbered from 0, so an unset field reads as Draft.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;
namespace Braredex.Vikings.Server.API.Dictionary
{
    public enum BoElementStatus: int
    {
        Draft,
        Active,
        Archived,
        ArchivedLive
    }
}
