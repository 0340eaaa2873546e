/*
 * Declares the managed entry points into a native scene-graph painter library, so that C# code can
 * build and edit a scene that lives entirely on the native side. Each native object is named by a
 * uint handle. These objects include scenes, view states, cameras, transforms, geometry nodes,
 * drawables, vertex sets, state sets, attributes, text styles and texture images. A Create or
 * CreateEx call returns the handle, and the other calls take it as their first argument. A caller
 * creates objects, links them with calls such as SceneAddTransform, TransAddGeonode and
 * GeoAddGeometry, fills vertex, index and texture data through raw pointers, and releases handles
 * with the Remove calls. The nested enums fix the integer values that cross the boundary for
 * fonts, alignment, transform kinds and texture settings.
 */
using System;
using System.Runtime;
using System.Runtime.InteropServices;
using System.Security;

namespace CSGLPainter
{
	/// <summary>
	/// Holds no state of its own: its members are constants, static extern imports and nested
	/// enums. Every call goes straight to the native library, and any rules about threading or call
	/// order are the native code's.
	/// </summary>
	public class GLPainterSg
	{
		#region DLL Import
		/// <summary>
		/// No DllImport here gives an EntryPoint, so each method binds to the native export named
		/// after the method itself. Renaming a C# method therefore breaks its binding. The file is
		/// located when an import is first called, so a missing library shows up then as
		/// DllNotFoundException rather than when the class loads.
		/// </summary>
		private const String CSPAINTER_NATIVE_DLL = "GLPainterWrapper.dll";
		/// <summary>
		/// Every DllImport in this class reads this constant, so one edit changes the convention
		/// for all of them. A mismatch with the native exports unbalances the stack in a 32-bit
		/// process; on x64 the two conventions are the same, so the setting has no effect there.
		/// </summary>
		private const CallingConvention CALLING_CONVENTION = CallingConvention.StdCall; // change this to CallingConvention.Cdecl if not StdCall link to native dll

		#region CreateSgXXXX
		/// <summary>
		/// Each parameterless Create call returns a handle to a new native object built without
		/// arguments. Handles of every kind share the uint type, so the compiler will not stop a
		/// scene handle from being passed where a camera or transform handle is expected. The
		/// SuppressUnmanagedCodeSecurity attribute, repeated on every import, skips the runtime's
		/// per-call security stack walk where Code Access Security applies.
		/// </summary>
		[DllImport(CSPAINTER_NATIVE_DLL, CallingConvention = CALLING_CONVENTION)]
		[SuppressUnmanagedCodeSecurity]
		public static extern uint CreateScene();
		/// <summary>
		/// A view state is configured after creation: ViewStateSetCamera gives it a camera and
		/// ViewStateSetViewportSize gives it its pixel size.
		/// </summary>
		[DllImport(CSPAINTER_NATIVE_DLL, CallingConvention = CALLING_CONVENTION)]
		[SuppressUnmanagedCodeSecurity]
		public static extern uint CreateViewState();
		/// <summary>
		/// Both camera creators return handles that the same Cam* calls, CamCopy and RemoveCamera
		/// take. Once created, a perspective camera and a parallel camera are not told apart by
		/// type on the managed side.
		/// </summary>
		[DllImport(CSPAINTER_NATIVE_DLL, CallingConvention = CALLING_CONVENTION)]
		[SuppressUnmanagedCodeSecurity]
		public static extern uint CreatePerspectiveCam();
		[DllImport(CSPAINTER_NATIVE_DLL, CallingConvention = CALLING_CONVENTION)]
		[SuppressUnmanagedCodeSecurity]
		public static extern uint CreateParallelCam();
		/// <summary>
		/// Filled through VasSetVertices, VasSetTexCoords and VasSetColors. A drawable is linked to
		/// it either when created, through a CreateEx* call taking hVas, or later through
		/// DASetVtxAttrSet.
		/// </summary>
		[DllImport(CSPAINTER_NATIVE_DLL, CallingConvention = CALLING_CONVENTION)]
		[SuppressUnmanagedCodeSecurity]
		public static extern uint CreateVertexAttributeSet();
		/// <summary>
		/// These drawable creators take no vertex set. Link one afterwards with DASetVtxAttrSet,
		/// and supply index data with IpsSetIndices or strip data with SpsSetStrips.
		/// </summary>
		[DllImport(CSPAINTER_NATIVE_DLL, CallingConvention = CALLING_CONVENTION)]
		[SuppressUnmanagedCodeSecurity]
		public static extern uint CreatePoints();
		[DllImport(CSPAINTER_NATIVE_DLL, CallingConvention = CALLING_CONVENTION)]
		[SuppressUnmanagedCodeSecurity]
		public static extern uint CreateLines();
		[DllImport(CSPAINTER_NATIVE_DLL, CallingConvention = CALLING_CONVENTION)]
		[SuppressUnmanagedCodeSecurity]
		public static extern uint CreateTriangles();
		[DllImport(CSPAINTER_NATIVE_DLL, CallingConvention = CALLING_CONVENTION)]
		[SuppressUnmanagedCodeSecurity]
		public static extern uint CreateQuads();
		[DllImport(CSPAINTER_NATIVE_DLL, CallingConvention = CALLING_CONVENTION)]
		[SuppressUnmanagedCodeSecurity]
		public static extern uint CreatePolygon();
		[DllImport(CSPAINTER_NATIVE_DLL, CallingConvention = CALLING_CONVENTION)]
		[SuppressUnmanagedCodeSecurity]
		public static extern uint CreateComplexPolygon();
		[DllImport(CSPAINTER_NATIVE_DLL, CallingConvention = CALLING_CONVENTION)]
		[SuppressUnmanagedCodeSecurity]
		public static extern uint CreateLineStrips();
		[DllImport(CSPAINTER_NATIVE_DLL, CallingConvention = CALLING_CONVENTION)]
		[SuppressUnmanagedCodeSecurity]
		public static extern uint CreateTriStrips();
		[DllImport(CSPAINTER_NATIVE_DLL, CallingConvention = CALLING_CONVENTION)]
		[SuppressUnmanagedCodeSecurity]
		public static extern uint CreateTriFans();
		[DllImport(CSPAINTER_NATIVE_DLL, CallingConvention = CALLING_CONVENTION)]
		[SuppressUnmanagedCodeSecurity]
		public static extern uint CreateQuadStrips();
		/// <summary>
		/// A style made here is set up afterwards with TSInit or the TSSet* calls.
		/// CreateExTextStyle_v1 and _v2 do the creation and the setup in one call.
		/// </summary>
		[DllImport(CSPAINTER_NATIVE_DLL, CallingConvention = CALLING_CONVENTION)]
		[SuppressUnmanagedCodeSecurity]
		public static extern uint CreateTextStyle();
		/// <summary>
		/// A geometry node is filled with drawable and state-set pairs through GeoAddGeometry and
		/// placed under a transform with TransAddGeonode.
		/// </summary>
		[DllImport(CSPAINTER_NATIVE_DLL, CallingConvention = CALLING_CONVENTION)]
		[SuppressUnmanagedCodeSecurity]
		public static extern uint CreateGeonode();
		/// <summary>
		/// These five creators follow, in the same order, the five members of ETransformType.
		/// TransChangeType can move a transform to another of these kinds later, and all five kinds
		/// are released through RemoveTransform.
		/// </summary>
		[DllImport(CSPAINTER_NATIVE_DLL, CallingConvention = CALLING_CONVENTION)]
		[SuppressUnmanagedCodeSecurity]
		public static extern uint CreateTransformWorld();
		[DllImport(CSPAINTER_NATIVE_DLL, CallingConvention = CALLING_CONVENTION)]
		[SuppressUnmanagedCodeSecurity]
		public static extern uint CreateTransformScreen();
		[DllImport(CSPAINTER_NATIVE_DLL, CallingConvention = CALLING_CONVENTION)]
		[SuppressUnmanagedCodeSecurity]
		public static extern uint CreateTransformWorldFlat();
		[DllImport(CSPAINTER_NATIVE_DLL, CallingConvention = CALLING_CONVENTION)]
		[SuppressUnmanagedCodeSecurity]
		public static extern uint CreateTransformWorldRelative();
		[DllImport(CSPAINTER_NATIVE_DLL, CallingConvention = CALLING_CONVENTION)]
		[SuppressUnmanagedCodeSecurity]
		public static extern uint CreateTransformScreenRelative();
		/// <summary>
		/// A state set gathers attribute handles through SsAddAttribute and is paired with a
		/// drawable in GeoAddGeometry or CreateExGeonode_v2.
		/// </summary>
		[DllImport(CSPAINTER_NATIVE_DLL, CallingConvention = CALLING_CONVENTION)]
		[SuppressUnmanagedCodeSecurity]
		public static extern uint CreateStateSet();
		/// <summary>
		/// The color, texture and transparency attribute handles are the kind that SsAddAttribute
		/// takes and RemoveStateAttr releases.
		/// </summary>
		[DllImport(CSPAINTER_NATIVE_DLL, CallingConvention = CALLING_CONVENTION)]
		[SuppressUnmanagedCodeSecurity]
		public static extern uint CreateColorAttr();
		/// <summary>
		/// Created without pixels; TISetData supplies them later, and TAAddImage attaches the image
		/// to a texture attribute.
		/// </summary>
		[DllImport(CSPAINTER_NATIVE_DLL, CallingConvention = CALLING_CONVENTION)]
		[SuppressUnmanagedCodeSecurity]
		public static extern uint CreateTextureImage();
		[DllImport(CSPAINTER_NATIVE_DLL, CallingConvention = CALLING_CONVENTION)]
		[SuppressUnmanagedCodeSecurity]
		public static extern uint CreateTextureAttr();
		[DllImport(CSPAINTER_NATIVE_DLL, CallingConvention = CALLING_CONVENTION)]
		[SuppressUnmanagedCodeSecurity]
		public static extern uint CreateTransparentAttr();
		#endregion 

