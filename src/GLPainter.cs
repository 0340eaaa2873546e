/*
 * Hosts a native OpenGL painter in a WinForms control and turns mouse input into camera moves,
 * zooms and captures. Initialize binds a GL context to the control's device context, builds the
 * painter, cameras, view state and camera manipulators, and starts a 20 ms timer that re-renders
 * when the manipulator reports a change, AutoUpdate is set, or the last frame did not finish. Each
 * render refreshes m_vpWorldRect and m_curScale, which the screen/world conversions and the zoom
 * math read afterwards. Right presses wait on a timer to tell single from double clicks, and Shift
 * or Ctrl right-drags draw a rectangle for zooming or bitmap capture.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using CSPainterElement;

namespace CSGLPainter
{
	/// <summary>
	/// Summary description for GLPainter.
	/// </summary>
	public class GLPainter : System.Windows.Forms.UserControl
	{
		#region public properties
		/// <summary>
		/// Reads the cached m_curScale, which holds the reciprocal of the ortho manipulator's
		/// scale. The setter passes 1/value to the manipulator and renders at once; that render
		/// refreshes m_curScale, so Scalef = 2 stores 0.5 in the manipulator and reads back as 2.
		/// Clamping to the min/max range is left to callers such as ScaleToMouse.
		/// </summary>
		public float Scalef
		{
			get { return m_curScale; }
			set
			{
                GLPainterUi.OrthoCamManipSetCurrentScale(m_hOrthoCamManip,  1.0f / value );
				this.PainterUpdate();
			}
		}
		/// <summary>
		/// Factor applied for each middle-drag move event: 1.01 zooms by 1% per event, in or out
		/// depending on the vertical direction.
		/// </summary>
		public float AccuracyScaleDelta
		{
			set { m_accuracyScaleDelta = value; }
			get { return m_accuracyScaleDelta; }
		}
		#endregion

		#region public events
		public event MouseOpBtnDown MouseOpBtnDownEvent;
		public event MouseOpBtnUp MouseOpBtnUpEvent;
		public event MouseOpBtnMove MouseOpBtnMoveEvent;
		public event MouseOpWheel MouseOpWheelEvent;
		public event MouseDraggingBmp MouseDraggingBmpEvent;
		#endregion

		#region private members
		private RectangleF m_initSceneDimension = new RectangleF(0,0,1,1);
		private float m_scaleMin = 0.01f;
		private float m_scaleMax = 100.0f;
		/// <summary>
		/// Zoom factor for one wheel notch or one double-click; SetInitSceneCamInfo raises it to at
		/// least 1.05.
		/// </summary>
		private float m_scaleDelta = 1.2f;
		private float m_accuracyScaleDelta = 1.01f;
		/// <summary>
		/// Refreshed by UpdateCurrentVPWorldRect on each render, so it reflects the manipulator
		/// after the latest frame.
		/// </summary>
		private float m_curScale = 1.0f;
		private Point m_rBtnClickPt = new Point(0,0);
		private Point m_rBtnUpPt = new Point(0,0);
		private bool m_doingZoomRectDragging = false;
		private bool m_doingBmpRectDragging = false;
		private bool m_rBtnDClicked = false;
		private Point m_mBtnClickPt = new Point(0,0);
		private Point m_mBtnLastPt = new Point(0,0);
		/// <summary>
		/// True from a plain right press until the double-click timer fires or a second press
		/// arrives.
		/// </summary>
		private bool m_isRBtnWaiting = false;
		/// <summary>
		/// Tells the timer tick whether the first right release already happened, so it can replay
		/// the release as well.
		/// </summary>
		private bool m_isRBtnUpped = false;
		private bool m_isMBtnDown = false;
		private System.Windows.Forms.Timer m_doubleClickTime = new System.Windows.Forms.Timer();
		/// <summary>
		/// Window in milliseconds in which a second right press counts as a double click.
		/// </summary>
		private int m_dcInterval = 300;	//300ms
		private uint m_hRBtnRectTrans = 0;
		private uint m_hRBtnRectVas = 0;
		private System.Windows.Forms.Timer m_RenderTimer = new System.Windows.Forms.Timer();
		/// <summary>
		/// Device context taken from the control's window in Initialize and released in Dispose.
		/// </summary>
		private IntPtr m_pDC = IntPtr.Zero;
        private Win32.HiPerfTimer hpTimer = new Win32.HiPerfTimer();
		private float m_fFPSTime = 0.0f;
		/// <summary>
		/// World-space rectangle shown in the viewport as of the last render; the screen/world
		/// conversions read it.
		/// </summary>
		private RectangleF m_vpWorldRect = new RectangleF();

		/// <summary>
		/// Native object handles; 0 means not created or already released.
		/// </summary>
		private uint m_hPainter = 0;
		private uint m_hScene = 0;
		private uint m_hContext = 0;
		private uint m_hViewState = 0;
		private uint m_hPerspCamera = 0;
		private uint m_hParallelCamera = 0;
		private uint m_hCurrentCamManip = 0;
		private uint m_hTBCamManip = 0;
		private uint m_hOrthoCamManip = 0;

		/// <summary>
		/// Builds the drag rectangle: a screen-relative transform holding a line geonode fed by a
		/// vertex attribute set. The geonode and drawable handles are released right after being
		/// attached, so only the transform and vertex set handles are kept. The transform is added
		/// to a scene later, by SetScene.
		/// </summary>
		private void InitRBtnRect()
		{
			m_hRBtnRectTrans = GLPainterSg.CreateTransformScreenRelative();
			m_hRBtnRectVas = GLPainterSg.CreateVertexAttributeSet();
			uint lines = GLPainterSg.CreateExLines(m_hRBtnRectVas);
			uint geonodeLines = GLPainterSg.CreateExGeonode_v1(lines,255,200,0, 192);	// yellow
			GLPainterSg.TransAddGeonode(m_hRBtnRectTrans, geonodeLines);
			GLPainterSg.RemoveGeonode(geonodeLines);
			GLPainterSg.RemoveDrawable(lines);

			m_doubleClickTime.Interval = m_dcInterval;
			m_doubleClickTime.Tick += new EventHandler(OnRBtnDCTimerTick);
		}

		/// <summary>
		/// Undoes InitRBtnRect: detaches the transform from the current scene, removes it and its
		/// vertex set, and unhooks the double-click timer.
		/// </summary>
		private void ReleaseMouseRect()
		{
			GLPainterSg.SceneRemoveTransform(m_hScene, m_hRBtnRectTrans);
			GLPainterSg.RemoveTransform(m_hRBtnRectTrans);
			GLPainterSg.RemoveVertexAttributeSet(m_hRBtnRectVas);
			m_doubleClickTime.Tick -= new EventHandler(OnRBtnDCTimerTick);
		}

		/// <summary>
		/// Writes the drag rectangle outline into m_hRBtnRectVas. Corners are first ordered so
		/// width and height are positive, then Y is flipped by the control Height because screen Y
		/// grows downward. Example on a 100 px tall control: start (10,20), end (50,80) give left
		/// 10, bottom 20, width 40, height 60, and vertex Y values 80 and 20.
		/// </summary>
		private void UpdateRBtnRectVas(uint hVas, Point ptSt, Point ptEnd)
		{
			float left = ptSt.X;
			float bottom = ptSt.Y;
			float width	= ptEnd.X-ptSt.X;
			float height = ptEnd.Y-ptSt.Y;
			if (ptSt.X>ptEnd.X)
			{
				left = ptEnd.X;
				width = ptSt.X-ptEnd.X;
			}
			if (ptSt.Y>ptEnd.Y)
			{
				bottom = ptEnd.Y;
				height = ptSt.Y-ptEnd.Y;
			}

			// The fifth vertex repeats the first so the outline closes.
			int vCount = 5;
			int valueCount = vCount*3;
			float[] values = new float[valueCount];
			values[0]	= left; values[1]	= Height - bottom;	values[2]	= 0;
			values[3]	= left + width; values[4]	= Height - bottom;values[5]	= 0;	
			values[6]	= left + width; values[7]	= Height- (bottom+height);values[8]	= 0;
			values[9]	= left; values[10]	= Height- (bottom+height);values[11]	= 0;
			values[12]	= left; values[13]	= Height - bottom;	values[14]	= 0;

			// Four bytes per float; the unmanaged buffer lives only for the VasSetVertices call.
			IntPtr pBuffer = Marshal.AllocHGlobal(valueCount*4);
			Marshal.Copy(values, 0, pBuffer, valueCount);
			GLPainterSg.VasSetVertices(m_hRBtnRectVas, pBuffer, (uint)vCount);
			Marshal.FreeHGlobal(pBuffer);
		}

		#endregion

		/// <summary>
		/// 设置初始场景的相机信息
		/// </summary>
		public void SetInitSceneCamInfo( RectangleF sceneDimension, float scaleDelta, float scaleMin, float scaleMax, float curScale)
		{
			// Stores the zoom limits, clamps curScale into them, configures the ortho manipulator
			// and centres the camera on the scene rectangle.
			m_initSceneDimension = sceneDimension;

			m_scaleMin = scaleMin;
			m_scaleMax = scaleMax;
			// Example: a scaleDelta of 1.01 becomes 1.05 for wheel and double-click zooming.
			m_scaleDelta = scaleDelta<1.05f?1.05f:scaleDelta;

			if (curScale<m_scaleMin)
			{
				curScale = m_scaleMin;
			}
			if(curScale>m_scaleMax)
			{
				curScale = m_scaleMax;
			}

			GLPainterUi.CamManipSetScaleDelta(m_hOrthoCamManip, scaleDelta);
			// The manipulator works in reciprocal scale, so the limits swap: scaleMax 100 becomes
			// a minimum of 0.01.
			GLPainterUi.OrthoCamManipSetMinMaxScale( m_hOrthoCamManip, 1.0f/scaleMax ,1.0f/scaleMin);
			GLPainterUi.OrthoCamManipSetOriginalRgnHeight( m_hOrthoCamManip, m_initSceneDimension.Height);
			GLPainterUi.OrthoCamManipSetCurrentScale(m_hOrthoCamManip,  1.0f/curScale );
			// The two-argument overload also renders, so the new camera state is shown at once.
			MoveCameraTo(sceneDimension.Left+sceneDimension.Width*0.5f, sceneDimension.Top+sceneDimension.Height*0.5f);
		}
		
        /// <summary>
        /// Acts on the current manipulator; double-click zoom and the Shift zoom rectangle check
        /// this flag before zooming.
        /// </summary>
        public void EnableCamManip( bool enable )
        {
            GLPainterUi.CamManipEnable(m_hCurrentCamManip, enable);
		}

		public bool IsCamManipEnabled()
		{
			return GLPainterUi.CamManipIsEnabled(m_hCurrentCamManip);
		}

		#region mouse operator
		/// <summary>
		/// Left and middle presses go to the manipulator and raise MouseOpBtnDownEvent at once.
		/// Right presses never raise it here: a plain press waits for the double-click timer, and
		/// modified presses start a rectangle drag.
		/// </summary>
		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown (e);

			bool bFireEvent = false;
			switch(e.Button)
			{
			case MouseButtons.Left:
				bFireEvent = true;
                GLPainterUi.CamManipMouseButtonDown(m_hCurrentCamManip, GLPainterUi.EMouseButton.EMOUSE_LEFT, e.X, e.Y);
				break;
			case MouseButtons.Middle:
				m_isMBtnDown = true;
				m_mBtnLastPt.X = m_mBtnClickPt.X = e.X;
				m_mBtnLastPt.Y = m_mBtnClickPt.Y = e.Y;
				bFireEvent = true;
                GLPainterUi.CamManipMouseButtonDown(m_hCurrentCamManip, GLPainterUi.EMouseButton.EMOUSE_MIDDLE, e.X, e.Y);
				break;
			case MouseButtons.Right:
				m_rBtnClickPt.X = e.X;
				m_rBtnClickPt.Y = e.Y;
				m_isRBtnUpped = false;
				// A second right press within the timer window is a double click; the tick handler
				// runs at once and zooms out.
				if (m_isRBtnWaiting)
				{
					m_rBtnDClicked = true;
					CancelRBtnDCTimer();
					m_isRBtnWaiting = false;
					OnRBtnDCTimerTick(null, null);
				}
				else
				{
					// Shift is checked first, so Shift+Ctrl starts a zoom rectangle.
					if ((Control.ModifierKeys&Keys.Shift) == Keys.Shift)
					{
						m_doingZoomRectDragging = true;
						bFireEvent = false;
					}
					else if ((Control.ModifierKeys&Keys.Control) == Keys.Control)
					{
						m_doingBmpRectDragging = true;
						bFireEvent = false;
					}
					else
					{
						// The manipulator press and the event are deferred to OnRBtnDCTimerTick.
						StartRBtnDCTimer();
						m_isRBtnWaiting = true;
						bFireEvent = false;
					}
				}
				break;
			}
			
			if(MouseOpBtnDownEvent!=null)
			{
				if (bFireEvent)
				{
					MouseOpBtnDownEvent(this,e);
				}
			}
		}

		/// <summary>
		/// Left and middle releases go straight to the manipulator and the event. A right release
		/// while the timer is pending only records its point and sets m_isRBtnUpped, so the tick
		/// can replay it.
		/// </summary>
		protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp (e);

			bool bFireEvent = false;
			switch(e.Button)
			{
			case MouseButtons.Left:
				bFireEvent = true;
                GLPainterUi.CamManipMouseButtonUp(m_hCurrentCamManip, GLPainterUi.EMouseButton.EMOUSE_LEFT, e.X, e.Y);
				break;
			case MouseButtons.Middle:
				m_isMBtnDown = false;
				bFireEvent = true;
                GLPainterUi.CamManipMouseButtonUp(m_hCurrentCamManip, GLPainterUi.EMouseButton.EMOUSE_MIDDLE, e.X, e.Y);
				break;
			case MouseButtons.Right:
				m_rBtnUpPt.X = e.X;
				m_rBtnUpPt.Y = e.Y;
				if (!m_isRBtnWaiting)
				{
					if (m_doingZoomRectDragging)
					{
						m_doingZoomRectDragging = false;
						GLPainterSg.VasClearVertices(m_hRBtnRectVas);
						// The rectangle vertices are cleared before processing, so the next render
						// no longer shows the outline.
						Rectangle r = GetValidRect(m_rBtnClickPt, m_rBtnUpPt);
						ProcessMouseZoomRectDone(r);
						bFireEvent = false;
					}
					else if (m_doingBmpRectDragging)
					{
						m_doingBmpRectDragging = false;
						GLPainterSg.VasClearVertices(m_hRBtnRectVas);
						Rectangle r = GetValidRect(m_rBtnClickPt, m_rBtnUpPt);
						ProcessMouseBmpRectDone(r);
						bFireEvent = false;
					}
					else if (m_rBtnDClicked)
					{
						m_rBtnDClicked = false;
					}
					else
					{
						// Reached when the right button was held past the timer window; the tick
						// already sent the press, so the release is forwarded here.
						ProcessMouseRBtnUp(e.X, e.Y);
					}
				}
				m_isRBtnUpped = true;
				break;
			}

			if(MouseOpBtnUpEvent!=null)
			{
				if (bFireEvent)
				{
					MouseOpBtnUpEvent(this,e);
				}
			}
		}

		/// <summary>
		/// Normalises two corners into a rectangle with positive size: (50,80) and (10,20) give x
		/// 10, y 20, width 40, height 60.
		/// </summary>
		private Rectangle GetValidRect(Point pt1, Point pt2)
		{
			int x = pt1.X<pt2.X ? pt1.X : pt2.X;
			int y = pt1.Y<pt2.Y ? pt1.Y : pt2.Y;
			int w = Math.Abs(pt2.X-pt1.X);
			int h = Math.Abs(pt2.Y-pt1.Y);
			return new Rectangle(x, y, w, h);
		}
		
		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove (e);
			
			// Taking focus on each move lets the control receive wheel events.
			Focus();

			if (m_isMBtnDown)
			{
				// Only the sign of the vertical movement matters. Each move event with a vertical
				// change zooms by one accuracy step around the point where the middle button was
				// pressed.
				int dif = e.Y - m_mBtnLastPt.Y;
				if (dif != 0)
				{
					// Moving down (dif > 0) zooms in, moving up zooms out.
					float scale = dif>0 ? this.Scalef*m_accuracyScaleDelta : this.Scalef/m_accuracyScaleDelta;
					ScaleToMouse(m_mBtnClickPt.X, m_mBtnClickPt.Y, scale);
					PainterUpdate();
				}
				m_mBtnLastPt.X = e.X;
				m_mBtnLastPt.Y = e.Y;
				return;
			}

			// While the double-click decision is pending, moves reach neither the manipulator nor
			// MouseOpBtnMoveEvent.
			if (m_isRBtnWaiting)
			{
				return;
			}
			if (m_doingZoomRectDragging || m_doingBmpRectDragging)
			{
				// The rectangle runs from the press point to the cursor and is redrawn on each
				// move.
				UpdateRBtnRectVas(m_hRBtnRectVas, m_rBtnClickPt, new Point(e.X, e.Y));
				PainterUpdate();
				return;
			}

			if(MouseOpBtnMoveEvent!=null)
			{
				MouseOpBtnMoveEvent(this,e);
			}
            GLPainterUi.CamManipMouseMotion(m_hCurrentCamManip, e.X, e.Y);
		}

		protected override void OnMouseWheel(MouseEventArgs e)
		{
			base.OnMouseWheel (e);

			// One notch multiplies or divides the scale by m_scaleDelta around the cursor: with
			// scale 1 and delta 1.2, wheel up asks for 1.2. The Scalef setter inside ScaleToMouse
			// renders the frame.
			float scale = e.Delta>0 ? this.Scalef*m_scaleDelta : this.Scalef/m_scaleDelta;
			ScaleToMouse(e.X, e.Y, scale);

			if(MouseOpWheelEvent!=null)
			{
				MouseOpWheelEvent(this, e);
			}
		}
		
		/// <summary>
		/// Only the left button acts here; right double clicks are detected by the timer logic in
		/// OnMouseDown.
		/// </summary>
		protected override void OnMouseDoubleClick(MouseEventArgs e)
		{
			base.OnMouseDoubleClick (e);

			if (!IsCamManipEnabled())
			{
				return;
			}

			switch(e.Button)
			{
			case MouseButtons.Left:
				float scale = this.Scalef*m_scaleDelta;
				this.ScaleToMouse(e.X, e.Y, scale );
				break;
			case MouseButtons.Right:
				break;
			case MouseButtons.Middle:
				break;
			}
		}

		/// <summary>
		/// Zooms so the world point under (x,y) stays under the cursor. The view rectangle is
		/// resized about its centre by m_curScale/scale, the anchor's new screen position is found,
		/// and the camera is moved by that screen offset. Example: 200 px wide view covering world
		/// X 0..100, cursor at 50 (world 25), scale 1 to 2: new rect 25..75, anchor lands at screen
		/// 0, gapX = 0-50+100 = 50, new centre 37.5, giving 12.5..62.5 with world 25 back at screen
		/// 50.
		/// </summary>
		private void ScaleToMouse(int x, int y, float scale)
		{
			if( scale>m_scaleMax )
			{
				scale = m_scaleMax;
			}
			else if( scale<m_scaleMin )
			{
				scale = m_scaleMin;
			}

			{
				PointF pt = Screen2WorldOrthoImp(m_vpWorldRect, Width, Height, x, y);
				RectangleF worldRect = new RectangleF( m_vpWorldRect.Location, m_vpWorldRect.Size);
				// Inflate adds f times half the size on each side, so the width becomes
				// width*(m_curScale/scale); f is negative when zooming in.
				float f = m_curScale/scale-1;
				worldRect.Inflate( worldRect.Width*0.5f*f, worldRect.Height*0.5f*f);
				PointF pt2 = World2ScreenOrthoImp(worldRect, Width, Height, pt.X, pt.Y);
				float gapX = pt2.X-x+Width*0.5f;
				float gapY = pt2.Y-y+Height*0.5f;
				PointF pt3 = Screen2WorldOrthoImp(worldRect, Width, Height, gapX, gapY);
				MoveCameraTo(pt3.X, pt3.Y, scale);
			}
		}

		private void ProcessMouseZoomRectDone(Rectangle rect)
		{
			// Renders first so the cleared outline disappears even when no zoom follows.
			PainterUpdate();

			if (!IsCamManipEnabled())
			{
				return;
			}
			// Rectangles of 2 px or less on either side count as a click and are ignored.
			if (rect.Width<=2||rect.Height<=2)
			{
				return;
			}

			float scale = m_curScale;
			// Fits the longer side of the rectangle to the control: an 800 px wide control, a
			// 200x100 rectangle and scale 1 give scale 4.
			if (rect.Width>rect.Height)
			{
				scale = ((float)Width)/(float)(rect.Width)*m_curScale;
			}
			else
			{
				scale = ((float)Height)/(float)(rect.Height)*m_curScale;
			}

			float x = rect.X+rect.Width*0.5f;
			float y = rect.Y+rect.Height*0.5f;
			// The rectangle centre becomes the new camera position.
			PointF pt = Screen2WorldOrthoImp(m_vpWorldRect, Width, Height, x, y);

			MoveCameraTo(pt.X, pt.Y, scale);
		}

		private void ProcessMouseBmpRectDone(Rectangle rect)
		{
			PainterUpdate();
			if (rect.Width<=2||rect.Height<=2)
			{
				return;
			}

			// Handlers receive the captured region of the current frame.
			Bitmap bmp = GetRenderedBitmap(rect);
			if (MouseDraggingBmpEvent!=null)
			{
				MouseDraggingBmpEvent(this, bmp);
			}
		}

		private void ProcessMouseRBtnDown(int x, int y)
		{	
            GLPainterUi.CamManipMouseButtonDown(m_hCurrentCamManip, GLPainterUi.EMouseButton.EMOUSE_RIGHT, x, y);
            if (MouseOpBtnDownEvent != null)
			{
				// A synthetic event with click count 0 stands in for the deferred press.
				MouseOpBtnDownEvent(this, new MouseEventArgs(MouseButtons.Right, 0, x, y, 0));
			}
		}
		
		private void ProcessMouseRBtnUp(int x, int y)
		{
            GLPainterUi.CamManipMouseButtonUp(m_hCurrentCamManip, GLPainterUi.EMouseButton.EMOUSE_RIGHT, x, y);
            if (MouseOpBtnUpEvent != null)
			{
				MouseOpBtnUpEvent(this, new MouseEventArgs(MouseButtons.Right, 0, x, y, 0));
			}
		}

		private void ProcessMouseRBtnDClick(int x, int y)
		{
			if (!IsCamManipEnabled())
			{
				return;
			}
			// Zooms out one step around the point of the first press.
			float scale = this.Scalef/m_scaleDelta;
			ScaleToMouse(x, y, scale);
		}

		private void StartRBtnDCTimer()
		{
			m_doubleClickTime.Start();
		}
		private void CancelRBtnDCTimer()
		{
			m_doubleClickTime.Stop();
		}

		/// <summary>
		/// Runs either from the timer after the window passes with no second press, or directly
		/// from OnMouseDown on a second press. For a quick single click the press and release are
		/// both replayed here; if the button is still down, only the press is replayed and
		/// OnMouseUp forwards the release later.
		/// </summary>
		private void OnRBtnDCTimerTick(object sender, EventArgs e)
		{
			m_isRBtnWaiting = false;
			CancelRBtnDCTimer();
			if (m_rBtnDClicked)
			{
				ProcessMouseRBtnDClick(m_rBtnClickPt.X, m_rBtnClickPt.Y);
			}
			else
            {
                ProcessMouseRBtnDown(m_rBtnClickPt.X, m_rBtnClickPt.Y);
                if (m_isRBtnUpped)
				{
					ProcessMouseRBtnUp(m_rBtnUpPt.X, m_rBtnUpPt.Y);
				}
			}
		}
		#endregion

		/// <summary>
		/// OnRender, Paint, SizeChanged
		/// </summary>
		protected override void OnPaintBackground(PaintEventArgs e)
		{
		}

		/// <summary>
		/// Renders synchronously on every paint; the background paint is suppressed so the GL
		/// output is not overdrawn.
		/// </summary>
		private void OnPaint(object sender, PaintEventArgs e)
		{
			this.PainterUpdate();
		}

		private void OnSizeChanged(object sender,EventArgs e)
		{
			Control ctrl = (Control)sender;
			// Keeps the GL viewport in step with the control's client size.
			GLPainterRenderer.PainterSetViewportSize(m_hPainter, (uint)ctrl.Width, (uint)ctrl.Height);
			this.PainterUpdate();
		}

		/// <summary>
		/// Painter operations
		/// </summary>
		#region painter operations
		public uint GetParallelCameraId()
		{
			return m_hParallelCamera;
		}

		public uint GetPerspectiveCameraId()
		{
			return m_hPerspCamera;
		}

		public void MoveCameraTo(float worldX, float worldY)
		{
			MoveCameraTo(worldX, worldY, true);
		}
		/// <summary>
		/// Moves without rendering, then the Scalef setter renders once with both changes.
		/// </summary>
		public void MoveCameraTo(float worldX, float worldY, float scale)
		{
			MoveCameraTo(worldX, worldY, false);
			this.Scalef = scale;
		}

        /// <summary>
        /// Only X and Y of the camera and its target change; both keep their Z, so the view
        /// direction stays the same.
        /// </summary>
        private void MoveCameraTo(float worldX, float worldY, bool needRefresh)
        {
            float x = 0, y = 0, z = 0;
            GLPainterSg.CamGetPosition(m_hParallelCamera, ref x, ref y, ref z);
            GLPainterSg.CamSetPosition(m_hParallelCamera, worldX, worldY, z);
            GLPainterSg.CamGetTgtPosition(m_hParallelCamera, ref x, ref y, ref z);
            GLPainterSg.CamSetTgtPosition(m_hParallelCamera, worldX, worldY, z);
            if (needRefresh)
            {
                PainterUpdate();
            }
        }
		#endregion
		
		/// <summary>
		/// initialize and destroy
		/// </summary>
		#region Initialize & Destroy
		public uint DC
		{
			// Returns 0 until Initialize has obtained the device context.
			get
			{
				if (m_pDC != IntPtr.Zero)
				{
					return (uint)m_pDC.ToInt32();
				}
				return 0;
			}
		}

		/// <summary>
		/// Must run once before the other painter methods, since it creates every native handle
		/// they use. The GL context is initialised inside the resource manager's share mode so it
		/// shares resources with the manager's context. The parallel camera copies the initialised
		/// perspective camera, and the view state renders through the parallel one.
		/// </summary>
		public void Initialize(GLResourceMgr resourceMgr)
		{
			this.Paint += new PaintEventHandler(OnPaint);
			this.SizeChanged += new EventHandler(OnSizeChanged);
            // Reading Handle creates the window if needed, so the device context is valid.
            m_pDC = User.GetDC(Handle);
			m_hContext = GLPainterRenderer.CreateWin32GLContext();
			GLPainterRenderer.ResourceMgrEnterShareMode(resourceMgr.HResourceMgr);
			GLPainterRenderer.GLContextWin32Init(m_hContext, m_pDC, resourceMgr.HContext);
			GLPainterRenderer.ResourceMgrLeaveShareMode(resourceMgr.HResourceMgr);

			m_hPainter = GLPainterRenderer.CreatePainter();
			GLPainterRenderer.PainterInitShared(m_hPainter, m_hContext, resourceMgr.HResourceMgr);
			GLPainterRenderer.PainterSetPtLineAA(m_hPainter, true, false);

			m_hPerspCamera = GLPainterSg.CreatePerspectiveCam();
            GLPainterSg.CamInitNZCommonCam(m_hPerspCamera, 0, 0, 1000, 0, 10.0f, 100000, 10, 10);

			m_hParallelCamera = GLPainterSg.CreateParallelCam();
			GLPainterSg.CamCopy(m_hParallelCamera, m_hPerspCamera);
			m_hViewState = GLPainterSg.CreateViewState();
			GLPainterSg.ViewStateSetCamera(m_hViewState, m_hParallelCamera);
			GLPainterRenderer.PainterSetViewState(m_hPainter, m_hViewState);

			m_hTBCamManip = GLPainterUi.CreateTrackBallCameraManipulator();
			GLPainterUi.CamManipSetRA(m_hTBCamManip, m_hPainter);

			m_hOrthoCamManip = GLPainterUi.CreateOrthoCameraManipulator();
			GLPainterUi.CamManipSetRA(m_hOrthoCamManip, m_hPainter);
            // The ortho manipulator is the one all mouse input and frame updates go to.
            m_hCurrentCamManip = m_hOrthoCamManip;

			m_fnCbBst = new CbBst(CBBeforeSubmitTransform);
			m_fnCbTs = new CbTs(CBTransformSubmitted);
			// The delegates are held in fields and by GC handles so the garbage collector cannot
			// reclaim them while native code can still call them; ReleasePainter frees the
			// handles.
			m_cbHandleBst = GCHandle.Alloc(m_fnCbBst);
			m_cbHandleTs = GCHandle.Alloc(m_fnCbTs);
			GLPainterRenderer.SetRenderCBs(m_hPainter, m_fnCbBst, m_fnCbTs);

			InitRBtnRect();
			OnSizeChanged(this, null);//执行一次，否则如果wid和ht为0就会忽略第一次侦听。
            // Setting Enabled starts the timer, so rendering runs without a call to
            // StartRendering.
            m_RenderTimer.Enabled = true;
            m_RenderTimer.Interval = 20;
            m_RenderTimer.Tick += new EventHandler(RenderTimer_Tick);
		}

        public void SetPtLineAA(bool bPtAA, bool bLineAA)
        {
            GLPainterRenderer.PainterSetPtLineAA(m_hPainter, bPtAA, bLineAA);
        }

        public void EnableDepthTest(bool bEnable)
        {
            GLPainterRenderer.PainterEnableDepthTest(m_hPainter, bEnable);
        }

        /// <summary>
        /// Stopping the timer only pauses the periodic render; paints, resizes and zooms still
        /// render through PainterUpdate.
        /// </summary>
        public void StartRendering()
		{
			m_RenderTimer.Start();
		}

		public void StopRendering()
		{
			m_RenderTimer.Stop(); 
		}

		public void SetScene( uint hScene )
		{
			if (m_hScene == hScene)
			{
				return;
			}
			// The drag-rectangle transform moves from the old scene to every new scene. Setting
			// the same scene again returns early so it is not added twice.
			GLPainterSg.SceneRemoveTransform(m_hScene, m_hRBtnRectTrans);
			// The painter renders the new scene from the next frame on.
			m_hScene = hScene;
			GLPainterRenderer.PainterSetScene(m_hPainter, hScene);
			GLPainterSg.SceneAddTransform(m_hScene, m_hRBtnRectTrans);
		}

		public void GetRenderInfo(ref float renderTime, ref float scale)
		{
			// Either the last frame's duration or, right after every fifth frame, the mean of the
			// last five.
			renderTime = m_fFPSTime;
			scale = Scalef;
		}

		public void GetIntersectPlZero(int winX, int winY, ref float worldX, ref float worldY, bool bWndSrc)
		{
			GLPainterRenderer.PainterGetIntersectPlZero(m_hPainter, winX, winY, ref worldX, ref worldY, bWndSrc);
		}

        public bool GetVPWorldRect( ref float left, ref float lower, ref float width, ref float height)
        {
            // Refreshes the rectangle from the camera first, so the values are current even
            // between renders; always returns true.
            UpdateCurrentVPWorldRect();
            left = m_vpWorldRect.X;
            lower = m_vpWorldRect.Y;
            width = m_vpWorldRect.Width;
            height = m_vpWorldRect.Height;
            return true;
		}

        /// <summary>
        /// Derives the visible world rectangle from the parallel camera's window region and the
        /// control's aspect ratio. The third and fourth region values are used as right and top
        /// edges. Example: region -50,-50,50,50 on a 200x100 control gives height 100, width 200
        /// and left -50 - (200-100)*0.5 = -100; with the camera at (10,0) the rect is
        /// (-90,-50,200,100).
        /// </summary>
        private void UpdateCurrentVPWorldRect()
        {
			float left=0, bottom=0, height=0, width = 0;
			GLPainterSg.CamGetWndRegion(m_hParallelCamera, ref left, ref bottom, ref width, ref height);
			float vHeight = (height-bottom);
			float vWidth = (float)this.Width/(float)this.Height*vHeight;

            float wLeft = left - (vWidth - (width - left)) * 0.5f;
            float camX = 0, camY = 0, camZ = 0;
            GLPainterSg.CamGetPosition(m_hParallelCamera, ref camX, ref camY, ref camZ);
            m_vpWorldRect.Location  = new PointF(wLeft + camX, bottom + camY);
			m_vpWorldRect.Size = new SizeF(vWidth, vHeight);
			// m_curScale is refreshed here, which is how the Scalef setter's change becomes
			// visible to its getter.
			m_curScale = 1.0f/GLPainterUi.OrthoCamManipGetCurrentScale(m_hOrthoCamManip);
		}

		/// <summary>
		/// Uses the rectangle from the last render, so the result can lag a camera change that has
		/// not been drawn yet.
		/// </summary>
		public PointF Screen2WorldOrtho(int x, int y)
		{
			return Screen2WorldOrthoImp(m_vpWorldRect, Width, Height, x, y);
		}
		/// <summary>
		/// Screen Y is flipped: on a 200x100 control showing (-90,-50,200,100), screen (0,0) maps
		/// to world (-90,50).
		/// </summary>
		private PointF Screen2WorldOrthoImp(RectangleF worldRect, int vpWidth, int vpHeigth, float x, float y)
		{
			float wx = x/vpWidth*worldRect.Width + worldRect.X;
			float wy = (vpHeigth-y)/vpHeigth*worldRect.Height + worldRect.Y;
			return new PointF(wx, wy);
		}

		public PointF World2ScreenOrtho(float x, float y)
		{
			return World2ScreenOrthoImp(m_vpWorldRect, Width, Height, x, y);
		}
		/// <summary>
		/// Inverse of Screen2WorldOrthoImp for the same rectangle and viewport size.
		/// </summary>
		private PointF World2ScreenOrthoImp(RectangleF worldRect, int vpWidth, int vpHeigth, float x, float y)
		{
			float vx = (x-worldRect.X)/worldRect.Width*vpWidth;
			float vy = vpHeigth-(y-worldRect.Y)/worldRect.Height*vpHeigth;
			return new PointF(vx, vy);
		}

		/// <summary>
		/// get bitmap
		/// </summary>
		public bool SaveBitmap(string path)
		{
			return GLPainterRenderer.PainterSaveBitmap(m_hPainter, path);
		}

		public Bitmap GetFrameBitmap()
		{
			return GetRenderedBitmap(new Rectangle(0, 0, Width, Height));
		}

		/// <summary>
		/// Clips the rectangle to the control, reads those pixels from the frame buffer, converts
		/// them to BGRA and flips the rows into top-down order.
		/// </summary>
		private Bitmap GetRenderedBitmap(Rectangle rect)
		{
			rect.Intersect(new Rectangle(0, 0, Width, Height));
			int wid = rect.Width;
			int ht = rect.Height;
			int linesize = wid*4;
			int bufferSize = linesize*ht;
			IntPtr pBits = Marshal.AllocHGlobal(bufferSize);
			// The frame buffer counts rows from the bottom: on a 100 px tall control, a rectangle
			// at y 10 with height 30 is read from row 60.
			GLPainterRenderer.PainterGetFrameBufferRGBA(m_hPainter, rect.X, Height-rect.Bottom, wid, ht, pBits, bufferSize);
			PainterElement.BmpHelperRGBAToBGRA(pBits, (uint)wid, (uint)ht);
			PainterElement.BmpHelperInvertRGBADataY(pBits, (uint)wid, (uint)ht);
			// This Bitmap refers to pBits without copying it, so a copy is returned and the
			// unmanaged buffer is freed.
			Bitmap bmp = new Bitmap(wid, ht, linesize, System.Drawing.Imaging.PixelFormat.Format32bppArgb, pBits);
			Bitmap copy = bmp.Clone(new Rectangle(0, 0, wid, ht), bmp.PixelFormat);
			bmp.Dispose();
			Marshal.FreeHGlobal(pBits);
			return copy;
		}

		/// <summary>
		/// Renders a scene and view state into a temporary texture image and copies it into a
		/// bitmap. Bytes 0 and 2 of each pixel are swapped in a managed copy; unlike the other
		/// overload, rows are not flipped.
		/// </summary>
		private Bitmap GetRenderedBitmap( uint hScene, uint hViewState )
		{
			uint hTexImage = GLPainterSg.CreateTextureImage();
			GLPainterRenderer.PainterRenderToTexture(m_hPainter, hScene, hViewState, hTexImage);
			IntPtr pData = GLPainterSg.TIGetData(hTexImage);
			int wid = (int)GLPainterSg.TIGetWidth(hTexImage);
			int ht = (int)GLPainterSg.TIGetHeight(hTexImage);
			int linesize = wid*4;
			int bufferSize = linesize*ht;
			byte[] buffer = new byte[bufferSize];
			System.Runtime.InteropServices.Marshal.Copy(pData, buffer, 0, bufferSize);
			for (int i=0; i<bufferSize; i+=4)
			{
				byte tmp = buffer[i];
				buffer[i] = buffer[i+2];
				buffer[i+2] = tmp;
			}
			IntPtr ptr2 = Marshal.AllocHGlobal(bufferSize);
			Marshal.Copy(buffer, 0, ptr2, bufferSize);
			Bitmap bmp = new Bitmap(wid, ht, linesize, System.Drawing.Imaging.PixelFormat.Format32bppArgb, ptr2);
			Bitmap copy = bmp.Clone(new Rectangle(0, 0, wid, ht), bmp.PixelFormat);
			bmp.Dispose();
			Marshal.FreeHGlobal(ptr2);
			// The texture image is removed only after its data has been copied into the returned
			// bitmap.
			GLPainterSg.RemoveTextureImage(hTexImage);
			return copy;
		}

		public void MakeCurrent()
		{
			GLPainterRenderer.PainterMakeCurrent(m_hPainter);
		}

		/// <summary>
		/// A zero painter handle makes a repeated call do nothing. The painter is destroyed before
		/// its context is removed, and the callback GC handles are freed last, after the painter
		/// that called them is gone.
		/// </summary>
		private void ReleasePainter()
		{
			if (m_hPainter==0)
			{
				return;
			}

			GLPainterRenderer.PainterDestroy(m_hPainter);
			GLPainterRenderer.RemoveWin32GLContext(m_hContext);
			GLPainterRenderer.RemovePainter(m_hPainter);
			m_hContext = m_hPainter = 0;

            GLPainterUi.RemoveCamManip(m_hTBCamManip);
            GLPainterUi.RemoveCamManip(m_hOrthoCamManip);
			GLPainterSg.RemoveViewState(m_hViewState);

			GLPainterSg.RemoveCamera(m_hPerspCamera);
			GLPainterSg.RemoveCamera(m_hParallelCamera);
            m_hTBCamManip = m_hOrthoCamManip = 0;
			m_hViewState = 0;
			m_hPerspCamera = m_hParallelCamera = 0;

			if (m_cbHandleBst.IsAllocated)
			{
				m_cbHandleBst.Free();
			}
			if (m_cbHandleTs.IsAllocated)
			{
				m_cbHandleTs.Free();
			}
			m_fnCbBst = null;
			m_fnCbTs = null;
		}
		#endregion

		/// <summary>
		/// Painter Render
		/// </summary>
		#region Painter Render
		public bool PainterUpdate()
		{
			if (RenderBeginEvent!=null)
				RenderBeginEvent();

			hpTimer.Start();
			// The view rectangle and scale are refreshed before the manipulator updates the
			// camera, so they describe the previous camera state during this frame.
			this.UpdateCurrentVPWorldRect();
            GLPainterUi.CamManipUpdateFrame( m_hCurrentCamManip );
			bool bFinish = GLPainterRenderer.PainterRenderScene(m_hPainter);
			hpTimer.Stop();
			m_fFPSTime = (float)hpTimer.Duration;
			fpsI++;
			fpsTimeSum += m_fFPSTime;
			if (fpsI>=5)
			{
				m_fFPSTime = fpsTimeSum/5;
				fpsI = 0;
				fpsTimeSum = 0;
			}

			if (RenderEndEvent!=null)
				RenderEndEvent();

			// A false result makes the render timer draw again on its next tick.
			m_bLastFrameRenderedCompetely = bFinish;
			return bFinish;
		}

		public event BeforeSubmitTransform BeforeSubmitTransEvent;
		public event TransformSubmitted TransSubmittedEvent;
		public event RenderBegin RenderBeginEvent;
		public event RenderEnd RenderEndEvent;

		private bool m_bLastFrameRenderedCompetely = false;

		/// <summary>
		/// When true, the render timer draws on every tick whether or not anything changed.
		/// </summary>
		private bool m_autoUpdate = false;
		public bool AutoUpdate
		{
			get{return m_autoUpdate;}
			set{m_autoUpdate=value;}
		}

		/// <summary>
		/// These counters are static, so every GLPainter instance feeds the same five-frame window.
		/// </summary>
		private static int fpsI = 0;
		private static float fpsTimeSum = 0;

		private CbBst m_fnCbBst;
		private CbTs m_fnCbTs;
		private GCHandle m_cbHandleBst;
		private GCHandle m_cbHandleTs;

		#region CallBacks
		/// <summary>
		/// Called by the painter during rendering through the delegate registered in Initialize;
		/// forwards to BeforeSubmitTransEvent.
		/// </summary>
		private void CBBeforeSubmitTransform()
		{
			if (BeforeSubmitTransEvent != null )
				BeforeSubmitTransEvent();
		}

		/// <summary>
		/// Called by the painter with the unique id of each transform it submits; forwards to
		/// TransSubmittedEvent.
		/// </summary>
		private void CBTransformSubmitted( uint transformUniqueId )
		{
			if ( TransSubmittedEvent != null )
				TransSubmittedEvent(transformUniqueId);
		}
		#endregion

		/// <summary>
		/// Polls the manipulator on every tick and renders only when the camera changed, AutoUpdate
		/// is set, or the previous frame did not finish. The render path matches PainterUpdate but
		/// without a second manipulator update.
		/// </summary>
		private void RenderTimer_Tick(object sender, EventArgs e)
		{
            bool camUpdate = GLPainterUi.CamManipUpdateFrame( m_hCurrentCamManip );
			if ( camUpdate || m_autoUpdate || !m_bLastFrameRenderedCompetely )
			{
				if (RenderBeginEvent!=null)
					RenderBeginEvent();

				hpTimer.Start();
				this.UpdateCurrentVPWorldRect();
				m_bLastFrameRenderedCompetely = GLPainterRenderer.PainterRenderScene(m_hPainter);
				hpTimer.Stop();
				m_fFPSTime = (float)hpTimer.Duration;
				fpsI++;
				fpsTimeSum += m_fFPSTime;
				if (fpsI>=5)
				{
					m_fFPSTime = fpsTimeSum/5;
					fpsI = 0;
					fpsTimeSum = 0;
				}

				if (RenderEndEvent!=null)
					RenderEndEvent();
			}
		}
		#endregion

		#region IDispose
		protected override void Dispose(bool disposing)
		{
			// The timer is unhooked and disposed first so no tick renders while native objects are
			// being released.
			m_RenderTimer.Tick -= new EventHandler(RenderTimer_Tick);
			m_RenderTimer.Dispose();

			this.Paint -= new PaintEventHandler(OnPaint);
			this.SizeChanged -= new EventHandler(OnSizeChanged);
			// The drag rectangle is released while the scene handle is still valid, before the
			// painter goes.
			ReleaseMouseRect();
			ReleasePainter();
			if (m_pDC!=IntPtr.Zero)
			{
                // The device context is returned to the same window handle it came from in
                // Initialize.
                User.ReleaseDC(Handle, m_pDC);
                m_pDC = IntPtr.Zero;
			}
			base.Dispose (disposing);
		}
		#endregion
	}
}
