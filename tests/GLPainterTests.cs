/*
 * Checks the painter's rendering, camera, coordinate and capture behaviour through TestView.
 * TestView is a shown 400x300 form whose painter shares a resource manager and draws a
 * red-background scene with one world transform. Its camera starts on a 100x50 world rectangle at
 * scale 1, limited to 0.5 to 8. Each test creates its view in a using block, so the painter,
 * manager, form and scene handles are released even when an assert fails. Scene objects a test
 * adds itself are removed by that test before the view is disposed.
 */
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using Xunit;

namespace CSGLPainter.Tests
{
    public class GLPainterTests
    {
        [Fact]
        public void ResourceManagerInitializesHiddenAndReleasesItsHandles()
        {
            using (TestView view = new TestView())
            {
                GLResourceMgr mgr = new GLResourceMgr();
                view.Form.Controls.Add(mgr);
                // This second manager is separate from the view's own. "." stands in as its font
                // folder, and after Initialize it must be hidden and hold non-zero handles that
                // Dispose resets to zero.
                Assert.True(mgr.Initialize("."));
                Assert.False(mgr.Visible);
                Assert.NotEqual(0u, mgr.HContext);
                Assert.NotEqual(0u, mgr.HResourceMgr);
                mgr.Dispose();
                Assert.Equal(0u, mgr.HContext);
                Assert.Equal(0u, mgr.HResourceMgr);
            }
        }

        [Fact]
        public void PainterSharesTheResourceManagersContextAndRendersWithItsSettings()
        {
            using (TestView view = new TestView())
            {
                // The painter must own two distinct, non-zero cameras, one parallel and one
                // perspective.
                Assert.NotEqual(0u, view.Painter.GetParallelCameraId());
                Assert.NotEqual(0u, view.Painter.GetPerspectiveCameraId());
                Assert.NotEqual(view.Painter.GetParallelCameraId(), view.Painter.GetPerspectiveCameraId());
                Assert.True(view.Painter.IsCamManipEnabled());
                Assert.NotEqual(0u, view.Painter.DC);
                view.Painter.SetPtLineAA(true, true);
                view.Painter.EnableDepthTest(true);
                // The painter's context is made current before a direct PainterUpdate call.
                view.Painter.MakeCurrent();
                Assert.True(view.Painter.PainterUpdate());
            }
        }

        [Fact]
        public void UpdateRaisesRenderEventsAndSubmitsEachTransformInOrder()
        {
            using (TestView view = new TestView())
            {
                // The scene as a host builds it: a world transform holding a geonode of lines.
                uint vas = GLPainterSg.CreateVertexAttributeSet();
                uint lines = GLPainterSg.CreateExLines(vas);
                uint geonode = GLPainterSg.CreateExGeonode_v1(lines, 0, 255, 0, 255);
                Assert.True(GLPainterSg.TransAddGeonode(view.WorldTransform, geonode));
                // The second transform is added after the view's world transform, so it is
                // submitted after it.
                uint second = GLPainterSg.CreateTransformWorld();
                GLPainterSg.SceneAddTransform(view.Scene, second);

                List<string> events = new List<string>();
                List<uint> submitted = new List<uint>();
                view.Painter.RenderBeginEvent += () => events.Add("begin");
                view.Painter.RenderEndEvent += () => events.Add("end");
                view.Painter.BeforeSubmitTransEvent += () => events.Add("before");
                view.Painter.TransSubmittedEvent += id => submitted.Add(id);
                Assert.True(view.Painter.PainterUpdate());

                // The painter's drag-rectangle overlay was added to the scene by SetScene.
                Assert.Equal(new[] { "begin", "before", "before", "before", "end" }, events);
                // Three transforms are submitted: the world transform first, the painter's overlay
                // (added by SetScene) in between and left unchecked, and the second transform
                // last. "before" fires once for each of them.
                Assert.Equal(3, submitted.Count);
                Assert.Equal(GLPainterSg.TransGetUniqueID(view.WorldTransform), submitted[0]);
                Assert.Equal(GLPainterSg.TransGetUniqueID(second), submitted[2]);

                // renderTime starts at -1 so that a value of zero or more proves GetRenderInfo
                // wrote it.
                float renderTime = -1, scale = 0;
                view.Painter.GetRenderInfo(ref renderTime, ref scale);
                Assert.True(renderTime >= 0);
                Assert.Equal(view.Painter.Scalef, scale);

                // Cleanup undoes the setup in reverse: out of the scene, then the transform,
                // geonode, lines and vertex set.
                GLPainterSg.SceneRemoveTransform(view.Scene, second);
                GLPainterSg.RemoveTransform(second);
                GLPainterSg.RemoveGeonode(geonode);
                GLPainterSg.RemoveDrawable(lines);
                GLPainterSg.RemoveVertexAttributeSet(vas);
            }
        }