		#region CreateExSgXXXX
		/// <summary>
		/// Each CreateEx drawable takes the vertex set handle up front, which saves the separate
		/// DASetVtxAttrSet call needed after the matching parameterless Create.
		/// </summary>
		[DllImport(CSPAINTER_NATIVE_DLL, CallingConvention = CALLING_CONVENTION)]
		[SuppressUnmanagedCodeSecurity]
		public static extern uint CreateExPoints(uint hVas);
		[DllImport(CSPAINTER_NATIVE_DLL, CallingConvention = CALLING_CONVENTION)]
		[SuppressUnmanagedCodeSecurity]
		public static extern uint CreateExLines(uint hVas);
		/// <summary>
		/// The one drawable kind in this class with no parameterless Create counterpart, so it can
		/// only be made with a vertex set handle in hand.
		/// </summary>
		[DllImport(CSPAINTER_NATIVE_DLL, CallingConvention = CALLING_CONVENTION)]
		[SuppressUnmanagedCodeSecurity]
		public static extern uint CreateExNurbsLine(uint hVas);
		[DllImport(CSPAINTER_NATIVE_DLL, CallingConvention = CALLING_CONVENTION)]
		[SuppressUnmanagedCodeSecurity]
		public static extern uint CreateExTriangles(uint hVas);
		[DllImport(CSPAINTER_NATIVE_DLL, CallingConvention = CALLING_CONVENTION)]
		[SuppressUnmanagedCodeSecurity]
		public static extern uint CreateExQuads(uint hVas);
		[DllImport(CSPAINTER_NATIVE_DLL, CallingConvention = CALLING_CONVENTION)]
		[SuppressUnmanagedCodeSecurity]
		public static extern uint CreateExPolygon(uint hVas);
		[DllImport(CSPAINTER_NATIVE_DLL, CallingConvention = CALLING_CONVENTION)]
		[SuppressUnmanagedCodeSecurity]
		public static extern uint CreateExComplexPolygon(uint hVas);
		[DllImport(CSPAINTER_NATIVE_DLL, CallingConvention = CALLING_CONVENTION)]
		[SuppressUnmanagedCodeSecurity]
		public static extern uint CreateExLineStrips(uint hVas);
		[DllImport(CSPAINTER_NATIVE_DLL, CallingConvention = CALLING_CONVENTION)]
		[SuppressUnmanagedCodeSecurity]
		public static extern uint CreateExTriStrips(uint hVas);
		[DllImport(CSPAINTER_NATIVE_DLL, CallingConvention = CALLING_CONVENTION)]
		[SuppressUnmanagedCodeSecurity]
		public static extern uint CreateExTriFans(uint hVas);
		[DllImport(CSPAINTER_NATIVE_DLL, CallingConvention = CALLING_CONVENTION)]
		[SuppressUnmanagedCodeSecurity]
		public static extern uint CreateExQuadStrips(uint hVas);
		/// <summary>
		/// Channels are bytes from 0 to 255, passed in r, g, b, a order. Every color-taking call in
		/// this class uses that same order, including SceneSetBgColor, CASetColor, TSSetColor,
		/// TSInit and the _v1 creators.
		/// </summary>
		[DllImport(CSPAINTER_NATIVE_DLL, CallingConvention = CALLING_CONVENTION)]
		[SuppressUnmanagedCodeSecurity]
		public static extern uint CreateExColorAttr(byte r, byte g, byte b, byte a);
		/// <summary>
		/// No byte length is passed, so the native side can go only by bmpW, bmpH, imgFormat and
		/// imgType. For example, 64 by 32 pixels as eRGBA with eUNSIGNED_BYTE needs 64 × 32 × 4 =
		/// 8192 bytes. pData must point to at least that much and must stay valid and unmoved, for
		/// instance pinned or from Marshal.AllocHGlobal, at least until the call returns.
		/// </summary>
		[DllImport(CSPAINTER_NATIVE_DLL, CallingConvention = CALLING_CONVENTION)]
		[SuppressUnmanagedCodeSecurity]
		public static extern uint CreateExTextureImage(TexImageFormat imgFormat, TexImageType imgType, uint bmpW, uint bmpH, System.IntPtr pData, bool bInversed);
		/// <summary>
		/// Takes an existing texture image handle, the same kind TAAddImage takes, and returns a
		/// new texture attribute handle.
		/// </summary>
		[DllImport(CSPAINTER_NATIVE_DLL, CallingConvention = CALLING_CONVENTION)]
		[SuppressUnmanagedCodeSecurity]
		public static extern uint CreateExTextureAttr(uint hTi);
		/// <summary>
		/// Because each method binds to the export of its own name, the variants carry _v1 to _v4
		/// suffixes instead of being C# overloads. _v1 takes a color; _v2 to _v4 take one, two or
		/// three attribute handles. Further attributes can be added with SsAddAttribute.
		/// </summary>
		[DllImport(CSPAINTER_NATIVE_DLL, CallingConvention = CALLING_CONVENTION)]
		[SuppressUnmanagedCodeSecurity]
		public static extern uint CreateExStateSet_v1(byte r, byte g, byte b, byte a);
		[DllImport(CSPAINTER_NATIVE_DLL, CallingConvention = CALLING_CONVENTION)]
		[SuppressUnmanagedCodeSecurity]
		public static extern uint CreateExStateSet_v2(uint hStateAttr);
		[DllImport(CSPAINTER_NATIVE_DLL, CallingConvention = CALLING_CONVENTION)]
		[SuppressUnmanagedCodeSecurity]
		public static extern uint CreateExStateSet_v3(uint hStateAttr1, uint hStateAttr2);
		[DllImport(CSPAINTER_NATIVE_DLL, CallingConvention = CALLING_CONVENTION)]
		[SuppressUnmanagedCodeSecurity]
		public static extern uint CreateExStateSet_v4(uint hStateAttr1, uint hStateAttr2, uint hStateAttr3);
		/// <summary>
		/// _v1 takes a raw color, _v2 a color attribute handle. Font type, size and alignment
		/// travel as the enum ordinals declared below, so EFontSize.eS_12 is sent as 7, not 12.
		/// </summary>
		[DllImport(CSPAINTER_NATIVE_DLL, CallingConvention = CALLING_CONVENTION)]
		[SuppressUnmanagedCodeSecurity]
		public static extern uint CreateExTextStyle_v1(byte r, byte g, byte b, byte a, EFontType fontType, EFontSize fs, EAlignType at);
		[DllImport(CSPAINTER_NATIVE_DLL, CallingConvention = CALLING_CONVENTION)]
		[SuppressUnmanagedCodeSecurity]
		public static extern uint CreateExTextStyle_v2(uint hCa, EFontType fontType, EFontSize fs, EAlignType at);
		/// <summary>
		/// Returns a new text style handle built from the existing style hTs. TSCopy and TSDeepCopy
		/// take the same source but write into a style that already exists.
		/// </summary>
		[DllImport(CSPAINTER_NATIVE_DLL, CallingConvention = CALLING_CONVENTION)]
		[SuppressUnmanagedCodeSecurity]
		public static extern uint CreateExTextStyleDeep(uint hTs);
		/// <summary>
		/// CharSet.Unicode sends text as null-terminated UTF-16, so non-Latin characters pass
		/// through without a code-page conversion. The marshalled text is only guaranteed for the
		/// duration of the call, so the native side has to copy it if it keeps it.
		/// </summary>
		[DllImport(CSPAINTER_NATIVE_DLL, CharSet = CharSet.Unicode, CallingConvention = CALLING_CONVENTION)]
		[SuppressUnmanagedCodeSecurity]
		public static extern uint CreateExTextNode(string text, uint hTs, float qW, float qH, bool useWorld);
		/// <summary>
		/// _v1 pairs the drawable hDa with a raw color, _v2 with an existing state set handle,
		/// mirroring the da and ss arguments of GeoAddGeometry.
		/// </summary>
		[DllImport(CSPAINTER_NATIVE_DLL, CallingConvention = CALLING_CONVENTION)]
		[SuppressUnmanagedCodeSecurity]
		public static extern uint CreateExGeonode_v1(uint hDa, byte r, byte g, byte b, byte a);
		[DllImport(CSPAINTER_NATIVE_DLL, CallingConvention = CALLING_CONVENTION)]
		[SuppressUnmanagedCodeSecurity]
		public static extern uint CreateExGeonode_v2(uint hDa, uint hSs);
		#endregion

