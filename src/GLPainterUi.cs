/*
 * Declares P/Invoke entry points into a native wrapper library for camera manipulators that drive
 * a GL painter's view. One of the two Create functions returns a manipulator as an opaque 32-bit
 * handle. That handle is the first argument of every other call, including RemoveCamManip, which
 * takes it back. Mouse button, motion, wheel and key events from the host UI are forwarded with
 * the nested enums, and CamManipSetRA ties a manipulator to a painter handle.
 */
using System;
using System.Runtime.InteropServices;
using System.Security;

namespace CSGLPainter
{
    public class GLPainterUi
    {
        /// <summary>
        /// The runtime resolves this name through its library search on the first call into any
        /// import. Every declaration below uses this constant, so renaming the native library means
        /// changing only this line.
        /// </summary>
        private const string CSPAINTER_NATIVE_DLL = "GLPainterWrapper.dll";
        /// <summary>
        /// Must match how the native functions are exported. On x86, a mismatch leaves the stack
        /// unbalanced after each call.
        /// </summary>
        private const CallingConvention CALLING_CONVENTION = CallingConvention.StdCall;

        /// <summary>
        /// Skips the code access security stack walk that the full framework would otherwise do on
        /// every call into native code.
        /// </summary>
        [SuppressUnmanagedCodeSecurity]
        [DllImport(CSPAINTER_NATIVE_DLL, CallingConvention = CALLING_CONVENTION)]
        public static extern System.UInt32 CreateTrackBallCameraManipulator();

        [SuppressUnmanagedCodeSecurity]
        [DllImport(CSPAINTER_NATIVE_DLL, CallingConvention = CALLING_CONVENTION)]
        public static extern System.UInt32 CreateOrthoCameraManipulator();

        [SuppressUnmanagedCodeSecurity]
        [DllImport(CSPAINTER_NATIVE_DLL, CallingConvention = CALLING_CONVENTION)]
        public static extern void RemoveCamManip(System.UInt32 h);

        /// <summary>
        /// `enable` has no MarshalAs, so it goes out as a 4-byte Win32 BOOL. The bool results
        /// elsewhere are read as a single byte.
        /// </summary>
        [SuppressUnmanagedCodeSecurity]
        [DllImport(CSPAINTER_NATIVE_DLL, CallingConvention = CALLING_CONVENTION)]
        public static extern void CamManipEnable(System.UInt32 hmani, bool enable);

        /// <summary>
        /// I1 reads a one-byte bool result. Without it the runtime would expect a 4-byte BOOL and
        /// could misread the upper bytes.
        /// </summary>
        [SuppressUnmanagedCodeSecurity]
        [DllImport(CSPAINTER_NATIVE_DLL, CallingConvention = CALLING_CONVENTION)]
        [return:MarshalAs(UnmanagedType.I1)]
        public static extern bool CamManipIsEnabled(System.UInt32 hmani);

        [SuppressUnmanagedCodeSecurity]
        [DllImport(CSPAINTER_NATIVE_DLL, CallingConvention = CALLING_CONVENTION)]
        public static extern void CamManipSetRA(System.UInt32 hmani, System.UInt32 hPainter);

        [SuppressUnmanagedCodeSecurity]
        [DllImport(CSPAINTER_NATIVE_DLL, CallingConvention = CALLING_CONVENTION)]
        [return: MarshalAs(UnmanagedType.I1)]
        public static extern bool CamManipUpdateFrame(System.UInt32 hmani);


        /// <summary>
        /// Apart from EKEY_NO_KEY, each value is a distinct single bit at 0x80 or above. The enum
        /// carries no Flags attribute, and its int value is what crosses to native code.
        /// </summary>
        public enum EKeyState
        {
            EKEY_NO_KEY = 0x0,
            EKEY_CONTROL = 0x80,
            EKEY_SHIFT = 0x100,
            EKEY_ALT = 0x200,
            EKEY_ACCELERATE = 0x400,
            EKEY_DECELERATE = 0x800,
            EKEY_HOTSPOT = 0x1000,
            EKEY_CONTINUE = 0x2000
        };

