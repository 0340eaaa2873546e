/*
 * Declares the P/Invoke entry points a managed Windows Forms painter uses to drive a native OpenGL
 * wrapper library, plus the two user32 calls that get and release a window's device context.
 * Native objects (resource manager, painter, GL context) are identified only by uint handles
 * returned from the Create functions, then passed into the Init, Painter and Remove functions. A
 * device context from GetDC feeds GLContextWin32Init, and painters are bound to a context and
 * resource manager through PainterInitShared. No handle is wrapped or tracked here, so callers own
 * every lifetime and call order.
 */
using System;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;
using System.Security;
using System.Windows.Forms;

namespace CSGLPainter
{
    /// <summary>
    /// Every DC obtained through GetDC should be given back with ReleaseDC on the same window
    /// handle, because Win32 common device contexts are a limited shared resource.
    /// </summary>
    public class User
    {
        private const string CSUSER32_NATIVE_DLL = "user32.dll";
        /// <summary>
        /// StdCall matches the WINAPI convention that user32 exports use.
        /// </summary>
        private const CallingConvention CALLING_CONVENTION = CallingConvention.StdCall;	        

        /// <summary>
        /// Win32 GetDC returns IntPtr.Zero on failure, so check the result before handing it to
        /// GLContextWin32Init.
        /// </summary>
        [DllImport(CSUSER32_NATIVE_DLL, CallingConvention = CALLING_CONVENTION)]
        [SuppressUnmanagedCodeSecurity]
        public static extern IntPtr GetDC(IntPtr windowHandle);

        /// <summary>
        /// Without a MarshalAs attribute this bool is marshaled as a 4-byte Win32 BOOL, which
        /// matches the user32 signature.
        /// </summary>
        [DllImport(CSUSER32_NATIVE_DLL, CallingConvention = CALLING_CONVENTION)]
        [SuppressUnmanagedCodeSecurity]
        public static extern bool ReleaseDC(IntPtr windowHandle, IntPtr deviceContext);

    }

    /// <summary>
    /// Handles are plain uint values with no SafeHandle or finalizer, so a handle that is never
    /// passed to its Remove or Release call stays alive on the native side.
    /// </summary>
    public class GLPainterRenderer
    {
        /// <summary>
        /// The library is located through the normal DLL search only on the first call, so a
        /// missing file surfaces then as DllNotFoundException, not when the class loads.
        /// </summary>
        private const string CSPAINTER_NATIVE_DLL = "GLPainterWrapper.dll";
        private const CallingConvention CALLING_CONVENTION = CallingConvention.StdCall;

        /// <summary>
        /// I1 tells the marshaler the native return value is a one-byte bool; with the default
        /// 4-byte BOOL, stray upper bytes could read as true.
        /// </summary>
        [DllImport(CSPAINTER_NATIVE_DLL, CallingConvention = CALLING_CONVENTION)]
        [SuppressUnmanagedCodeSecurity]
        [return:MarshalAs(UnmanagedType.I1)]
        public static extern bool ImageOglInit();

        [DllImport(CSPAINTER_NATIVE_DLL, CallingConvention = CALLING_CONVENTION)]
        [SuppressUnmanagedCodeSecurity]
        public static extern uint CreateResMgr();

        [DllImport(CSPAINTER_NATIVE_DLL, CallingConvention = CALLING_CONVENTION)]
        [SuppressUnmanagedCodeSecurity]
        public static extern uint CreatePainter();

        [DllImport(CSPAINTER_NATIVE_DLL, CallingConvention = CALLING_CONVENTION)]
        [SuppressUnmanagedCodeSecurity]
        public static extern uint CreateWin32GLContext();

        [DllImport(CSPAINTER_NATIVE_DLL, CallingConvention = CALLING_CONVENTION)]
        [SuppressUnmanagedCodeSecurity]
        public static extern void RemoveResourceMgr(uint h);

        [DllImport(CSPAINTER_NATIVE_DLL, CallingConvention = CALLING_CONVENTION)]
        [SuppressUnmanagedCodeSecurity]
        public static extern void RemovePainter(uint h);

        [DllImport(CSPAINTER_NATIVE_DLL, CallingConvention = CALLING_CONVENTION)]
        [SuppressUnmanagedCodeSecurity]
        public static extern void RemoveWin32GLContext(uint h);

        /// <summary>
        /// CharSet.Unicode marshals fontDir as a UTF-16 wide string, and the enum crosses as its
        /// underlying integer value.
        /// </summary>
        [DllImport(CSPAINTER_NATIVE_DLL, CharSet = CharSet.Unicode, CallingConvention = CALLING_CONVENTION)]
        [SuppressUnmanagedCodeSecurity]
        [return:MarshalAs(UnmanagedType.I1)]
        public static extern bool ResourceMgrInit(uint hResMgr, uint hContext, string fontDir, GLPainterSg.EAntiAliasing eAAType);