		#region RemoveSgXXXXXXXX
		/// <summary>
		/// Takes no handle, so it acts on library-wide state rather than on one object. The uint
		/// handles held in managed variables are not changed by it and remain plain numbers
		/// afterwards.
		/// </summary>
		[DllImport(CSPAINTER_NATIVE_DLL, CallingConvention = CALLING_CONVENTION)]
		[SuppressUnmanagedCodeSecurity]
		public static extern void RemoveAllSgNode();
		/// <summary>
		/// Each Remove call takes one handle. A handle that was already removed, or one of the
		/// wrong kind, is not caught on the managed side, because every handle is just a uint.
		/// </summary>
		[DllImport(CSPAINTER_NATIVE_DLL, CallingConvention = CALLING_CONVENTION)]
		[SuppressUnmanagedCodeSecurity]
		public static extern void RemoveScene(uint h);
		[DllImport(CSPAINTER_NATIVE_DLL, CallingConvention = CALLING_CONVENTION)]
		[SuppressUnmanagedCodeSecurity]
		public static extern void RemoveViewState(uint h);
		[DllImport(CSPAINTER_NATIVE_DLL, CallingConvention = CALLING_CONVENTION)]
		[SuppressUnmanagedCodeSecurity]
		public static extern void RemoveCamera(uint h);
		/// <summary>
		/// Drawables linked to this set through DASetVtxAttrSet or a CreateEx* call hold its
		/// handle, so keep removal order in mind when tearing down.
		/// </summary>
		[DllImport(CSPAINTER_NATIVE_DLL, CallingConvention = CALLING_CONVENTION)]
		[SuppressUnmanagedCodeSecurity]
		public static extern void RemoveVertexAttributeSet(uint h);
		/// <summary>
		/// Single removal entry point for every drawable kind, whichever Create or CreateEx call
		/// produced it, since none of them has its own Remove.
		/// </summary>
		[DllImport(CSPAINTER_NATIVE_DLL, CallingConvention = CALLING_CONVENTION)]
		[SuppressUnmanagedCodeSecurity]
		public static extern void RemoveDrawable(uint h);
		[DllImport(CSPAINTER_NATIVE_DLL, CallingConvention = CALLING_CONVENTION)]
		[SuppressUnmanagedCodeSecurity]
		public static extern void RemoveTextStyle(uint h);
		[DllImport(CSPAINTER_NATIVE_DLL, CallingConvention = CALLING_CONVENTION)]
		[SuppressUnmanagedCodeSecurity]
		public static extern void RemoveGeonode(uint h);
		[DllImport(CSPAINTER_NATIVE_DLL, CallingConvention = CALLING_CONVENTION)]
		[SuppressUnmanagedCodeSecurity]
		public static extern void RemoveTransform(uint h);
		[DllImport(CSPAINTER_NATIVE_DLL, CallingConvention = CALLING_CONVENTION)]
		[SuppressUnmanagedCodeSecurity]
		public static extern void RemoveStateSet(uint h);
		[DllImport(CSPAINTER_NATIVE_DLL, CallingConvention = CALLING_CONVENTION)]
		[SuppressUnmanagedCodeSecurity]
		public static extern void RemoveTextureImage(uint h);
		/// <summary>
		/// Takes the handles from CreateColorAttr, CreateTextureAttr, CreateTransparentAttr and
		/// their Ex forms; texture images have their own RemoveTextureImage.
		/// </summary>
		[DllImport(CSPAINTER_NATIVE_DLL, CallingConvention = CALLING_CONVENTION)]
		[SuppressUnmanagedCodeSecurity]
		public static extern void RemoveStateAttr(uint h);
		#endregion

		#region Function for Scene
		/// <summary>
		/// MarshalAs(I1) reads the result as a single byte, with any nonzero value meaning true.
		/// Without it the marshaller would read the default four-byte Win32 BOOL instead.
		/// </summary>
		[DllImport(CSPAINTER_NATIVE_DLL, CallingConvention = CALLING_CONVENTION)]
		[SuppressUnmanagedCodeSecurity]
		[return: MarshalAs(UnmanagedType.I1)]
		public static extern bool SceneAddTransform(uint scene, uint trans);
		[DllImport(CSPAINTER_NATIVE_DLL, CallingConvention = CALLING_CONVENTION)]
		[SuppressUnmanagedCodeSecurity]
		[return: MarshalAs(UnmanagedType.I1)]
		public static extern bool SceneRemoveTransform(uint scene, uint trans);
		/// <summary>
		/// Clears the scene's transforms in one call instead of a SceneRemoveTransform per handle.
		/// </summary>
		[DllImport(CSPAINTER_NATIVE_DLL, CallingConvention = CALLING_CONVENTION)]
		[SuppressUnmanagedCodeSecurity]
		public static extern void SceneRemoveAllTransforms(uint scene);
		[DllImport(CSPAINTER_NATIVE_DLL, CallingConvention = CALLING_CONVENTION)]
		[SuppressUnmanagedCodeSecurity]
		public static extern void SceneSetRoot(uint scene, uint trans);
		/// <summary>
		/// Each ref byte is passed by address and written in place. C# requires the variables to be
		/// definitely assigned before the call, so initialise them, for example to 0.
		/// </summary>
		[DllImport(CSPAINTER_NATIVE_DLL, CallingConvention = CALLING_CONVENTION)]
		[SuppressUnmanagedCodeSecurity]
		public static extern void SceneGetBgColor(uint scene, ref byte r, ref byte g, ref byte b, ref byte a);
		[DllImport(CSPAINTER_NATIVE_DLL, CallingConvention = CALLING_CONVENTION)]
		[SuppressUnmanagedCodeSecurity]
		public static extern void SceneSetBgColor(uint scene, byte r, byte g, byte b, byte a);
		/// <summary>
		/// Returns a count as uint; together with SceneAddCamera these are the only camera calls on
		/// a scene in this class.
		/// </summary>
		[DllImport(CSPAINTER_NATIVE_DLL, CallingConvention = CALLING_CONVENTION)]
		[SuppressUnmanagedCodeSecurity]
		public static extern uint SceneGetNumberOfCameras(uint scene);
		[DllImport(CSPAINTER_NATIVE_DLL, CallingConvention = CALLING_CONVENTION)]
		[SuppressUnmanagedCodeSecurity]
		public static extern void SceneAddCamera(uint scene, uint cam);
		#endregion

		#region Function for ViewState
		[DllImport(CSPAINTER_NATIVE_DLL, CallingConvention = CALLING_CONVENTION)]
		[SuppressUnmanagedCodeSecurity]
		public static extern void ViewStateSetCamera(uint vs, uint cam);
		/// <summary>
		/// Width and height are uint, so a negative int cast in wraps around: (uint)-1 becomes
		/// 4294967295. Clamp sizes computed from window rectangles before calling.
		/// </summary>
		[DllImport(CSPAINTER_NATIVE_DLL, CallingConvention = CALLING_CONVENTION)]
		[SuppressUnmanagedCodeSecurity]
		public static extern void ViewStateSetViewportSize(uint vs, uint width, uint height);
		[DllImport(CSPAINTER_NATIVE_DLL, CallingConvention = CALLING_CONVENTION)]
		[SuppressUnmanagedCodeSecurity]
		public static extern uint ViewStateGetViewportWidth(uint vs);
		[DllImport(CSPAINTER_NATIVE_DLL, CallingConvention = CALLING_CONVENTION)]
		[SuppressUnmanagedCodeSecurity]
		public static extern uint ViewStateGetViewportHeight(uint vs);
		#endregion
		
