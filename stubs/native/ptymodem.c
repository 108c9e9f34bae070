/* Stand-in for a serial cable's modem-control lines, loaded with LD_PRELOAD: a pseudo-terminal
 * has none, and refuses the ioctls with which Mono's SerialPort sets DTR and RTS when it opens a
 * port. Where the kernel answers ENOTTY, TIOCMGET, TIOCMSET, TIOCMBIS and TIOCMBIC are answered
 * here, as by a connected device that holds DSR and CTS up; every other call is passed on. */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <errno.h>
#include <stdarg.h>
#include <sys/ioctl.h>

static const int device = TIOCM_DSR | TIOCM_CTS;
static int lines = TIOCM_DSR | TIOCM_CTS;

int ioctl(int fd, unsigned long request, ...)
{
    static int (*next)(int, unsigned long, void *);
    va_list args;
    void *arg;
    int result;

    va_start(args, request);
    arg = va_arg(args, void *);
    va_end(args);
    if (!next)
        next = (int (*)(int, unsigned long, void *))dlsym(RTLD_NEXT, "ioctl");
    result = next(fd, request, arg);
    if (result == -1 && errno == ENOTTY) {
        switch (request) {
        case TIOCMGET: *(int *)arg = lines; return 0;
        case TIOCMSET: lines = *(int *)arg | device; return 0;
        case TIOCMBIS: lines |= *(int *)arg; return 0;
        case TIOCMBIC: lines = (lines & ~*(int *)arg) | device; return 0;
        }
    }
    return result;
}
