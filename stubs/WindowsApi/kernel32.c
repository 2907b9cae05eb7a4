/* Stand-in, for Mono on Linux, for the kernel32.dll console calls of the program
   (AttachConsole, AllocConsole, FreeConsole, GetLastError). The process already writes to
   the terminal it was started from, so there is no console to make or give up. */
#include <errno.h>
#include <unistd.h>

int AttachConsole(int pid) { return isatty(STDOUT_FILENO) || isatty(STDERR_FILENO); }
int AllocConsole(void) { return 1; }
int FreeConsole(void) { return 1; }
int GetLastError(void) { return errno; }