		#region CamXXXX or Ex_Cam
		/// <summary>
		/// Sets up the camera in one call. Only the z of the target is given, with no target x or
		/// y. The region is given by half-extents, so a region 400 wide and 300 high is passed as
		/// rgnSizeHalfW = 200 and rgnSizeHalfH = 150.
		/// </summary>
		[DllImport(CSPAINTER_NATIVE_DLL, CallingConvention = CALLING_CONVENTION)]
		[SuppressUnmanagedCodeSecurity]
		public static extern void CamInitNZCommonCam(uint cam, float posX, float posY, float posZ, float tgtZ, float fNear, float fFar, float rgnSizeHalfW, float rgnSizeHalfH);
		/// <summary>
		/// The Initial setters store values that CamResetToInitial restores. The unprefixed setters
		/// further down act on the current state.
		/// </summary>
		[DllImport(CSPAINTER_NATIVE_DLL, CallingConvention = CALLING_CONVENTION)]
		[SuppressUnmanagedCodeSecurity]
		public static extern void CamSetInitialPosition(uint cam, float x, float y, float z);
		/// <summary>
		/// The V form takes a direction vector then an up vector; the Q form takes four floats as
		/// x, y, z, w with w last, the same order as TransRotate and TransGetRotate.
		/// </summary>
		[DllImport(CSPAINTER_NATIVE_DLL, CallingConvention = CALLING_CONVENTION)]
		[SuppressUnmanagedCodeSecurity]
		public static extern void CamSetInitialOrientationV(uint cam, float dirX, float dirY, float dirZ, float upX, float upY, float upZ);
		[DllImport(CSPAINTER_NATIVE_DLL, CallingConvention = CALLING_CONVENTION)]
		[SuppressUnmanagedCodeSecurity]
		public static extern void CamSetInitialOrientationQ(uint cam, float x, float y, float z, float w);
		[DllImport(CSPAINTER_NATIVE_DLL, CallingConvention = CALLING_CONVENTION)]
		[SuppressUnmanagedCodeSecurity]
		public static extern void CamSetInitialTgt(uint cam, float x, float y, float z);
		/// <summary>
		/// Takes the lower-left corner and then the upper-right corner, which lines up with the
		/// left, bottom, right, top order of CamSetWndRegion. A region from (-10, -5) to (10, 5) is
		/// passed as llX = -10, llY = -5, urX = 10, urY = 5.
		/// </summary>
		[DllImport(CSPAINTER_NATIVE_DLL, CallingConvention = CALLING_CONVENTION)]
		[SuppressUnmanagedCodeSecurity]
		public static extern void CamSetInitialWndRegion(uint cam, float llX, float llY, float urX, float urY);
		[DllImport(CSPAINTER_NATIVE_DLL, CallingConvention = CALLING_CONVENTION)]
		[SuppressUnmanagedCodeSecurity]
		public static extern void CamResetToInitial(uint cam);
		[DllImport(CSPAINTER_NATIVE_DLL, CallingConvention = CALLING_CONVENTION)]
		[SuppressUnmanagedCodeSecurity]
		public static extern void CamSetPosition(uint cam, float x, float y, float z);
		/// <summary>
		/// Results come back through the ref floats, which must be assigned before the call as C#
		/// requires for ref.
		/// </summary>
		[DllImport(CSPAINTER_NATIVE_DLL, CallingConvention = CALLING_CONVENTION)]
		[SuppressUnmanagedCodeSecurity]
		public static extern void CamGetPosition(uint cam, ref float x, ref float y, ref float z);
		[DllImport(CSPAINTER_NATIVE_DLL, CallingConvention = CALLING_CONVENTION)]
		[SuppressUnmanagedCodeSecurity]
		public static extern void CamSetDirection(uint cam, float x, float y, float z);
		[DllImport(CSPAINTER_NATIVE_DLL, CallingConvention = CALLING_CONVENTION)]
		[SuppressUnmanagedCodeSecurity]
		public static extern void CamSetUpVector(uint cam, float x, float y, float z);
		[DllImport(CSPAINTER_NATIVE_DLL, CallingConvention = CALLING_CONVENTION)]
		[SuppressUnmanagedCodeSecurity]
		public static extern void CamSetOrientationQ(uint cam, float x, float y, float z, float w);
		[DllImport(CSPAINTER_NATIVE_DLL, CallingConvention = CALLING_CONVENTION)]
		[SuppressUnmanagedCodeSecurity]
		public static extern void CamSetOrientationV(uint cam, float dirX, float dirY, float dirZ, float upX, float upY, float upZ);
		[DllImport(CSPAINTER_NATIVE_DLL, CallingConvention = CALLING_CONVENTION)]
		[SuppressUnmanagedCodeSecurity]
		public static extern void CamLookAt(uint cam, float x, float y, float z);
		[DllImport(CSPAINTER_NATIVE_DLL, CallingConvention = CALLING_CONVENTION)]
		[SuppressUnmanagedCodeSecurity]
		public static extern void CamSetTgtPosition(uint cam, float x, float y, float z);
		[DllImport(CSPAINTER_NATIVE_DLL, CallingConvention = CALLING_CONVENTION)]
		[SuppressUnmanagedCodeSecurity]
		public static extern void CamGetTgtPosition(uint cam, ref float x, ref float y, ref float z);
		[DllImport(CSPAINTER_NATIVE_DLL, CallingConvention = CALLING_CONVENTION)]
		[SuppressUnmanagedCodeSecurity]
		public static extern void CamSetWndRegion(uint cam, float left, float bottom, float right, float top);
		[DllImport(CSPAINTER_NATIVE_DLL, CallingConvention = CALLING_CONVENTION)]
		[SuppressUnmanagedCodeSecurity]
		public static extern void CamGetWndRegion(uint cam, ref float left, ref float bottom, ref float right, ref float top);
		/// <summary>
		/// The near, focus and far distances each have a setter and a getter taking and returning a
		/// plain float.
		/// </summary>
		[DllImport(CSPAINTER_NATIVE_DLL, CallingConvention = CALLING_CONVENTION)]
		[SuppressUnmanagedCodeSecurity]
		public static extern void CamSetNearDistance(uint cam, float f);
		[DllImport(CSPAINTER_NATIVE_DLL, CallingConvention = CALLING_CONVENTION)]
		[SuppressUnmanagedCodeSecurity]
		public static extern void CamSetFocusDistance(uint cam, float f);
		[DllImport(CSPAINTER_NATIVE_DLL, CallingConvention = CALLING_CONVENTION)]
		[SuppressUnmanagedCodeSecurity]
		public static extern void CamSetFarDistance(uint cam, float f);
		[DllImport(CSPAINTER_NATIVE_DLL, CallingConvention = CALLING_CONVENTION)]
		[SuppressUnmanagedCodeSecurity]
		public static extern float CamGetNearDistance(uint cam);
		[DllImport(CSPAINTER_NATIVE_DLL, CallingConvention = CALLING_CONVENTION)]
		[SuppressUnmanagedCodeSecurity]
		public static extern float CamGetFocusDistance(uint cam);
		[DllImport(CSPAINTER_NATIVE_DLL, CallingConvention = CALLING_CONVENTION)]
		[SuppressUnmanagedCodeSecurity]
		public static extern float CamGetFarDistance(uint cam);
		/// <summary>
		/// Destination comes first here. TransCopy, GeoCopy and CACopy put the destination second
		/// as dst, while TSCopy and TSDeepCopy again put it first, so check the order at each copy
		/// call.
		/// </summary>
		[DllImport(CSPAINTER_NATIVE_DLL, CallingConvention = CALLING_CONVENTION)]
		[SuppressUnmanagedCodeSecurity]
		public static extern void CamCopy(uint camDst, uint camSrc);
		#endregion

		#region TransXXXX
		/// <summary>
		/// Source is trans and destination is dst. TransCopySub takes the same pair of handles.
		/// </summary>
		[DllImport(CSPAINTER_NATIVE_DLL, CallingConvention = CALLING_CONVENTION)]
		[SuppressUnmanagedCodeSecurity]
		public static extern void TransCopy(uint trans, uint dst);
		[DllImport(CSPAINTER_NATIVE_DLL, CallingConvention = CALLING_CONVENTION)]
		[SuppressUnmanagedCodeSecurity]
		public static extern void TransCopySub(uint trans, uint dst);
		/// <summary>
		/// Links one transform handle to another, with trans first and dst second. Like the other
		/// bool-returning calls, the one-byte result is read through MarshalAs(I1).
		/// </summary>
		[DllImport(CSPAINTER_NATIVE_DLL, CallingConvention = CALLING_CONVENTION)]
		[SuppressUnmanagedCodeSecurity]
		[return: MarshalAs(UnmanagedType.I1)]
		public static extern bool TransAddTransform(uint trans, uint dst);
		[DllImport(CSPAINTER_NATIVE_DLL, CallingConvention = CALLING_CONVENTION)]
		[SuppressUnmanagedCodeSecurity]
		[return: MarshalAs(UnmanagedType.I1)]
		public static extern bool TransRemoveTransform(uint trans, uint dst);
		[DllImport(CSPAINTER_NATIVE_DLL, CallingConvention = CALLING_CONVENTION)]
		[SuppressUnmanagedCodeSecurity]
		public static extern void TransRemoveAllTransforms(uint trans);

