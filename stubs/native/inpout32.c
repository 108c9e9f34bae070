/* Stand-in for inpout32.dll, the parallel-port I/O driver: Inp32, which PrintTool calls to read
 * a port's status, built as libinpout32.so beside PrintXP.dll.
 * Every port reads as a ready printer (0xDF: not busy, selected, paper present, no error) unless
 * INPOUT32_STATUS gives another status byte, such as 127 for a busy port. */
#include <stdlib.h>

int Inp32(int address)
{
    const char *status = getenv("INPOUT32_STATUS");
    return status && *status ? atoi(status) : 0xDF;
}
