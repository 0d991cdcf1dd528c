/*
 * Event data carrying one error message string, set only at construction.
 */
using System;

public class HSErrorEventArgs : EventArgs
{
	public HSErrorEventArgs(string msg)
	{
		this.Message = msg;
	}

	public string Message { get; private set; }
}