		/// <summary>
		/// Translate, rotate and scale each have a matching getter with ref outputs. The rotation
		/// is four floats in x, y, z, w order.
		/// </summary>
		[DllImport(CSPAINTER_NATIVE_DLL, CallingConvention = CALLING_CONVENTION)]
		[SuppressUnmanagedCodeSecurity]
		public static extern void TransTranslate(uint trans, float x, float y, float z);
		[DllImport(CSPAINTER_NATIVE_DLL, CallingConvention = CALLING_CONVENTION)]
		[SuppressUnmanagedCodeSecurity]
		public static extern void TransRotate(uint trans, float x, float y, float z, float w);
		[DllImport(CSPAINTER_NATIVE_DLL, CallingConvention = CALLING_CONVENTION)]
		[SuppressUnmanagedCodeSecurity]
		public static extern void TransScale(uint trans, float x, float y, float z);
		[DllImport(CSPAINTER_NATIVE_DLL, CallingConvention = CALLING_CONVENTION)]
		[SuppressUnmanagedCodeSecurity]
		public static extern void TransLoadIdentity(uint trans);
		[DllImport(CSPAINTER_NATIVE_DLL, CallingConvention = CALLING_CONVENTION)]
		[SuppressUnmanagedCodeSecurity]
		public static extern void TransGetTranslate(uint trans, ref float x, ref float y, ref float z);
		[DllImport(CSPAINTER_NATIVE_DLL, CallingConvention = CALLING_CONVENTION)]
		[SuppressUnmanagedCodeSecurity]
		public static extern void TransGetRotate(uint trans, ref float x, ref float y, ref float z, ref float w);
		[DllImport(CSPAINTER_NATIVE_DLL, CallingConvention = CALLING_CONVENTION)]
		[SuppressUnmanagedCodeSecurity]
		public static extern void TransGetScale(uint trans, ref float x, ref float y, ref float z);
		/// <summary>
		/// The enum crosses as its int value, 0 to 4 in declaration order, so eTransform_WorldFlat
		/// is sent as 2.
		/// </summary>
		[DllImport(CSPAINTER_NATIVE_DLL, CallingConvention = CALLING_CONVENTION)]
		[SuppressUnmanagedCodeSecurity]
		public static extern void TransChangeType(uint trans, ETransformType e);
		[DllImport(CSPAINTER_NATIVE_DLL, CallingConvention = CALLING_CONVENTION)]
		[SuppressUnmanagedCodeSecurity]
		public static extern ETransformType TransGetType(uint trans);
		/// <summary>
		/// Visibility can be set at three levels through the same call shape: here on transforms,
		/// in GeoSetVisable on geometry nodes and in DASetVisable on drawables.
		/// </summary>
		[DllImport(CSPAINTER_NATIVE_DLL, CallingConvention = CALLING_CONVENTION)]
		[SuppressUnmanagedCodeSecurity]
		public static extern void TransSetVisable(uint trans, bool bVis);
		[DllImport(CSPAINTER_NATIVE_DLL, CallingConvention = CALLING_CONVENTION)]
		[SuppressUnmanagedCodeSecurity]
		[return: MarshalAs(UnmanagedType.I1)]
		public static extern bool TransIsVisable(uint trans);
		/// <summary>
		/// Returns a uint distinct from the handle argument; do not assume the two are equal.
		/// </summary>
		[DllImport(CSPAINTER_NATIVE_DLL, CallingConvention = CALLING_CONVENTION)]
		[SuppressUnmanagedCodeSecurity]
		public static extern uint TransGetUniqueID(uint trans);
		[DllImport(CSPAINTER_NATIVE_DLL, CallingConvention = CALLING_CONVENTION)]
		[SuppressUnmanagedCodeSecurity]
		[return: MarshalAs(UnmanagedType.I1)]
		public static extern bool TransAddGeonode(uint trans, uint geo);
		[DllImport(CSPAINTER_NATIVE_DLL, CallingConvention = CALLING_CONVENTION)]
		[SuppressUnmanagedCodeSecurity]
		[return: MarshalAs(UnmanagedType.I1)]
		public static extern bool TransRemoveGeonode(uint trans, uint geo);
		[DllImport(CSPAINTER_NATIVE_DLL, CallingConvention = CALLING_CONVENTION)]
		[SuppressUnmanagedCodeSecurity]
		public static extern void TransRemoveAllGeonode(uint trans);
		/// <summary>
		/// The name is sent as UTF-16 under CharSet.Unicode and is available to the native side
		/// only during the call.
		/// </summary>
		[DllImport(CSPAINTER_NATIVE_DLL, CharSet = CharSet.Unicode, CallingConvention = CALLING_CONVENTION)]
		[SuppressUnmanagedCodeSecurity]
		public static extern void TransSetName(uint trans, string name);
		/// <summary>
		/// For a string return, the marshaller copies the UTF-16 text into a managed string and
		/// then frees the native pointer with CoTaskMemFree. The native side must therefore
		/// allocate the returned buffer with that allocator.
		/// </summary>
		[DllImport(CSPAINTER_NATIVE_DLL, CharSet = CharSet.Unicode, CallingConvention = CALLING_CONVENTION)]
		[SuppressUnmanagedCodeSecurity]
		public static extern string TransGetName(uint trans);
		/// <summary>
		/// The z index is a signed int, so negative values are allowed by the type. bAffectChildren
		/// controls whether the value is applied below this transform as well.
		/// </summary>
		[DllImport(CSPAINTER_NATIVE_DLL, CallingConvention = CALLING_CONVENTION)]
		[SuppressUnmanagedCodeSecurity]
		public static extern void TransSetZIndex(uint trans, int zIdx, bool bAffectChildren);
		[DllImport(CSPAINTER_NATIVE_DLL, CallingConvention = CALLING_CONVENTION)]
		[SuppressUnmanagedCodeSecurity]
		public static extern int TransGetZIndex(uint trans);
		#endregion

		#region GeoXXXX
		[DllImport(CSPAINTER_NATIVE_DLL, CallingConvention = CALLING_CONVENTION)]
		[SuppressUnmanagedCodeSecurity]
		public static extern void GeoCopy(uint geo, uint dst);
		/// <summary>
		/// Returns an int, and GeoGetGeometryIdx maps a drawable handle to an int index that
		/// GeoRemoveGeometry takes. After any removal, look the index up again rather than reusing
		/// a stored one.
		/// </summary>
		[DllImport(CSPAINTER_NATIVE_DLL, CallingConvention = CALLING_CONVENTION)]
		[SuppressUnmanagedCodeSecurity]
		public static extern int GeoAddGeometry(uint geo, uint da, uint ss);
		[DllImport(CSPAINTER_NATIVE_DLL, CallingConvention = CALLING_CONVENTION)]
		[SuppressUnmanagedCodeSecurity]
		public static extern int GeoGetGeometryCount(uint geo);
		[DllImport(CSPAINTER_NATIVE_DLL, CallingConvention = CALLING_CONVENTION)]
		[SuppressUnmanagedCodeSecurity]
		public static extern int GeoGetGeometryIdx(uint geo, uint da);
		[DllImport(CSPAINTER_NATIVE_DLL, CallingConvention = CALLING_CONVENTION)]
		[SuppressUnmanagedCodeSecurity]
		public static extern void GeoRemoveGeometry(uint geo, int idx);
		[DllImport(CSPAINTER_NATIVE_DLL, CallingConvention = CALLING_CONVENTION)]
		[SuppressUnmanagedCodeSecurity]
		public static extern void GeoRemoveAllGeometry(uint geo);
		/// <summary>
		/// The behavior crosses as its int value, 0 for eDb_Dynamic and 1 for eDb_Static.
		/// DASetBehavior sets the same enum on a single drawable.
		/// </summary>
		[DllImport(CSPAINTER_NATIVE_DLL, CharSet = CharSet.Unicode, CallingConvention = CALLING_CONVENTION)]
		[SuppressUnmanagedCodeSecurity]
		public static extern void GeoSetBehavior(uint geo, EDataBehavier e);
		[DllImport(CSPAINTER_NATIVE_DLL, CharSet = CharSet.Unicode, CallingConvention = CALLING_CONVENTION)]
		[SuppressUnmanagedCodeSecurity]
		public static extern EDataBehavier GeoGetBehavior(uint geo);
		/// <summary>
		/// Geometry nodes and drawables (DASetZIndex) carry their own signed int z index alongside
		/// the one on transforms.
		/// </summary>
		[DllImport(CSPAINTER_NATIVE_DLL, CallingConvention = CALLING_CONVENTION)]
		[SuppressUnmanagedCodeSecurity]
		public static extern void GeoSetZIndex(uint geo, int zIdx);
		[DllImport(CSPAINTER_NATIVE_DLL, CallingConvention = CALLING_CONVENTION)]
		[SuppressUnmanagedCodeSecurity]
		public static extern int GeoGetZIndex(uint geo);
		[DllImport(CSPAINTER_NATIVE_DLL, CallingConvention = CALLING_CONVENTION)]
		[SuppressUnmanagedCodeSecurity]
		public static extern void GeoSetVisable(uint geo, bool bVis);
		[DllImport(CSPAINTER_NATIVE_DLL, CallingConvention = CALLING_CONVENTION)]
		[SuppressUnmanagedCodeSecurity]
		[return: MarshalAs(UnmanagedType.I1)]
		public static extern bool GeoIsVisable(uint geo);
		#endregion