        /// <summary>
        /// EMouseButton is declared after this method; C# resolves nested types regardless of
        /// order. The button is marshaled as its underlying int.
        /// </summary>
        [SuppressUnmanagedCodeSecurity]
        [DllImport(CSPAINTER_NATIVE_DLL, CallingConvention = CALLING_CONVENTION)]
        [return: MarshalAs(UnmanagedType.I1)]
        public static extern bool CamManipMouseButtonDown(System.UInt32 hmani, EMouseButton btn, int x, int y);

        /// <summary>
        /// The button values 1, 2 and 4 are separate bits, with 0 meaning no button.
        /// </summary>
        public enum EMouseButton
        {
            EMOUSE_NO_BUTTON = 0,
            EMOUSE_LEFT = 1,
            EMOUSE_MIDDLE = 2,
            EMOUSE_RIGHT = 4
        };

        [SuppressUnmanagedCodeSecurity]
        [DllImport(CSPAINTER_NATIVE_DLL, CallingConvention = CALLING_CONVENTION)]
        [return: MarshalAs(UnmanagedType.I1)]
        public static extern bool CamManipMouseButtonUp(System.UInt32 hmani, EMouseButton btn, int x, int y);

        [SuppressUnmanagedCodeSecurity]
        [DllImport(CSPAINTER_NATIVE_DLL, CallingConvention = CALLING_CONVENTION)]
        [return: MarshalAs(UnmanagedType.I1)]
        public static extern bool CamManipMouseMotion(System.UInt32 hmani, int x, int y);

        /// <summary>
        /// The wheel delta is passed through unchanged, with no scaling or sign handling on this
        /// side.
        /// </summary>
        [SuppressUnmanagedCodeSecurity]
        [DllImport(CSPAINTER_NATIVE_DLL, CallingConvention = CALLING_CONVENTION)]
        [return: MarshalAs(UnmanagedType.I1)]
        public static extern bool CamManipMouseWheel(System.UInt32 hmani, int delta);


        [SuppressUnmanagedCodeSecurity]
        [DllImport(CSPAINTER_NATIVE_DLL, CallingConvention = CALLING_CONVENTION)]
        [return: MarshalAs(UnmanagedType.I1)]
        public static extern bool CamManipKeyDown(System.UInt32 hmani, EKeyState key);

        [SuppressUnmanagedCodeSecurity]
        [DllImport(CSPAINTER_NATIVE_DLL, CallingConvention = CALLING_CONVENTION)]
        [return: MarshalAs(UnmanagedType.I1)]
        public static extern bool CamManipKeyUp(System.UInt32 hmani, EKeyState key);

        [SuppressUnmanagedCodeSecurity]
        [DllImport(CSPAINTER_NATIVE_DLL, CallingConvention = CALLING_CONVENTION)]
        public static extern void CamManipSetMinMaxCloseDis(System.UInt32 hmani, float fMin, float fMax);

        [SuppressUnmanagedCodeSecurity]
        [DllImport(CSPAINTER_NATIVE_DLL, CallingConvention = CALLING_CONVENTION)]
        public static extern void CamManipSetScaleDelta(System.UInt32 hmani, float fScaleDelta);

        [SuppressUnmanagedCodeSecurity]
        [DllImport(CSPAINTER_NATIVE_DLL, CallingConvention = CALLING_CONVENTION)]
        public static extern void OrthoCamManipSetMinMaxScale(System.UInt32 hmani, float minScale , float maxScale);

        [SuppressUnmanagedCodeSecurity]
        [DllImport(CSPAINTER_NATIVE_DLL, CallingConvention = CALLING_CONVENTION)]
        public static extern void OrthoCamManipSetOriginalRgnHeight(System.UInt32 hmani, float fH);

        [SuppressUnmanagedCodeSecurity]
        [DllImport(CSPAINTER_NATIVE_DLL, CallingConvention = CALLING_CONVENTION)]
        public static extern void OrthoCamManipSetCurrentScale(System.UInt32 hmani, float curScale);

        /// <summary>
        /// The float result is returned by value; no conversion happens in managed code.
        /// </summary>
        [SuppressUnmanagedCodeSecurity]
        [DllImport(CSPAINTER_NATIVE_DLL, CallingConvention = CALLING_CONVENTION)]
        public static extern float OrthoCamManipGetCurrentScale(System.UInt32 hmani);
    }
}
