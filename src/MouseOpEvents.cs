/*
 * Delegate signatures for mouse button down, up, move and wheel notifications carrying
 * MouseEventArgs, plus one passing a Bitmap while dragging.
 */
using System.Drawing;
using System.Windows.Forms;

namespace CSGLPainter
{
    public delegate void MouseOpBtnDown(object sender, MouseEventArgs e);
    public delegate void MouseOpBtnUp(object sender, MouseEventArgs e);
    public delegate void MouseOpBtnMove(object sender, MouseEventArgs e);
    public delegate void MouseOpWheel(object sender, MouseEventArgs e);
    public delegate void MouseDraggingBmp(object sender, Bitmap bmp);
}