		#region VasXXXX Vertices Arrays Setting Functions
		/// <summary>
		/// A raw IntPtr carries no length, so count travels beside it. Fill the pointer from a
		/// pinned array (GCHandle.Alloc with Pinned, or fixed) or from Marshal.AllocHGlobal, and
		/// keep it valid at least until the call returns.
		/// </summary>
		[DllImport(CSPAINTER_NATIVE_DLL, CallingConvention = CALLING_CONVENTION)]
		[SuppressUnmanagedCodeSecurity]
		public static extern void VasSetVertices(uint vas, IntPtr vtx, uint count);
		/// <summary>
		/// Returns the stored vertex count as uint, which is the counterpart of the count passed to
		/// VasSetVertices.
		/// </summary>
		[DllImport(CSPAINTER_NATIVE_DLL, CallingConvention = CALLING_CONVENTION)]
		[SuppressUnmanagedCodeSecurity]
		public static extern uint VasGetNumberOfVertices(uint vas);
		[DllImport(CSPAINTER_NATIVE_DLL, CallingConvention = CALLING_CONVENTION)]
		[SuppressUnmanagedCodeSecurity]
		public static extern void VasClearVertices(uint vas);
		/// <summary>
		/// Texture coordinates are kept per texture unit; texUnit selects the unit, and the getter
		/// and clear call take the same unit number.
		/// </summary>
		[DllImport(CSPAINTER_NATIVE_DLL, CallingConvention = CALLING_CONVENTION)]
		[SuppressUnmanagedCodeSecurity]
		public static extern void VasSetTexCoords(uint vas, uint texUnit, IntPtr coord, uint count);
		[DllImport(CSPAINTER_NATIVE_DLL, CallingConvention = CALLING_CONVENTION)]
		[SuppressUnmanagedCodeSecurity]
		public static extern uint VasGetNumberOfTexCoords(uint vas, uint texUnit);
		[DllImport(CSPAINTER_NATIVE_DLL, CallingConvention = CALLING_CONVENTION)]
		[SuppressUnmanagedCodeSecurity]
		public static extern void VasClearTexCoords(uint vas, uint texUnit);
		/// <summary>
		/// Same pointer-plus-count convention as VasSetVertices; the colors buffer must stay valid
		/// for the whole call.
		/// </summary>
		[DllImport(CSPAINTER_NATIVE_DLL, CallingConvention = CALLING_CONVENTION)]
		[SuppressUnmanagedCodeSecurity]
		public static extern void VasSetColors(uint vas, IntPtr colors, uint count);
		[DllImport(CSPAINTER_NATIVE_DLL, CallingConvention = CALLING_CONVENTION)]
		[SuppressUnmanagedCodeSecurity]
		public static extern uint VasGetNumberOfColors(uint vas);
		[DllImport(CSPAINTER_NATIVE_DLL, CallingConvention = CALLING_CONVENTION)]
		[SuppressUnmanagedCodeSecurity]
		public static extern void VasClearPrimaryColor(uint vas);
		#endregion

		#region DAXXXX
		[DllImport(CSPAINTER_NATIVE_DLL, CallingConvention = CALLING_CONVENTION)]
		[SuppressUnmanagedCodeSecurity]
		public static extern void DASetVisable(uint da, bool bVis);
		[DllImport(CSPAINTER_NATIVE_DLL, CallingConvention = CALLING_CONVENTION)]
		[SuppressUnmanagedCodeSecurity]
		[return: MarshalAs(UnmanagedType.I1)]
		public static extern bool DAIsVisable(uint da);
		[DllImport(CSPAINTER_NATIVE_DLL, CallingConvention = CALLING_CONVENTION)]
		[SuppressUnmanagedCodeSecurity]
		public static extern void DASetZIndex(uint da, int nZ);
		[DllImport(CSPAINTER_NATIVE_DLL, CallingConvention = CALLING_CONVENTION)]
		[SuppressUnmanagedCodeSecurity]
		public static extern int DAGetZIndex(uint da);
		/// <summary>
		/// Links an existing vertex set to a drawable created with a parameterless Create call,
		/// which the CreateEx* forms do at creation.
		/// </summary>
		[DllImport(CSPAINTER_NATIVE_DLL, CallingConvention = CALLING_CONVENTION)]
		[SuppressUnmanagedCodeSecurity]
		public static extern void DASetVtxAttrSet(uint da, uint vas);
		[DllImport(CSPAINTER_NATIVE_DLL, CallingConvention = CALLING_CONVENTION)]
		[SuppressUnmanagedCodeSecurity]
		public static extern void DASetBehavior(uint da, EDataBehavier behavier);
		[DllImport(CSPAINTER_NATIVE_DLL, CallingConvention = CALLING_CONVENTION)]
		[SuppressUnmanagedCodeSecurity]
		public static extern EDataBehavier DAGetBehavior(uint da);
		#endregion

		#region IpsXXXX
		/// <summary>
		/// pIndices is a raw address with numIndices passed beside it, because the element width is
		/// not expressed in the signature. The buffer must stay pinned at least until the call
		/// returns.
		/// </summary>
		[DllImport(CSPAINTER_NATIVE_DLL, CallingConvention = CALLING_CONVENTION)]
		[SuppressUnmanagedCodeSecurity]
		public static extern void IpsSetIndices(uint da, IntPtr pIndices, uint numIndices);
		[DllImport(CSPAINTER_NATIVE_DLL, CallingConvention = CALLING_CONVENTION)]
		[SuppressUnmanagedCodeSecurity]
		public static extern void IpsClearIndices(uint da);
		#endregion

		#region PointsXXXX
		/// <summary>
		/// Point size is a single float per points drawable, read back with PointGetSize.
		/// </summary>
		[DllImport(CSPAINTER_NATIVE_DLL, CallingConvention = CALLING_CONVENTION)]
		[SuppressUnmanagedCodeSecurity]
		public static extern void PointSetSize(uint pt, float size);
		[DllImport(CSPAINTER_NATIVE_DLL, CallingConvention = CALLING_CONVENTION)]
		[SuppressUnmanagedCodeSecurity]
		public static extern float PointGetSize(uint pt);
		#endregion

		#region LineXXXX
		/// <summary>
		/// Width is a float. The stipple pattern is a ushort, so it holds 16 bits, from 0x0000 to
		/// 0xFFFF, and factor is a separate int.
		/// </summary>
		[DllImport(CSPAINTER_NATIVE_DLL, CallingConvention = CALLING_CONVENTION)]
		[SuppressUnmanagedCodeSecurity]
		public static extern void LineSetWidth(uint line, float width);
		[DllImport(CSPAINTER_NATIVE_DLL, CallingConvention = CALLING_CONVENTION)]
		[SuppressUnmanagedCodeSecurity]
		public static extern float LineGetWidth(uint line);
		[DllImport(CSPAINTER_NATIVE_DLL, CallingConvention = CALLING_CONVENTION)]
		[SuppressUnmanagedCodeSecurity]
		public static extern void LineSetStipple(uint line, int factor, ushort pattern);
		/// <summary>
		/// Both outputs come back through ref, so factor and pattern must be assigned before the
		/// call.
		/// </summary>
		[DllImport(CSPAINTER_NATIVE_DLL, CallingConvention = CALLING_CONVENTION)]
		[SuppressUnmanagedCodeSecurity]
		public static extern void LineGetStipple(uint line, ref int factor, ref ushort pattern);
		#endregion

		#region SpsXXXX
		/// <summary>
		/// Takes two separate raw buffers, pStrips and pSCount, plus numStrips. Both pointers carry
		/// no length of their own, and both must stay valid at least until the call returns.
		/// </summary>
		[DllImport(CSPAINTER_NATIVE_DLL, CallingConvention = CALLING_CONVENTION)]
		[SuppressUnmanagedCodeSecurity]
		public static extern void SpsSetStrips(uint da, IntPtr pStrips, IntPtr pSCount, uint numStrips);
		[DllImport(CSPAINTER_NATIVE_DLL, CallingConvention = CALLING_CONVENTION)]
		[SuppressUnmanagedCodeSecurity]
		public static extern void SpsClearStrips(uint da);
		#endregion

		#region LineStripsXXXX
		/// <summary>
		/// The same width and stipple parameters as the Line* calls, applied to a handle from
		/// CreateLineStrips or CreateExLineStrips.
		/// </summary>
		[DllImport(CSPAINTER_NATIVE_DLL, CallingConvention = CALLING_CONVENTION)]
		[SuppressUnmanagedCodeSecurity]
		public static extern void LineStripsSetWidth(uint lineStrips, float width);
		[DllImport(CSPAINTER_NATIVE_DLL, CallingConvention = CALLING_CONVENTION)]
		[SuppressUnmanagedCodeSecurity]
		public static extern float LineStripsGetWidth(uint lineStrips);
		[DllImport(CSPAINTER_NATIVE_DLL, CallingConvention = CALLING_CONVENTION)]
		[SuppressUnmanagedCodeSecurity]
		public static extern void LineStripsSetStipple(uint lineStrips, int factor, ushort pattern);
		[DllImport(CSPAINTER_NATIVE_DLL, CallingConvention = CALLING_CONVENTION)]
		[SuppressUnmanagedCodeSecurity]
		public static extern void LineStripsGetStipple(uint lineStrips, ref int factor, ref ushort pattern);
		#endregion

