/* Stand-in for the SentinelSuperPro key driver library (sx32w.dll), which is a device that is
 * not here. It answers as a machine with the driver installed and no key attached: formatting,
 * initialising and choosing the contact server succeed, and every call that needs a key answers
 * 3 (no key found). It never reports a key. Mono loads it as libsx32w.so for "sx32w.dll". */

#define SP_SUCCESS 0
#define SP_UNIT_NOT_FOUND 3

unsigned short RNBOsproFormatPacket(void *packet, unsigned int packetSize) { return SP_SUCCESS; }
unsigned short RNBOsproInitialize(void *packet) { return SP_SUCCESS; }
unsigned short RNBOsproSetContactServer(void *packet, const char *serverName) { return SP_SUCCESS; }
unsigned short RNBOsproFindFirstUnit(void *packet, unsigned short developerID) { return SP_UNIT_NOT_FOUND; }
unsigned short RNBOsproFindNextUnit(void *packet) { return SP_UNIT_NOT_FOUND; }
unsigned short RNBOsproRead(void *packet, unsigned short address, unsigned short *data) { return SP_UNIT_NOT_FOUND; }
unsigned short RNBOsproReleaseLicense(void *packet, unsigned short address, unsigned short *numSubLic) { return SP_UNIT_NOT_FOUND; }
