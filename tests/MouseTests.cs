/*
 * Drives the painter's mouse tools by calling TestPainter's handlers with built MouseEventArgs,
 * without any real mouse input. Shift and Ctrl cannot be faked that way, so HoldKey presses real
 * keys on the X display with xdotool while the action runs. AssertWorldPointAt checks that the
 * world point under a pixel stays there, which is how zooming about a point and panning are
 * verified. ClickRight and DragRight replay press, move and release sequences with the right
 * button.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using Xunit;

namespace CSGLPainter.Tests
{
    /// <summary>
    /// The mouse tools of a 400x300 view at scale 1 (min 0.5, max 8, zoom step 1.2) over a scene of
    /// 100x50 world units.
    /// </summary>
    public class MouseTests
    {
        [Fact]
        public void WheelZoomsOneStepAroundTheCursorUpToTheMaximum()
        {
            using (TestView view = new TestView())
            {
                PointF before = view.Painter.Screen2WorldOrtho(100, 80);
                // A delta of 120 is one wheel notch: the scale goes 1 × 1.2, and the world point
                // under (100, 80) stays there.
                view.Painter.WheelAt(120, 100, 80);
                Assert.Equal(1.2f, view.Painter.Scalef, 4);
                AssertWorldPointAt(view, before, 100, 80);

                // Twenty more notches would give 1.2^21 ≈ 46, so the scale must stop at the
                // maximum 8. One notch back then gives 8 / 1.2 ≈ 6.667.
                for (int i = 0; i < 20; i++)
                {
                    view.Painter.WheelAt(120, 100, 80);
                }
                Assert.Equal(8f, view.Painter.Scalef, 4);
                view.Painter.WheelAt(-120, 100, 80);
                Assert.Equal(8f / 1.2f, view.Painter.Scalef, 4);
            }
        }

        [Fact]
        public void LeftDoubleClickZoomsInAndRightDoubleClickZoomsOut()
        {
            using (TestView view = new TestView())
            {
                view.Painter.DoubleClickAt(MouseButtons.Left, 200, 150);
                Assert.Equal(1.2f, view.Painter.Scalef, 4);

                PointF before = view.Painter.Screen2WorldOrtho(50, 60);
                // Two right clicks in quick succession count as a right double click and zoom out
                // one step, 1.2 / 1.2 = 1, about the clicked point.
                ClickRight(view, 50, 60);
                ClickRight(view, 50, 60);
                Assert.Equal(1f, view.Painter.Scalef, 4);
                AssertWorldPointAt(view, before, 50, 60);
                // Waiting past the double-click delay shows that no late single click changes the
                // scale.
                TestView.Pump(400);
                Assert.Equal(1f, view.Painter.Scalef, 4);
            }
        }

        [Fact]
        public void SingleRightClickIsReportedAfterTheDoubleClickWait()
        {
            using (TestView view = new TestView())
            {
                List<string> events = new List<string>();
                view.Painter.MouseOpBtnDownEvent += (s, e) => events.Add("down " + e.Button + " " + e.Location);
                view.Painter.MouseOpBtnUpEvent += (s, e) => events.Add("up " + e.Button + " " + e.Location);
                // A lone right click is held back while a second click may still come. Nothing is
                // reported after 150 ms, but by 450 ms both the down and up events have arrived at
                // (30, 40).
                ClickRight(view, 30, 40);
                TestView.Pump(150);
                Assert.Empty(events);
                TestView.Pump(300);
                Assert.Equal(new[] { "down Right {X=30,Y=40}", "up Right {X=30,Y=40}" }, events);
                Assert.Equal(1f, view.Painter.Scalef, 4);
            }
        }

        [Fact]
        public void MiddleDragZoomsByTheAccuracyStepAroundThePressPoint()
        {
            using (TestView view = new TestView())
            {
                PointF before = view.Painter.Screen2WorldOrtho(300, 100);
                // Each move with a vertical change is one 1.01 step, whatever its length: +10 and
                // then +20 pixels give 1.01². The zoom stays centred on the press point (300,
                // 100).
                view.Painter.PressAt(MouseButtons.Middle, 300, 100);
                view.Painter.MoveTo(MouseButtons.Middle, 300, 110);
                view.Painter.MoveTo(MouseButtons.Middle, 290, 130);
                // A sideways move has no vertical change and does not zoom.
                view.Painter.MoveTo(MouseButtons.Middle, 330, 130);
                view.Painter.ReleaseAt(MouseButtons.Middle, 330, 130);
                Assert.Equal(1.01f * 1.01f, view.Painter.Scalef, 4);
                AssertWorldPointAt(view, before, 300, 100);

                view.Painter.PressAt(MouseButtons.Middle, 300, 100);
                // An upward move zooms out one step from the previous 1.01², giving 1.0201 / 1.01
                // = 1.01.
                view.Painter.MoveTo(MouseButtons.Middle, 300, 90);
                Assert.Equal(1.01f, view.Painter.Scalef, 4);
            }
        }

        [Fact]
        public void LeftDragPansTheContentWithTheMouse()
        {
            using (TestView view = new TestView())
            {
                int moves = 0;
                // Each left-button move raises one move event, so two are expected.
                view.Painter.MouseOpBtnMoveEvent += (s, e) => moves++;
                PointF before = view.Painter.Screen2WorldOrtho(100, 100);
                view.Painter.PressAt(MouseButtons.Left, 100, 100);
                view.Painter.MoveTo(MouseButtons.Left, 120, 90);
                view.Painter.MoveTo(MouseButtons.Left, 160, 70);
                view.Painter.ReleaseAt(MouseButtons.Left, 160, 70);
                TestView.Pump(100); // the render timer redraws for the moved camera
                Assert.Equal(2, moves);
                // The world point pressed at (100, 100) must end up under the release point (160,
                // 70), so the content moves (60, -30) with the mouse.
                AssertWorldPointAt(view, before, 160, 70);
            }
        }

        [Fact]
        public void ShiftRightDragZoomsToTheRectangle()
        {
            using (TestView view = new TestView())
            {
                PointF centre = view.Painter.Screen2WorldOrtho(60, 35);
                HoldKey(view, "shift", () =>
                {
                    // A rectangle only 2 pixels wide must not zoom.
                    DragRight(view, 10, 10, 12, 60);
                    Assert.Equal(1f, view.Painter.Scalef, 4);
                    // The 100x50 rectangle gives 400/100 = 4 and 300/50 = 6. The smaller ratio, 4,
                    // is used so the whole rectangle fits, and its centre (60, 35) moves to the
                    // view centre (200, 150).
                    DragRight(view, 10, 10, 110, 60);
                });
                Assert.Equal(4f, view.Painter.Scalef, 4);
                AssertWorldPointAt(view, centre, 200, 150);
            }
        }

        [Fact]
        public void CtrlRightDragHandsOverTheBitmapOfTheRectangle()
        {
            using (TestView view = new TestView())
            {
                Bitmap dragged = null;
                view.Painter.MouseDraggingBmpEvent += (s, bmp) => dragged = bmp;
                // The drag runs from bottom-right to top-left, yet the bitmap must still be 100x50
                // and show the red background. A Ctrl drag must leave the scale alone.
                HoldKey(view, "ctrl", () => DragRight(view, 110, 60, 10, 10));
                Assert.Equal(new Size(100, 50), dragged.Size);
                Assert.Equal(Color.FromArgb(255, 0, 0), dragged.GetPixel(50, 25));
                Assert.Equal(1f, view.Painter.Scalef, 4);
            }
        }

        [Fact]
        public void DisabledCameraManipulationIgnoresZoomAndPan()
        {
            using (TestView view = new TestView())
            {
                // With manipulation off, double clicks, the right double click, the Shift zoom
                // rectangle and the left pan must all leave the scale and position unchanged.
                view.Painter.EnableCamManip(false);
                Assert.False(view.Painter.IsCamManipEnabled());
                PointF before = view.Painter.Screen2WorldOrtho(100, 100);

                view.Painter.DoubleClickAt(MouseButtons.Left, 100, 100);
                ClickRight(view, 100, 100);
                ClickRight(view, 100, 100);
                HoldKey(view, "shift", () => DragRight(view, 10, 10, 110, 60));
                view.Painter.PressAt(MouseButtons.Left, 100, 100);
                view.Painter.MoveTo(MouseButtons.Left, 150, 150);
                view.Painter.ReleaseAt(MouseButtons.Left, 150, 150);
                TestView.Pump(100);

                Assert.Equal(1f, view.Painter.Scalef, 4);
                AssertWorldPointAt(view, before, 100, 100);
                view.Painter.EnableCamManip(true);
                Assert.True(view.Painter.IsCamManipEnabled());
            }
        }

        private static void ClickRight(TestView view, int x, int y)
        {
            view.Painter.PressAt(MouseButtons.Right, x, y);
            view.Painter.ReleaseAt(MouseButtons.Right, x, y);
        }

        private static void DragRight(TestView view, int x1, int y1, int x2, int y2)
        {
            view.Painter.PressAt(MouseButtons.Right, x1, y1);
            // The midpoint uses integer division, so odd sums round down.
            view.Painter.MoveTo(MouseButtons.Right, (x1 + x2) / 2, (y1 + y2) / 2);
            view.Painter.MoveTo(MouseButtons.Right, x2, y2);
            view.Painter.ReleaseAt(MouseButtons.Right, x2, y2);
        }

        /// <summary>
        /// Holds a key down for real on the X display, which Control.ModifierKeys follows. Under
        /// Xvfb the keyboard goes to the window under the pointer, so the pointer is put on the view.
        /// </summary>
        private static void HoldKey(TestView view, string key, Action action)
        {
            // The pointer is put on the view's centre (200, 150), converted to screen coordinates,
            // so the key events reach this window.
            Point onView = view.Painter.PointToScreen(new Point(200, 150));
            Xdotool("mousemove " + onView.X + " " + onView.Y);
            Xdotool("keydown " + key);
            try
            {
                action();
            }
            finally
            {
                // The key is released even when the action throws, so later tests do not run with
                // it held down.
                Xdotool("keyup " + key);
            }
        }

        private static void Xdotool(string arguments)
        {
            // The process is waited for and then the message loop pumps 50 ms, so the X event has
            // reached the form before the test goes on.
            Process.Start("xdotool", arguments).WaitForExit();
            TestView.Pump(50);
        }

        private static void AssertWorldPointAt(TestView view, PointF world, int x, int y)
        {
            PointF now = view.Painter.Screen2WorldOrtho(x, y);
            Assert.Equal(world.X, now.X, 3);
            Assert.Equal(world.Y, now.Y, 3);
        }
    }
}