		#region ComplexPolygonXXXX
		/// <summary>
		/// directions is a raw buffer with count passed beside it, following the same
		/// pointer-plus-count convention as the Vas* setters.
		/// </summary>
		[DllImport(CSPAINTER_NATIVE_DLL, CallingConvention = CALLING_CONVENTION)]
		[SuppressUnmanagedCodeSecurity]
		public static extern void ComplexPolygonSetStripsDirection(uint complexPolygon, IntPtr directions, uint count);
		[DllImport(CSPAINTER_NATIVE_DLL, CallingConvention = CALLING_CONVENTION)]
		[SuppressUnmanagedCodeSecurity]
		public static extern void ComplexPolygonClearDirections(uint complexPolygon);
		#endregion

		#region TSCopy TSInitXXXX
		[DllImport(CSPAINTER_NATIVE_DLL, CallingConvention = CALLING_CONVENTION)]
		[SuppressUnmanagedCodeSecurity]
		public static extern void TSCopy(uint ts, uint src);
		[DllImport(CSPAINTER_NATIVE_DLL, CallingConvention = CALLING_CONVENTION)]
		[SuppressUnmanagedCodeSecurity]
		public static extern void TSDeepCopy(uint ts, uint src);
		/// <summary>
		/// The color comes last here, after type, size and alignment, while CreateExTextStyle_v1
		/// takes the color first. Keep the argument order straight when switching between the two.
		/// </summary>
		[DllImport(CSPAINTER_NATIVE_DLL, CallingConvention = CALLING_CONVENTION)]
		[SuppressUnmanagedCodeSecurity]
		public static extern void TSInit(uint ts, EFontType eType, EFontSize eSize, EAlignType eAt, byte r, byte g, byte b, byte a);
		[DllImport(CSPAINTER_NATIVE_DLL, CallingConvention = CALLING_CONVENTION)]
		[SuppressUnmanagedCodeSecurity]
		public static extern void TSSetColor(uint ts, byte r, byte g, byte b, byte a);
		/// <summary>
		/// Sets the style's color from a color attribute handle instead of from raw bytes, as
		/// CreateExTextStyle_v2 does at creation.
		/// </summary>
		[DllImport(CSPAINTER_NATIVE_DLL, CallingConvention = CALLING_CONVENTION)]
		[SuppressUnmanagedCodeSecurity]
		public static extern void TSSetColorAttr(uint ts, uint colorAttr);
		[DllImport(CSPAINTER_NATIVE_DLL, CallingConvention = CALLING_CONVENTION)]
		[SuppressUnmanagedCodeSecurity]
		public static extern void TSSetFontType(uint ts, EFontType e);
		[DllImport(CSPAINTER_NATIVE_DLL, CallingConvention = CALLING_CONVENTION)]
		[SuppressUnmanagedCodeSecurity]
		public static extern void TSSetFontSize(uint ts, EFontSize e);
		[DllImport(CSPAINTER_NATIVE_DLL, CallingConvention = CALLING_CONVENTION)]
		[SuppressUnmanagedCodeSecurity]
		public static extern void TSSetAlignment(uint ts, EAlignType e);
		#endregion

		#region SsAddAttribute SsRemoveAttribute SsRemoveAllAttrs XXXX
		/// <summary>
		/// Attributes are added and removed one handle at a time; SsRemoveAllAttrs clears them in
		/// one call.
		/// </summary>
		[DllImport(CSPAINTER_NATIVE_DLL, CallingConvention = CALLING_CONVENTION)]
		[SuppressUnmanagedCodeSecurity]
		public static extern void SsAddAttribute(uint ss, uint attr);
		[DllImport(CSPAINTER_NATIVE_DLL, CallingConvention = CALLING_CONVENTION)]
		[SuppressUnmanagedCodeSecurity]
		public static extern void SsRemoveAttribute(uint ss, uint attr);
		[DllImport(CSPAINTER_NATIVE_DLL, CallingConvention = CALLING_CONVENTION)]
		[SuppressUnmanagedCodeSecurity]
		public static extern void SsRemoveAllAttrs(uint ss);
		#endregion

		#region XXXXAttrs
		[DllImport(CSPAINTER_NATIVE_DLL, CallingConvention = CALLING_CONVENTION)]
		[SuppressUnmanagedCodeSecurity]
		public static extern void CACopy(uint ca, uint dst);
		[DllImport(CSPAINTER_NATIVE_DLL, CallingConvention = CALLING_CONVENTION)]
		[SuppressUnmanagedCodeSecurity]
		public static extern void CASetColor(uint ca, byte r, byte g, byte b, byte a);
		/// <summary>
		/// Results come back through ref bytes in r, g, b, a order, which must be assigned before
		/// the call.
		/// </summary>
		[DllImport(CSPAINTER_NATIVE_DLL, CallingConvention = CALLING_CONVENTION)]
		[SuppressUnmanagedCodeSecurity]
		public static extern void CAGetColor(uint ca, ref byte r, ref byte g, ref byte b, ref byte a);
		#endregion

		#region TextureImage
		/// <summary>
		/// Takes the same arguments as CreateExTextureImage but writes into an existing image ti.
		/// The same rules apply: the size follows from width, height, format and type, and pData
		/// must be valid until the call returns.
		/// </summary>
		[DllImport(CSPAINTER_NATIVE_DLL, CallingConvention = CALLING_CONVENTION)]
		[SuppressUnmanagedCodeSecurity]
		public static extern void TISetData(uint ti, TexImageFormat imgFormat, TexImageType imgType, uint bmpW, uint bmpH, IntPtr pData, bool bInversed);
		/// <summary>
		/// Returns a raw address with no length. Work out the size from TIGetWidth, TIGetHeight,
		/// TIGetImageFormat and TIGetImageType, then copy the data out with Marshal.Copy.
		/// </summary>
		[DllImport(CSPAINTER_NATIVE_DLL, CallingConvention = CALLING_CONVENTION)]
		[SuppressUnmanagedCodeSecurity]
		public static extern IntPtr TIGetData(uint ti);
		[DllImport(CSPAINTER_NATIVE_DLL, CallingConvention = CALLING_CONVENTION)]
		[SuppressUnmanagedCodeSecurity]
		public static extern TexImageFormat TIGetImageFormat(uint ti);
		[DllImport(CSPAINTER_NATIVE_DLL, CallingConvention = CALLING_CONVENTION)]
		[SuppressUnmanagedCodeSecurity]
		public static extern TexImageType TIGetImageType(uint ti);
		[DllImport(CSPAINTER_NATIVE_DLL, CallingConvention = CALLING_CONVENTION)]
		[SuppressUnmanagedCodeSecurity]
		public static extern uint TIGetWidth(uint ti);
		[DllImport(CSPAINTER_NATIVE_DLL, CallingConvention = CALLING_CONVENTION)]
		[SuppressUnmanagedCodeSecurity]
		public static extern uint TIGetHeight(uint ti);
		/// <summary>
		/// Reported separately from TIGetWidth and TIGetHeight; the two pairs need not be equal.
		/// </summary>
		[DllImport(CSPAINTER_NATIVE_DLL, CallingConvention = CALLING_CONVENTION)]
		[SuppressUnmanagedCodeSecurity]
		public static extern uint TIGetPotWidth(uint ti);
		[DllImport(CSPAINTER_NATIVE_DLL, CallingConvention = CALLING_CONVENTION)]
		[SuppressUnmanagedCodeSecurity]
		public static extern uint TIGetPotHeight(uint ti);
		/// <summary>
		/// The minification mode is given first and the magnification mode second, and
		/// TIGetTexMixMagFilterMode returns them in that order through ref.
		/// </summary>
		[DllImport(CSPAINTER_NATIVE_DLL, CallingConvention = CALLING_CONVENTION)]
		[SuppressUnmanagedCodeSecurity]
		public static extern void TISetTexMixMagFilterMode(uint ti, TexMinFilterMode minFM, TexMagFilterMode magFM);
		[DllImport(CSPAINTER_NATIVE_DLL, CallingConvention = CALLING_CONVENTION)]
		[SuppressUnmanagedCodeSecurity]
		public static extern void TIGetTexMixMagFilterMode(uint ti, ref TexMinFilterMode minFM, ref TexMagFilterMode magFM);
		/// <summary>
		/// The wrap mode is set per axis. TWCA_COUNT is 3, the number of axes before it, so pass
		/// only TWCA_S, TWCA_T or TWCA_R as an axis.
		/// </summary>
		[DllImport(CSPAINTER_NATIVE_DLL, CallingConvention = CALLING_CONVENTION)]
		[SuppressUnmanagedCodeSecurity]
		public static extern void TISetTexWrapMode(uint ti, TexWrapCoordAxis twca, TexWrapMode twm);
		[DllImport(CSPAINTER_NATIVE_DLL, CallingConvention = CALLING_CONVENTION)]
		[SuppressUnmanagedCodeSecurity]
		public static extern TexWrapMode TIGetTexWrapMode(uint ti, TexWrapCoordAxis twca);
		[DllImport(CSPAINTER_NATIVE_DLL, CallingConvention = CALLING_CONVENTION)]
		[SuppressUnmanagedCodeSecurity]
		public static extern void TISetTexEvnMode(uint ti, TexEnvMode tem);
		[DllImport(CSPAINTER_NATIVE_DLL, CallingConvention = CALLING_CONVENTION)]
		[SuppressUnmanagedCodeSecurity]
		public static extern TexEnvMode TIGetTexEvnMode(uint ti);
		#endregion

