using System;
using System.Drawing;
using System.Windows.Forms;

namespace CSGLPainter.Tests
{
    /// <summary>
    /// A GLPainter whose mouse handlers a test can call as Windows Forms would.
    /// </summary>
    public class TestPainter : GLPainter
    {
        public void PressAt(MouseButtons button, int x, int y) { OnMouseDown(new MouseEventArgs(button, 1, x, y, 0)); }
        public void ReleaseAt(MouseButtons button, int x, int y) { OnMouseUp(new MouseEventArgs(button, 1, x, y, 0)); }
        public void MoveTo(MouseButtons button, int x, int y) { OnMouseMove(new MouseEventArgs(button, 0, x, y, 0)); }
        public void WheelAt(int delta, int x, int y) { OnMouseWheel(new MouseEventArgs(MouseButtons.None, 0, x, y, delta)); }
        public void DoubleClickAt(MouseButtons button, int x, int y) { OnMouseDoubleClick(new MouseEventArgs(button, 2, x, y, 0)); }
    }

    /// <summary>
    /// A shown 400x300 form holding a resource manager and a painter docked to fill it, joined as
    /// a host program joins them, with a scene of one world transform on a red background.
    /// </summary>
    public sealed class TestView : IDisposable
    {
        public readonly Form Form = new Form();
        public readonly GLResourceMgr ResourceMgr = new GLResourceMgr();
        public readonly TestPainter Painter = new TestPainter();
        public readonly uint Scene = GLPainterSg.CreateScene();
        public readonly uint WorldTransform = GLPainterSg.CreateTransformWorld();

        public TestView()
        {
            Form.ClientSize = new Size(400, 300);
            Painter.Dock = DockStyle.Fill;
            Form.Controls.Add(ResourceMgr);
            Form.Controls.Add(Painter);
            Form.Show();
            ResourceMgr.Initialize(".");
            Painter.Initialize(ResourceMgr);

            GLPainterSg.SceneSetBgColor(Scene, 255, 0, 0, 255);
            GLPainterSg.SceneAddTransform(Scene, WorldTransform);
            Painter.SetScene(Scene);
            Painter.SetInitSceneCamInfo(new RectangleF(0, 0, 100, 50), 1.2f, 0.5f, 8f, 1f);
        }

        /// <summary>
        /// Lets the message loop run, and so the controls' timers tick, for the given time.
        /// </summary>
        public static void Pump(int milliseconds)
        {
            DateTime end = DateTime.Now.AddMilliseconds(milliseconds);
            while (DateTime.Now < end)
            {
                Application.DoEvents();
                System.Threading.Thread.Sleep(5);
            }
        }

        public void Dispose()
        {
            Painter.Dispose();
            ResourceMgr.Dispose();
            Form.Dispose();
            GLPainterSg.RemoveTransform(WorldTransform);
            GLPainterSg.RemoveScene(Scene);
        }
    }
}
