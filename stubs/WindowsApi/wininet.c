/* Stand-in, for Mono on Linux, for wininet.dll's InternetGetConnectedState: connected when
   this machine has a network interface up other than loopback. */
#include <stddef.h>
#include <ifaddrs.h>
#include <net/if.h>

#define INTERNET_CONNECTION_LAN 0x02

int InternetGetConnectedState(int *flags, int reserved)
{
    struct ifaddrs *list, *item;
    int up = 0;
    if (getifaddrs(&list) != 0) { return 0; }
    for (item = list; item != NULL; item = item->ifa_next)
    {
        if ((item->ifa_flags & IFF_UP) && (item->ifa_flags & IFF_RUNNING) && !(item->ifa_flags & IFF_LOOPBACK)) { up = 1; }
    }
    freeifaddrs(list);
    if (flags != NULL) { *flags = up ? INTERNET_CONNECTION_LAN : 0; }
    return up;
}
