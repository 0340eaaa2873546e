/*
 * Stand-in for the two calls CSGLPainter makes into Windows' user32.dll, which these machines
 * lack; built as libuser32.so. There is no device context under X: the window handle stands for
 * its own device context, which the renderer stand-in only checks for being non-zero.
 */
#include <stdint.h>

intptr_t GetDC(intptr_t windowHandle)
{
    return windowHandle;
}

int ReleaseDC(intptr_t windowHandle, intptr_t deviceContext)
{
    return windowHandle != 0 && deviceContext != 0;
}
