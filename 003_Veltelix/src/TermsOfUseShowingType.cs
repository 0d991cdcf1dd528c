using System;

/// <summary>
/// When the terms of use are shown. With AfterStart the accepted version is sent once the city has
/// loaded (act.tou) instead of with the game login (usr.atn "tou").
/// </summary>
[Flags]
public enum TermsOfUseShowingType
{
	None = 0,
	AfterStart = 1
}
