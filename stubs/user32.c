/* Stand-in for the Windows shell's user32.dll, a host that is not here. It answers as a desktop
 * with no notification area: no window of any class is found. Mono loads it as libuser32.so for
 * "user32.dll". */

#include <stddef.h>

void *FindWindow(const char *className, const char *windowName) { return NULL; }
void *FindWindowEx(void *parent, void *childAfter, const char *className, const char *windowName) { return NULL; }
int GetClientRect(void *window, int *rect) { return 0; }
long SendMessage(void *window, unsigned int message, long wParam, long lParam) { return 0; }
