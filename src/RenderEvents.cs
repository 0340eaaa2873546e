/*
 * Parameterless delegate signatures marking the start and end of rendering.
 */
namespace CSGLPainter
{
    public delegate void RenderBegin();
    public delegate void RenderEnd();
}