        [Fact]
        public void RenderTimerRedrawsOnlyWhenAskedAndWhileStarted()
        {
            using (TestView view = new TestView())
            {
                // This pump lets the first paint happen before counting starts, so only
                // timer-driven frames are counted.
                TestView.Pump(100); // the Paint of the shown form draws once
                int frames = 0;
                view.Painter.RenderEndEvent += () => frames++;
                TestView.Pump(150);
                Assert.Equal(0, frames);

                // With AutoUpdate on, the timer redraws every tick. StopRendering must silence it
                // even while AutoUpdate stays true, and StartRendering must bring it back.
                view.Painter.AutoUpdate = true;
                TestView.Pump(150);
                Assert.True(frames > 0);

                view.Painter.StopRendering();
                // The counter is reset after stopping, so frames drawn earlier are not counted
                // against the stopped period.
                frames = 0;
                TestView.Pump(150);
                Assert.Equal(0, frames);

                view.Painter.StartRendering();
                TestView.Pump(150);
                Assert.True(frames > 0);
            }
        }

        [Fact]
        public void SceneCameraInfoClampsTheScaleAndCentresTheView()
        {
            using (TestView view = new TestView())
            {
                // The starting scale 8 is above the maximum 4 and must be clamped to 4. The view
                // must centre on the rectangle's centre (50, 25).
                view.Painter.SetInitSceneCamInfo(new RectangleF(0, 0, 100, 50), 1.2f, 0.5f, 4f, 8f);
                Assert.Equal(4f, view.Painter.Scalef);
                AssertViewCentre(view.Painter, 50, 25);

                // Scale 4 shows a quarter of the scene's height.
                float left = 0, lower = 0, width = 0, height = 0;
                view.Painter.GetVPWorldRect(ref left, ref lower, ref width, ref height);
                // 50 / 4 = 12.5 world units high. The width follows the 400:300 client aspect,
                // 12.5 × 4 / 3 ≈ 16.667.
                Assert.Equal(12.5f, height, 3);
                Assert.Equal(height * 400 / 300, width, 3);

                // 0.1 is below the minimum 0.5 and must be raised to it.
                view.Painter.Scalef = 0.1f;
                Assert.Equal(0.5f, view.Painter.Scalef);

                view.Painter.MoveCameraTo(10, 20);
                AssertViewCentre(view.Painter, 10, 20);
                // The three-argument form also sets the scale, here to 2.
                view.Painter.MoveCameraTo(-5, 7, 2f);
                AssertViewCentre(view.Painter, -5, 7);
                Assert.Equal(2f, view.Painter.Scalef, 4);
            }
        }

        [Fact]
        public void ScreenAndWorldCoordinatesInvertEachOtherAndAgreeWithThePlaneIntersection()
        {
            using (TestView view = new TestView())
            {
                // The round trip is checked away from the default camera, at centre (30, 10) and
                // scale 2.
                view.Painter.MoveCameraTo(30, 10, 2f);
                PointF world = view.Painter.Screen2WorldOrtho(100, 40);
                PointF screen = view.Painter.World2ScreenOrtho(world.X, world.Y);
                Assert.Equal(100f, screen.X, 3);
                Assert.Equal(40f, screen.Y, 3);

                float x = 0, y = 0;
                // With true, y is a window row counted from the top, so pixel (100, 40) must hit
                // the same point Screen2WorldOrtho found.
                view.Painter.GetIntersectPlZero(100, 40, ref x, ref y, true);
                Assert.Equal(world.X, x, 3);
                Assert.Equal(world.Y, y, 3);
                // Counted from the bottom, as GL does, pixel row 260 is window row 40.
                view.Painter.GetIntersectPlZero(100, 260, ref x, ref y, false);
                Assert.Equal(world.Y, y, 3);
            }
        }