        [DllImport(CSPAINTER_NATIVE_DLL, CallingConvention = CALLING_CONVENTION)]
        [SuppressUnmanagedCodeSecurity]
        public static extern void ResourceMgrRelease(uint hResMgr);

        [DllImport(CSPAINTER_NATIVE_DLL, CallingConvention = CALLING_CONVENTION)]
        [SuppressUnmanagedCodeSecurity]
        public static extern uint ResourceMgrContext(uint hResMgr);

        [DllImport(CSPAINTER_NATIVE_DLL, CallingConvention = CALLING_CONVENTION)]
        [SuppressUnmanagedCodeSecurity]
        public static extern void ResourceMgrEnterShareMode(uint hResMgr);

        [DllImport(CSPAINTER_NATIVE_DLL, CallingConvention = CALLING_CONVENTION)]
        [SuppressUnmanagedCodeSecurity]
        public static extern void ResourceMgrLeaveShareMode(uint hResMgr);

        [DllImport(CSPAINTER_NATIVE_DLL, CallingConvention = CALLING_CONVENTION)]
        [SuppressUnmanagedCodeSecurity]
        public static extern void PainterDestroy(uint hPainter);

        [DllImport(CSPAINTER_NATIVE_DLL, CharSet = CharSet.Unicode, CallingConvention = CALLING_CONVENTION)]
        [SuppressUnmanagedCodeSecurity]
        [return:MarshalAs(UnmanagedType.I1)]
        public static extern bool PainterInitShared(uint hPainter, uint hContext, uint hResMgr);

        [DllImport(CSPAINTER_NATIVE_DLL, CallingConvention = CALLING_CONVENTION)]
        [SuppressUnmanagedCodeSecurity]
        public static extern void PainterSetViewportSize(uint hPainter, uint width, uint height);

        [DllImport(CSPAINTER_NATIVE_DLL, CallingConvention = CALLING_CONVENTION)]
        [SuppressUnmanagedCodeSecurity]
        public static extern void PainterSetSceneData(uint hPainter, uint hScene, uint hViewState);

        [DllImport(CSPAINTER_NATIVE_DLL, CallingConvention = CALLING_CONVENTION)]
        [SuppressUnmanagedCodeSecurity]
        public static extern void PainterSetScene(uint hPainter, uint hScene);

        [DllImport(CSPAINTER_NATIVE_DLL, CallingConvention = CALLING_CONVENTION)]
        [SuppressUnmanagedCodeSecurity]
        public static extern void PainterSetViewState(uint hPainter, uint hViewState);

        [DllImport(CSPAINTER_NATIVE_DLL, CallingConvention = CALLING_CONVENTION)]
        [SuppressUnmanagedCodeSecurity]
        [return:MarshalAs(UnmanagedType.I1)]
        public static extern bool PainterRenderScene(uint hPainter);

        /// <summary>
        /// bEnable has no MarshalAs, so it crosses as a 4-byte BOOL; the same holds for the bool
        /// parameters of PainterSetPtLineAA, PainterGetIntersectPlZero and the Utils functions.
        /// </summary>
        [DllImport(CSPAINTER_NATIVE_DLL, CallingConvention = CALLING_CONVENTION)]
        [SuppressUnmanagedCodeSecurity]
        public static extern void PainterEnableDepthTest(uint hPainter, bool bEnable);

        [DllImport(CSPAINTER_NATIVE_DLL, CallingConvention = CALLING_CONVENTION)]
        [SuppressUnmanagedCodeSecurity]
        public static extern void PainterSetPtLineAA(uint hPainter, bool bPtAA, bool bLineAA);

        /// <summary>
        /// ref ints are passed as pointers, so the native side writes the window coordinates back
        /// into the caller's variables, and their incoming values are visible to it too.
        /// </summary>
        [DllImport(CSPAINTER_NATIVE_DLL, CallingConvention = CALLING_CONVENTION)]
        [SuppressUnmanagedCodeSecurity]
        public static extern void PainterGetScreenCoord(uint hPainter, double x, double y, double z, ref int winX, ref int winY);

        [DllImport(CSPAINTER_NATIVE_DLL, CallingConvention = CALLING_CONVENTION)]
        [SuppressUnmanagedCodeSecurity]
        public static extern void PainterGetWorldCoord(uint hPainter, Int32 winX, Int32 winY, ref double x, ref double y, ref double z);

