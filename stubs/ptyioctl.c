/*
 * Stand-in for a serial line's modem-control lines, which a pseudo-terminal lacks. Loaded with
 * LD_PRELOAD, it lets Mono's SerialPort open a pty: Mono sets DTR and RTS through
 * ioctl(TIOCMGET) and ioctl(TIOCMSET), which a pty refuses with ENOTTY. Only those two refusals
 * become success (TIOCMGET reading no lines set); every other call goes to the real ioctl.
 */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <errno.h>
#include <stdarg.h>
#include <sys/ioctl.h>

int ioctl(int fd, unsigned long request, ...)
{
    static int (*real_ioctl)(int, unsigned long, ...);
    va_list args;
    va_start(args, request);
    void *arg = va_arg(args, void *);
    va_end(args);
    if (!real_ioctl)
        real_ioctl = (int (*)(int, unsigned long, ...))dlsym(RTLD_NEXT, "ioctl");
    int result = real_ioctl(fd, request, arg);
    if (result == -1 && errno == ENOTTY && (request == TIOCMGET || request == TIOCMSET))
    {
        if (request == TIOCMGET)
            *(int *)arg = 0;
        return 0;
    }
    return result;
}
