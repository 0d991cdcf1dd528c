/*
 * Wraps the native ProcessRegistrationData export in a static method, marshalling loginId as a
 * Unicode string and returning its uint result unchanged.
 */
using UnityEngine;

using System.Runtime.InteropServices;

public class NativeExtension : MonoBehaviour {
	[DllImport ( "nativeextension", EntryPoint = "ProcessRegistrationData", CharSet = CharSet.Unicode )]
	static extern uint ProcessRegistrationData (string loginId, int network);

	public static uint GetRegistrationData( string loginId, int network ) {
		uint arrLen = ProcessRegistrationData ( loginId, network );
		return arrLen;
	}	
}
