/* Stand-in for the client's native Android library "nativeextension": it has no registration data
   off the device, so it answers 0. Built by Plugins.csproj into libnativeextension.so. */
#include <stdint.h>

uint32_t ProcessRegistrationData (const uint16_t *loginId, int network)
{
	(void) loginId;
	(void) network;
	return 0;
}