        [Fact]
        public void FrameIsCapturedAsBitmapAndSavedToFile()
        {
            using (TestView view = new TestView())
            {
                // The capture must follow the resized client area, 320x200, and show the red
                // background at both corners.
                view.Form.ClientSize = new Size(320, 200);
                Bitmap frame = view.Painter.GetFrameBitmap();
                Assert.Equal(new Size(320, 200), frame.Size);
                Assert.Equal(Color.FromArgb(255, 0, 0), frame.GetPixel(0, 0));
                Assert.Equal(Color.FromArgb(255, 0, 0), frame.GetPixel(319, 199));
                // Each capture's 256 KB pixel buffer is freed, so two hundred captures leave memory
                // as it was; the collections take the managed copies out of the count.
                System.GC.Collect();
                // 320 × 200 × 4 bytes is about 256 KB a frame. If none were freed, 200 captures
                // would add about 51 MB, well over the 20 MB (20L << 20 bytes) allowed here.
                long before = System.Diagnostics.Process.GetCurrentProcess().WorkingSet64;
                for (int i = 0; i < 200; i++)
                {
                    view.Painter.GetFrameBitmap().Dispose();
                }
                System.GC.Collect();
                Assert.InRange(System.Diagnostics.Process.GetCurrentProcess().WorkingSet64 - before, long.MinValue, 20L << 20);

                // The saved file is read back to check its size and centre pixel, then deleted.
                string path = Path.Combine(Path.GetTempPath(), "CSGLPainterFrame.bmp");
                Assert.True(view.Painter.SaveBitmap(path));
                using (Bitmap saved = new Bitmap(path))
                {
                    Assert.Equal(new Size(320, 200), saved.Size);
                    Assert.Equal(Color.FromArgb(255, 0, 0), saved.GetPixel(160, 100));
                }
                File.Delete(path);
                // The path puts a directory under an existing file name, so SaveBitmap must fail
                // and return false.
                Assert.False(view.Painter.SaveBitmap(Path.Combine(path, "missing", "frame.bmp")));
            }
        }

        [Fact]
        public void DisposeStopsRenderingAndTakesTheOverlayOutOfTheScene()
        {
            using (TestView view = new TestView())
            {
                // A second painter on the same scene and resource manager adds its own overlay.
                // Disposing it must stop its timer, so no frame ends during the pump, and must
                // reset its camera id to 0.
                TestPainter other = new TestPainter();
                view.Form.Controls.Add(other);
                other.Initialize(view.ResourceMgr);
                other.SetScene(view.Scene);
                other.AutoUpdate = true;
                int frames = 0;
                other.RenderEndEvent += () => frames++;
                other.Dispose();
                TestView.Pump(100);
                Assert.Equal(0, frames);
                Assert.Equal(0u, other.GetParallelCameraId());

                int submitted = 0;
                view.Painter.TransSubmittedEvent += id => submitted++;
                view.Painter.PainterUpdate();
                // Only the world transform and the view painter's own overlay remain, so two are
                // submitted rather than three.
                Assert.Equal(2, submitted);
            }
        }

        /// <summary>
        /// The view centre is taken as left + width / 2 and lower + height / 2, compared to 3
        /// decimal places.
        /// </summary>
        private static void AssertViewCentre(GLPainter painter, float x, float y)
        {
            float left = 0, lower = 0, width = 0, height = 0;
            painter.GetVPWorldRect(ref left, ref lower, ref width, ref height);
            Assert.Equal(x, left + width / 2, 3);
            Assert.Equal(y, lower + height / 2, 3);
        }
    }
}
