/* Stand-in for Windows' user32 window functions SetParent and ShowWindow, built as libuser32.so
 * so that Mono finds it for "user32.dll". It only records a window's parent and visibility. */
#include "hwnd.h"

#define SW_HIDE 0

HWND__* SetParent(HWND__* child, HWND__* newParent)
{
    HWND__* old = child->parent;
    child->parent = newParent;
    return old;
}

int ShowWindow(HWND__* hwnd, int cmdShow)
{
    int wasVisible = hwnd->visible;
    hwnd->visible = cmdShow != SW_HIDE;
    return wasVisible;
}
