/* Stand-in for a Windows window handle, shared by the whiteboard SDK stand-in (which makes the
 * board's window) and the user32 stand-in (which parents and shows it). */
#ifndef HWND_STANDIN_H
#define HWND_STANDIN_H

typedef struct HWND__
{
    struct HWND__* parent;
    int visible;
} HWND__;

#endif