		#region TextureAttr
		/// <summary>
		/// An attribute holds several images; TAGetImageCount reports how many are currently
		/// attached as a uint.
		/// </summary>
		[DllImport(CSPAINTER_NATIVE_DLL, CallingConvention = CALLING_CONVENTION)]
		[SuppressUnmanagedCodeSecurity]
		public static extern void TAAddImage(uint ta, uint ti);
		[DllImport(CSPAINTER_NATIVE_DLL, CallingConvention = CALLING_CONVENTION)]
		[SuppressUnmanagedCodeSecurity]
		public static extern void TARemoveImage(uint ta, uint ti);
		[DllImport(CSPAINTER_NATIVE_DLL, CallingConvention = CALLING_CONVENTION)]
		[SuppressUnmanagedCodeSecurity]
		public static extern void TARemoveAllImages(uint ta);
		[DllImport(CSPAINTER_NATIVE_DLL, CallingConvention = CALLING_CONVENTION)]
		[SuppressUnmanagedCodeSecurity]
		public static extern uint TAGetImageCount(uint ta);
		#endregion

		#region Enum类型定义
		/// <summary>
		/// The explicit int base keeps every enum below four bytes wide when marshalled. The nine
		/// values form a 3 × 3 grid in row order, so the row is value / 3 and the column is value %
		/// 3: eCenterMid is 4, which gives row 1 and column 1.
		/// </summary>
		public enum EAlignType : int
		{
			eTopLeft,
			eTopMid,
			eTopRight,
			eCenterLeft,
			eCenterMid,
			eCenterRight,
			eBtmLeft,
			eBtmMid,
			eBtmRight,
		}

		/// <summary>
		/// eAA is 0 and eMono is 1.
		/// </summary>
		public enum EAntiAliasing : int
		{
			eAA,
			eMono,
		};

		/// <summary>
		/// eDb_Dynamic is 0 and eDb_Static is 1; both GeoSetBehavior and DASetBehavior send these
		/// values.
		/// </summary>
		public enum EDataBehavier : int
		{
			eDb_Dynamic,
			eDb_Static,
		}

		/// <summary>
		/// Values are ordinals, not point sizes: eS_4 is 0, eS_10 is 6, and from there the sizes
		/// step by 2, so eS_12 is 7 and eS_26 is 14.
		/// </summary>
		public enum EFontSize : int
		{
			eS_4,
			eS_5,
			eS_6,
			eS_7,
			eS_8,
			eS_9,
			eS_10,
			eS_12,
			eS_14,
			eS_16,
			eS_18,
			eS_20,
			eS_22,
			eS_24,
			eS_26,
		};

		/// <summary>
		/// Ordinals run from 0 for eYahei to 11 for eTimesNewRoman.
		/// </summary>
		public enum EFontType : int
		{
			eYahei,				//微软雅黑
			eSong,				//宋体
			eYouyuan,			//幼圆
			eHeiTi,				//黑体
			eHuaWenXiHei,		//华文细黑
			eLishu,				//隶书
			eYaheiBold,			//微软雅黑粗
			eKaiTi,				//楷体
			eArial,				//Arial
			eCalibri,			//Calibri

			eDotum,				//宋体、细宋
			eTimesNewRoman,		//衬线字体

			/// <summary>
			/// eFont_Count is 12, the number of font members above it, and eFont_Tiny comes after
			/// it as 13, so a loop bounded by eFont_Count does not reach eFont_Tiny.
			/// </summary>
			eFont_Count,
			eFont_Tiny,
		};

		/// <summary>
		/// Ordinals 0 to 4 in the same order as the CreateTransform* calls; TransChangeType and
		/// TransGetType use these values.
		/// </summary>
		public enum ETransformType : int
		{
			eTransform_World,
			eTransform_Screen,
			eTransform_WorldFlat,
			eTransform_WorldRelative,
			eTransform_ScreenRelative,
		}

		public enum TexCombineOperand : int
		{
			TCOR_SRC_COLOR,
			TCOR_ONE_MINUS_SRC_COLOR,
			TCOR_SRC_ALPHA,
			TCOR_ONE_MINUS_SRC_ALPHA,
		};

		public enum TexCombineOperator : int
		{
			TCOP_REPLACE,
			TCOP_MODULATE,
			TCOP_ADD,
			TCOP_ADD_STGNED,
			TCOP_INTERPOLATE,
			TCOP_SUBTRACT,
			TCOP_DOT3_RGB,
			TCOP_DOT3_RGBA,
		}

		public enum TexCombineScale : int
		{
			TCS_1,
			TCS_2,
			TCS_4,
		};

		public enum TexCombineSource : int
		{
			TCS_TEXTURE,
			TCS_CONSTANT,
			TCS_PRIMARY_COLOR,
			TCS_PREVIOUS,
		}

		public enum TexCombineSourceName : int
		{
			TC_SOURCE0,
			TC_SOURCE1,
			TC_SOURCE2,
		}

		/// <summary>
		/// Four axes including Q, while TexWrapCoordAxis stops at R and uses its fourth value as a
		/// count.
		/// </summary>
		public enum TexCoordAxis : int
		{
			TCA_S,
			TCA_T,
			TCA_R,
			TCA_Q,
		}

		public enum TexEnvMode : int
		{
			TEM_REPLACE,
			TEM_MODULATE,
			TEM_DECAL,
			TEM_BLEND,
		};

		public enum TexGenLinearPlane : int
		{
			TGLP_OBJECT,
			TGLP_EYE,
		};

		/// <summary>
		/// TGM_OFF is set to -1, so the members after it count on from 0: TGM_OBJECT_LINEAR is 0
		/// and TGM_NORMAL_MAP is 4.
		/// </summary>
		public enum TexGenMode : int
		{
			TGM_OFF = -1,
			TGM_OBJECT_LINEAR,
			TGM_EYE_LINEAR,
			TGM_SPHERE_MAP,
			TGM_REFLECTION_MAP,
			TGM_NORMAL_MAP,
		};

		/// <summary>
		/// Unlike most enums here these carry explicit values, which are passed through unchanged
		/// to the native side. eCOLOUR_INDEX and eCOLOR_INDEX share one value, so converting that
		/// value back to a name may yield either.
		/// </summary>
		public enum TexImageFormat : int
		{
			eCOLOUR_INDEX = 0x1900,
			eCOLOR_INDEX = 0x1900,
			eALPHA = 0x1906,
			eRGB = 0x1907,
			eRGBA = 0x1908,
			eBGR = 0x80E0,
			eBGRA = 0x80E1,
			eLUMINANCE = 0x1909,
			eLUMINANCE_ALPHA = 0x190A,
		};

		/// <summary>
		/// Explicit values that are passed through unchanged. Together with TexImageFormat they set
		/// the per-pixel byte count used to size the pData buffers.
		/// </summary>
		public enum TexImageType : int
		{
			eBYTE = 0x1400,
			eUNSIGNED_BYTE = 0x1401,
			eSHORT = 0x1402,
			eUNSIGNED_SHORT = 0x1403,
			eINT = 0x1404,
			eUNSIGNED_INT = 0x1405,
			eFLOAT = 0x1406,
			eDOUBLE = 0x140A,
			eHALF = 0x140B,
		}

		/// <summary>
		/// Only two modes each for magnification and minification, 0 and 1, passed and returned
		/// through the TI filter calls.
		/// </summary>
		public enum TexMagFilterMode : int
		{
			TFM_MAG_NEAREST,
			TFM_MAG_LINEAR,
		};

		public enum TexMinFilterMode : int
		{
			TFM_MIN_NEAREST,
			TFM_MIN_LINEAR,
		}

		/// <summary>
		/// TWCA_COUNT is 3, equal to the number of real axes before it.
		/// </summary>
		public enum TexWrapCoordAxis : int
		{
			TWCA_S,
			TWCA_T,
			TWCA_R,
			TWCA_COUNT,
		}

		/// <summary>
		/// Ordinals 0 to 4, set and read per axis through TISetTexWrapMode and TIGetTexWrapMode.
		/// </summary>
		public enum TexWrapMode : int
		{
			TWM_REPEAT,
			TWM_CLAMP,
			TWM_MIRROR,
			TWM_CLAMP_TO_EDGE,
			TWM_CLAMP_TO_BORDER,
		}
		#endregion

		#endregion
	}
}