        /// <summary>
        /// The outputs here are single-precision floats, unlike the doubles of
        /// PainterGetWorldCoord, so callers need float locals.
        /// </summary>
        [DllImport(CSPAINTER_NATIVE_DLL, CallingConvention = CALLING_CONVENTION)]
        [SuppressUnmanagedCodeSecurity]
        [return:MarshalAs(UnmanagedType.I1)]
        public static extern bool PainterGetIntersectPlZero(uint hPainter, int winX, int winY, ref float worldX, ref float worldY, bool bWndSrc);

        [DllImport(CSPAINTER_NATIVE_DLL, CallingConvention = CALLING_CONVENTION)]
        [SuppressUnmanagedCodeSecurity]
        [return:MarshalAs(UnmanagedType.I1)]
        public static extern bool PainterRenderToTexture(uint hPainter, uint hScene, uint hViewState, uint hTI);

        /// <summary>
        /// file is marshaled as a UTF-16 path because of CharSet.Unicode.
        /// </summary>
        [DllImport(CSPAINTER_NATIVE_DLL, CharSet = CharSet.Unicode, CallingConvention = CALLING_CONVENTION)]
        [SuppressUnmanagedCodeSecurity]
        [return:MarshalAs(UnmanagedType.I1)]
        public static extern bool PainterSaveBitmap(uint hPainter, string file);

        /// <summary>
        /// data must point to unmanaged or pinned memory of at least dataSize bytes, because the
        /// native side writes through the raw pointer; at one byte per channel a 640x480 RGBA
        /// region needs 640*480*4 = 1,228,800 bytes.
        /// </summary>
        [DllImport(CSPAINTER_NATIVE_DLL, CallingConvention = CALLING_CONVENTION)]
        [SuppressUnmanagedCodeSecurity]
        [return:MarshalAs(UnmanagedType.I1)]
        public static extern bool PainterGetFrameBufferRGBA(uint hPainter, int x, int y, int w, int h, IntPtr data, int dataSize);

        [DllImport(CSPAINTER_NATIVE_DLL, CallingConvention = CALLING_CONVENTION)]
        [SuppressUnmanagedCodeSecurity]
        public static extern void PainterMakeCurrent(uint hPainter);

        /// <summary>
        /// dc is a device context such as one returned by User.GetDC, and it must stay valid while
        /// the context is in use.
        /// </summary>
        [DllImport(CSPAINTER_NATIVE_DLL, CallingConvention = CALLING_CONVENTION)]
        [SuppressUnmanagedCodeSecurity]
        [return:MarshalAs(UnmanagedType.I1)]
        public static extern bool GLContextWin32Init(uint hContext, IntPtr dc, uint hSharedContext);

        /// <summary>
        /// The marshaler keeps these delegates alive only for the duration of this call, so the
        /// caller must hold references to them, for example in fields, for as long as native code
        /// may invoke them; otherwise the GC can collect them and the callbacks will crash.
        /// </summary>
        [DllImport(CSPAINTER_NATIVE_DLL, CallingConvention = CALLING_CONVENTION)]
        [SuppressUnmanagedCodeSecurity]
        public static extern void SetRenderCBs(uint hPainter, CbBst fnBST, CbTs fnTS);
    }

    /// <summary>
    /// The two Utils functions return their vertices by reference: data receives a native buffer
    /// pointer and vtxCount the number of vertices written, so the caller reads the buffer through
    /// Marshal methods using that count.
    /// </summary>
    public class GLPainterUtils
    {
        private const string CSPAINTER_NATIVE_DLL = "GLPainterWrapper.dll";
        private const CallingConvention CALLING_CONVENTION = CallingConvention.StdCall;

        /// Note that data is a pointer to a pointer which pointers to buffer to save the vertexes.
        [DllImport(CSPAINTER_NATIVE_DLL, CallingConvention = CALLING_CONVENTION)]
        [SuppressUnmanagedCodeSecurity]
        public static extern void UtilsGenRectVtxLL(float x, float y, float w, float h, ref IntPtr data, ref int vtxCount, bool closePath, int cornerSeg, float cornerR);

        /// Note that data is a pointer to a pointer which pointers to buffer to save the vertexes.
        [DllImport(CSPAINTER_NATIVE_DLL, CallingConvention = CALLING_CONVENTION)]
        [SuppressUnmanagedCodeSecurity]
        public static extern void UtilsGenRectVtxCC(float x, float y, float w, float h, ref IntPtr data, ref int vtxCount, bool closePath, int cornerSeg, float cornerR);

    } 
}
