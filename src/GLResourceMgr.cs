/*
 * Hidden WinForms control that lends its window's device context to a native GL context and a
 * native resource manager, then exposes both handles for other code. Initialize takes the DC,
 * builds and initializes the context on it, then builds the resource manager on that context with
 * a font path. Dispose tears these down in the reverse order.
 */
using System;
using System.Windows.Forms;

namespace CSGLPainter
{
    public class GLResourceMgr : UserControl
    {
        uint m_hContext;
        uint m_hResourceMgr;
        IntPtr m_pDC = IntPtr.Zero;
        public GLResourceMgr()
        {
        }

        /// <summary>
        /// Returns false if context setup fails; the manager is still created, but `&amp;&amp;`
        /// short-circuits and skips its init.
        /// </summary>
        public bool Initialize(string fontPath)
        {
            bool result = false;

            m_pDC = User.GetDC(this.Handle);
            m_hContext = GLPainterRenderer.CreateWin32GLContext();
            result = GLPainterRenderer.GLContextWin32Init(this.m_hContext, this.m_pDC, 0);

            m_hResourceMgr = GLPainterRenderer.CreateResMgr();
            result = result && GLPainterRenderer.ResourceMgrInit(
                m_hResourceMgr, m_hContext, fontPath, GLPainterSg.EAntiAliasing.eAA);

            this.Visible = false;

            return result;
        }

        public uint HContext { get { return this.m_hContext; } }
        public uint HResourceMgr { get { return this.m_hResourceMgr; } }

        /// <summary>
        /// Zeroing the handles makes a second Dispose skip native cleanup. The context is removed
        /// only when a manager handle exists.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (m_hResourceMgr != 0)
            {
                GLPainterRenderer.ResourceMgrRelease(m_hResourceMgr);

                GLPainterRenderer.RemoveWin32GLContext(m_hContext);
                GLPainterRenderer.RemoveResourceMgr(m_hResourceMgr);

                m_hResourceMgr = m_hContext = 0;
            }
            if (m_pDC != IntPtr.Zero)
            {
                User.ReleaseDC(Handle, m_pDC);
                m_pDC = IntPtr.Zero;
            }
            base.Dispose(disposing);
        }
    }
}
