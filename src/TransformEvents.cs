/*
 * Transform-submission delegates: managed notifications plus Cdecl-marked signatures that native
 * code can invoke through function pointers.
 */
using System.Runtime.InteropServices;

namespace CSGLPainter
{
    public delegate void BeforeSubmitTransform();

    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate void CbBst();
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate void CbTs(uint transformUniqueId);
    public delegate void TransformSubmitted(uint transformUniqueId);

}
