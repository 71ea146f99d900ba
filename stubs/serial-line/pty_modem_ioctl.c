/* Serial-line stand-in for runs and tests: a preload that lets Mono's SerialPort open a pty made
 * by socat. Mono sets DTR when it opens a port, and a pty refuses the modem-signal ioctls with
 * ENOTTY; here TIOCMGET, TIOCMSET, TIOCMBIS and TIOCMBIC succeed on a pty, TIOCMGET giving 0.
 * Build: gcc -shared -fPIC -o pty_modem_ioctl.so pty_modem_ioctl.c -ldl; load with LD_PRELOAD. */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <errno.h>
#include <stdarg.h>
#include <string.h>
#include <sys/ioctl.h>
#include <unistd.h>

int ioctl(int fd, unsigned long request, ...)
{
    static int (*real_ioctl)(int, unsigned long, void *);
    char name[64];
    va_list args;
    va_start(args, request);
    void *arg = va_arg(args, void *);
    va_end(args);
    if (!real_ioctl)
        real_ioctl = (int (*)(int, unsigned long, void *))dlsym(RTLD_NEXT, "ioctl");
    if ((request == TIOCMGET || request == TIOCMSET || request == TIOCMBIS || request == TIOCMBIC) &&
        ttyname_r(fd, name, sizeof name) == 0 && strncmp(name, "/dev/pts/", 9) == 0)
    {
        if (request == TIOCMGET)
            *(int *)arg = 0;
        return 0;
    }
    return real_ioctl(fd, request, arg);
}
