using UnityEngine;

using System.Runtime.InteropServices;

public class NativeExtension : MonoBehaviour {
	[DllImport ( "nativeextension", EntryPoint = "ProcessRegistrationData", CharSet = CharSet.Unicode )]
	static extern uint ProcessRegistrationData (string loginId, int network);

	/// <summary>
	/// Returns the native call's uint result unchanged; strings are marshalled as UTF-16. The
	/// native library ships with the Android build only, so elsewhere there is no data (0).
	/// </summary>
	public static uint GetRegistrationData( string loginId, int network ) {
		if (Application.platform != RuntimePlatform.Android) {
			return 0;
		}
		uint arrLen = ProcessRegistrationData ( loginId, network );
		return arrLen;
	}	
}
