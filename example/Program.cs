/*
 * Runs a minimal Windows Forms host for the painter. The constructor adds a resource manager and a
 * painter that fills the form. OnLoad then initialises the manager, hands it to the painter,
 * builds the scene, gives it to the painter with its camera settings, subscribes to drag bitmaps
 * and starts rendering. The scene is a world transform holding one geonode of two triangles that
 * cover SceneRect. The handle fields carry the scene objects from BuildScene to OnFormClosed,
 * which disposes the controls before releasing those handles.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using CSGLPainter;

namespace CSGLPainterExample
{
    /// <summary>
    /// Does what a host program does with CSGLPainter: a hidden resource manager, a painter filling
    /// the form, a scene of two coloured triangles over the rectangle (0, 0, 200, 100), and the
    /// bitmap of each Ctrl+right drag reported on the console.
    /// </summary>
    public class MainForm : Form
    {
        /// <summary>
        /// The same rectangle gives both the triangle corners and the initial camera, so the drawn
        /// area and the starting view match.
        /// </summary>
        private static readonly RectangleF SceneRect = new RectangleF(0, 0, 200, 100);
        private GLResourceMgr m_resourceMgr = new GLResourceMgr();
        private GLPainter m_painter = new GLPainter();
        /// <summary>
        /// These are filled by BuildScene during OnLoad and released in OnFormClosed.
        /// </summary>
        private uint m_hScene, m_hTrans, m_hVas;

        public MainForm()
        {
            Text = "CSGLPainter example";
            ClientSize = new Size(640, 480);
            m_painter.Dock = DockStyle.Fill;
            Controls.Add(m_resourceMgr);
            Controls.Add(m_painter);
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // The fonts folder is passed as the manager's font path. A false result is only
            // logged, and loading carries on.
            if (!m_resourceMgr.Initialize(Environment.GetFolderPath(Environment.SpecialFolder.Fonts)))
            {
                Console.WriteLine("The GL resource manager could not be initialised.");
            }
            m_painter.Initialize(m_resourceMgr);
            BuildScene();
            m_painter.SetScene(m_hScene);
            // As in the tests' setup, the numbers are the zoom step (1.2), the scale range (0.1 to
            // 20) and the starting scale (1).
            m_painter.SetInitSceneCamInfo(SceneRect, 1.2f, 0.1f, 20f, 1f);
            m_painter.MouseDraggingBmpEvent += OnDraggingBmp;
            // Rendering starts only after the scene, camera and event handler are in place.
            m_painter.StartRendering();
        }

        private void BuildScene()
        {
            m_hScene = GLPainterSg.CreateScene();
            GLPainterSg.SceneSetBgColor(m_hScene, 32, 32, 64, 255);
            m_hTrans = GLPainterSg.CreateTransformWorld();

            // In RectangleF, Top is Y (0) and Bottom is Y + Height (100), so b is the lower and t
            // the upper world edge.
            float l = SceneRect.Left, b = SceneRect.Top, r = SceneRect.Right, t = SceneRect.Bottom;
            // Two triangles of three xyz vertices each: (0,0),(200,0),(200,100) and
            // (0,0),(200,100),(0,100) together cover the rectangle.
            float[] vertices = { l, b, 0, r, b, 0, r, t, 0, l, b, 0, r, t, 0, l, t, 0 };
            m_hVas = GLPainterSg.CreateVertexAttributeSet();
            // 18 floats of 4 bytes each need a 72-byte unmanaged buffer, which is passed as 18 / 3
            // = 6 vertices.
            IntPtr buffer = Marshal.AllocHGlobal(vertices.Length * 4);
            Marshal.Copy(vertices, 0, buffer, vertices.Length);
            GLPainterSg.VasSetVertices(m_hVas, buffer, (uint)(vertices.Length / 3));
            Marshal.FreeHGlobal(buffer);

            uint triangles = GLPainterSg.CreateExTriangles(m_hVas);
            uint geonode = GLPainterSg.CreateExGeonode_v1(triangles, 0, 160, 255, 255);
            GLPainterSg.TransAddGeonode(m_hTrans, geonode);
            // The geonode and triangles handles are released right after use; only the transform,
            // scene and vertex set handles are kept for OnFormClosed.
            GLPainterSg.RemoveGeonode(geonode);
            GLPainterSg.RemoveDrawable(triangles);
            GLPainterSg.SceneAddTransform(m_hScene, m_hTrans);
        }

        private void OnDraggingBmp(object sender, Bitmap bmp)
        {
            Console.WriteLine("Dragged bitmap: {0}x{1}", bmp.Width, bmp.Height);
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            // The painter goes before the resource manager whose context it shares.
            m_painter.Dispose();
            m_resourceMgr.Dispose();
            // The transform is taken out of the scene before it is removed, and the scene goes
            // last.
            GLPainterSg.SceneRemoveTransform(m_hScene, m_hTrans);
            GLPainterSg.RemoveTransform(m_hTrans);
            GLPainterSg.RemoveVertexAttributeSet(m_hVas);
            GLPainterSg.RemoveScene(m_hScene);
            base.OnFormClosed(e);
        }

        [STAThread]
        public static void Main()
        {
            Application.EnableVisualStyles();
            Application.Run(new MainForm());
        }
    }
}
