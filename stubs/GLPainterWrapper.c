/*
 * Stand-in for the native renderer GLPainterWrapper.dll, which these machines lack; built as
 * libGLPainterWrapper.so. It draws nothing with OpenGL. It keeps the objects that CSGLPainter
 * creates behind uint handles (contexts, resource managers, cameras, view states, scenes,
 * transforms, vertex sets, drawables, geonodes, painters and camera manipulators) and the state
 * the managed code reads back: a painter's framebuffer is cleared to the scene's background
 * colour, and the render callbacks are raised for each transform of the scene.
 * Only the entry points that CSGLPainter's controls and its example call are here.
 */
#include <float.h>
#include <iconv.h>
#include <stdbool.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

enum Kind { K_CONTEXT = 1, K_RESMGR, K_CAMERA, K_VIEWSTATE, K_SCENE, K_TRANSFORM, K_VAS, K_DRAWABLE,
            K_GEONODE, K_PAINTER, K_MANIP };

typedef struct Camera { float pos[3], tgt[3], fNear, fFar, rgn[4]; } Camera; /* rgn: l, b, r, t */

typedef struct Obj {
    int kind;
    bool inited;                  /* context, resource manager, painter */
    Camera cam;                   /* camera */
    unsigned ref;                 /* view state: camera; drawable: vertex set; geonode: drawable */
    unsigned char color[4];       /* scene: background; geonode: colour */
    unsigned *items, count;       /* scene: transforms in order */
    unsigned uid;                 /* transform */
    float *verts;                 /* vertex set: count vertices of 3 floats */
    unsigned vs, scene;           /* painter */
    int w, h;
    unsigned char *fb;            /* painter: w*h RGBA pixels, rows bottom-up */
    void (*cbBst)(void);
    void (*cbTs)(unsigned);
    unsigned painter;             /* manipulator */
    bool enabled, leftDown, changed;
    float scaleDelta, minScale, maxScale, origH, curScale;
    int lastX, lastY;
} Obj;

static Obj **g_objs;
static unsigned g_count, g_uid;

static unsigned create(int kind)
{
    Obj *o = calloc(1, sizeof *o);
    o->kind = kind;
    g_objs = realloc(g_objs, (g_count + 1) * sizeof *g_objs);
    g_objs[g_count++] = o;
    return g_count;
}

static Obj *get(unsigned h, int kind)
{
    return h && h <= g_count && g_objs[h - 1] && g_objs[h - 1]->kind == kind ? g_objs[h - 1] : NULL;
}

static void removeObj(unsigned h, int kind)
{
    Obj *o = get(h, kind);
    if (!o) return;
    free(o->items);
    free(o->verts);
    free(o->fb);
    free(o);
    g_objs[h - 1] = NULL;
}

/* contexts and resource manager */
unsigned CreateWin32GLContext(void) { return create(K_CONTEXT); }
void RemoveWin32GLContext(unsigned h) { removeObj(h, K_CONTEXT); }

bool GLContextWin32Init(unsigned h, intptr_t dc, unsigned hShared)
{
    Obj *c = get(h, K_CONTEXT), *shared = get(hShared, K_CONTEXT);
    if (!c || !dc || (hShared && !(shared && shared->inited))) return false;
    return c->inited = true;
}

unsigned CreateResMgr(void) { return create(K_RESMGR); }
void RemoveResourceMgr(unsigned h) { removeObj(h, K_RESMGR); }
void ResourceMgrEnterShareMode(unsigned h) { }
void ResourceMgrLeaveShareMode(unsigned h) { }

bool ResourceMgrInit(unsigned h, unsigned hContext, const uint16_t *fontDir, int aa)
{
    Obj *r = get(h, K_RESMGR), *c = get(hContext, K_CONTEXT);
    if (!r || !c || !c->inited) return false;
    return r->inited = true;
}

void ResourceMgrRelease(unsigned h)
{
    Obj *r = get(h, K_RESMGR);
    if (r) r->inited = false;
}

/* cameras and view state */
unsigned CreatePerspectiveCam(void) { return create(K_CAMERA); }
unsigned CreateParallelCam(void) { return create(K_CAMERA); }
void RemoveCamera(unsigned h) { removeObj(h, K_CAMERA); }

void CamInitNZCommonCam(unsigned h, float x, float y, float z, float tgtZ, float fNear, float fFar,
                        float halfW, float halfH)
{
    Obj *c = get(h, K_CAMERA);
    if (c) c->cam = (Camera){ { x, y, z }, { x, y, tgtZ }, fNear, fFar, { -halfW, -halfH, halfW, halfH } };
}

void CamCopy(unsigned hDst, unsigned hSrc)
{
    Obj *d = get(hDst, K_CAMERA), *s = get(hSrc, K_CAMERA);
    if (d && s) d->cam = s->cam;
}

static void setVec(unsigned h, bool tgt, float x, float y, float z)
{
    Obj *c = get(h, K_CAMERA);
    if (!c) return;
    float *v = tgt ? c->cam.tgt : c->cam.pos;
    v[0] = x; v[1] = y; v[2] = z;
}

static void getVec(unsigned h, bool tgt, float *x, float *y, float *z)
{
    Obj *c = get(h, K_CAMERA);
    if (!c) return;
    float *v = tgt ? c->cam.tgt : c->cam.pos;
    *x = v[0]; *y = v[1]; *z = v[2];
}

void CamSetPosition(unsigned h, float x, float y, float z) { setVec(h, false, x, y, z); }
void CamGetPosition(unsigned h, float *x, float *y, float *z) { getVec(h, false, x, y, z); }
void CamSetTgtPosition(unsigned h, float x, float y, float z) { setVec(h, true, x, y, z); }
void CamGetTgtPosition(unsigned h, float *x, float *y, float *z) { getVec(h, true, x, y, z); }

void CamGetWndRegion(unsigned h, float *left, float *bottom, float *right, float *top)
{
    Obj *c = get(h, K_CAMERA);
    if (!c) return;
    *left = c->cam.rgn[0]; *bottom = c->cam.rgn[1]; *right = c->cam.rgn[2]; *top = c->cam.rgn[3];
}

unsigned CreateViewState(void) { return create(K_VIEWSTATE); }
void RemoveViewState(unsigned h) { removeObj(h, K_VIEWSTATE); }

void ViewStateSetCamera(unsigned h, unsigned hCam)
{
    Obj *vs = get(h, K_VIEWSTATE);
    if (vs) vs->ref = hCam;
}

/* scene graph */
unsigned CreateScene(void)
{
    unsigned h = create(K_SCENE);
    get(h, K_SCENE)->color[3] = 255;
    return h;
}
void RemoveScene(unsigned h) { removeObj(h, K_SCENE); }

void SceneSetBgColor(unsigned h, unsigned char r, unsigned char g, unsigned char b, unsigned char a)
{
    Obj *s = get(h, K_SCENE);
    if (s) { s->color[0] = r; s->color[1] = g; s->color[2] = b; s->color[3] = a; }
}

bool SceneAddTransform(unsigned h, unsigned hTrans)
{
    Obj *s = get(h, K_SCENE);
    if (!s || !get(hTrans, K_TRANSFORM)) return false;
    s->items = realloc(s->items, (s->count + 1) * sizeof *s->items);
    s->items[s->count++] = hTrans;
    return true;
}

bool SceneRemoveTransform(unsigned h, unsigned hTrans)
{
    Obj *s = get(h, K_SCENE);
    for (unsigned i = 0; s && i < s->count; i++) {
        if (s->items[i] == hTrans) {
            memmove(s->items + i, s->items + i + 1, (s->count - i - 1) * sizeof *s->items);
            s->count--;
            return true;
        }
    }
    return false;
}

static unsigned createTransform(void)
{
    unsigned h = create(K_TRANSFORM);
    get(h, K_TRANSFORM)->uid = ++g_uid;
    return h;
}
unsigned CreateTransformWorld(void) { return createTransform(); }
unsigned CreateTransformScreenRelative(void) { return createTransform(); }
void RemoveTransform(unsigned h) { removeObj(h, K_TRANSFORM); }

unsigned TransGetUniqueID(unsigned h)
{
    Obj *t = get(h, K_TRANSFORM);
    return t ? t->uid : 0;
}

/* Nothing is drawn, so a transform keeps no more than the number of geonodes given to it; it
   holds no handle that the caller's RemoveGeonode could leave dangling. */
bool TransAddGeonode(unsigned h, unsigned hGeo)
{
    Obj *t = get(h, K_TRANSFORM);
    if (!t || !get(hGeo, K_GEONODE)) return false;
    t->count++;
    return true;
}

unsigned CreateVertexAttributeSet(void) { return create(K_VAS); }
void RemoveVertexAttributeSet(unsigned h) { removeObj(h, K_VAS); }

void VasSetVertices(unsigned h, const float *vtx, unsigned count)
{
    Obj *v = get(h, K_VAS);
    if (!v) return;
    v->verts = realloc(v->verts, count * 3 * sizeof(float));
    memcpy(v->verts, vtx, count * 3 * sizeof(float));
    v->count = count;
}

unsigned VasGetNumberOfVertices(unsigned h)
{
    Obj *v = get(h, K_VAS);
    return v ? v->count : 0;
}

void VasClearVertices(unsigned h)
{
    Obj *v = get(h, K_VAS);
    if (v) v->count = 0;
}

static unsigned createDrawable(unsigned hVas)
{
    unsigned h = create(K_DRAWABLE);
    get(h, K_DRAWABLE)->ref = hVas;
    return h;
}
unsigned CreateExLines(unsigned hVas) { return createDrawable(hVas); }
unsigned CreateExTriangles(unsigned hVas) { return createDrawable(hVas); }
void RemoveDrawable(unsigned h) { removeObj(h, K_DRAWABLE); }

unsigned CreateExGeonode_v1(unsigned hDa, unsigned char r, unsigned char g, unsigned char b, unsigned char a)
{
    unsigned h = create(K_GEONODE);
    Obj *geo = get(h, K_GEONODE);
    geo->ref = hDa;
    geo->color[0] = r; geo->color[1] = g; geo->color[2] = b; geo->color[3] = a;
    return h;
}
void RemoveGeonode(unsigned h) { removeObj(h, K_GEONODE); }

/* painter */
unsigned CreatePainter(void) { return create(K_PAINTER); }
void RemovePainter(unsigned h) { removeObj(h, K_PAINTER); }
void PainterSetPtLineAA(unsigned h, int ptAA, int lineAA) { }
void PainterEnableDepthTest(unsigned h, int enable) { }
void PainterMakeCurrent(unsigned h) { }

bool PainterInitShared(unsigned h, unsigned hContext, unsigned hResMgr)
{
    Obj *p = get(h, K_PAINTER), *c = get(hContext, K_CONTEXT), *r = get(hResMgr, K_RESMGR);
    if (!p || !c || !c->inited || !r || !r->inited) return false;
    return p->inited = true;
}

void PainterDestroy(unsigned h)
{
    Obj *p = get(h, K_PAINTER);
    if (p) p->inited = false;
}

void PainterSetViewState(unsigned h, unsigned hVs)
{
    Obj *p = get(h, K_PAINTER);
    if (p) p->vs = hVs;
}

void PainterSetScene(unsigned h, unsigned hScene)
{
    Obj *p = get(h, K_PAINTER);
    if (p) p->scene = hScene;
}

void PainterSetViewportSize(unsigned h, unsigned w, unsigned ht)
{
    Obj *p = get(h, K_PAINTER);
    if (!p) return;
    p->w = w;
    p->h = ht;
    p->fb = realloc(p->fb, (size_t)w * ht * 4 + 1);
    memset(p->fb, 0, (size_t)w * ht * 4);
}

void SetRenderCBs(unsigned h, void (*cbBst)(void), void (*cbTs)(unsigned))
{
    Obj *p = get(h, K_PAINTER);
    if (p) { p->cbBst = cbBst; p->cbTs = cbTs; }
}

bool PainterRenderScene(unsigned h)
{
    Obj *p = get(h, K_PAINTER);
    Obj *s = p ? get(p->scene, K_SCENE) : NULL;
    if (!s || !p->inited || p->w <= 0 || p->h <= 0) return false;
    for (int i = 0; i < p->w * p->h; i++) memcpy(p->fb + i * 4, s->color, 4);
    for (unsigned i = 0; i < s->count; i++) {
        Obj *t = get(s->items[i], K_TRANSFORM);
        if (!t) continue;
        if (p->cbBst) p->cbBst();
        if (p->cbTs) p->cbTs(t->uid);
    }
    return true;
}

bool PainterGetFrameBufferRGBA(unsigned h, int x, int y, int w, int ht, unsigned char *data, int size)
{
    Obj *p = get(h, K_PAINTER);
    if (!p || x < 0 || y < 0 || w < 0 || ht < 0 || x + w > p->w || y + ht > p->h || size < w * ht * 4)
        return false;
    for (int row = 0; row < ht; row++)
        memcpy(data + row * w * 4, p->fb + ((y + row) * p->w + x) * 4, w * 4);
    return true;
}

static void put32(unsigned char *b, uint32_t v)
{
    b[0] = v; b[1] = v >> 8; b[2] = v >> 16; b[3] = v >> 24;
}

/* Writes the framebuffer as a 32-bit BMP, whose rows are bottom-up like GL's. */
bool PainterSaveBitmap(unsigned h, const uint16_t *file)
{
    Obj *p = get(h, K_PAINTER);
    if (!p || p->w <= 0 || p->h <= 0) return false;
    char path[4096], *out = path;
    size_t inLeft = 0, outLeft = sizeof path - 1;
    while (file[inLeft]) inLeft++;
    inLeft *= 2;
    char *in = (char *)file;
    iconv_t cd = iconv_open("UTF-8", "UTF-16LE");
    if (cd == (iconv_t)-1) return false;
    size_t converted = iconv(cd, &in, &inLeft, &out, &outLeft);
    iconv_close(cd);
    *out = 0;
    FILE *f = converted == (size_t)-1 ? NULL : fopen(path, "wb");
    if (!f) return false;
    uint32_t pixels = (uint32_t)p->w * p->h * 4;
    unsigned char hdr[54] = { 'B', 'M' };
    put32(hdr + 2, 54 + pixels);
    put32(hdr + 10, 54);
    put32(hdr + 14, 40);
    put32(hdr + 18, p->w);
    put32(hdr + 22, p->h);
    hdr[26] = 1;
    hdr[28] = 32;
    put32(hdr + 34, pixels);
    bool ok = fwrite(hdr, 1, 54, f) == 54;
    for (uint32_t i = 0; ok && i < pixels; i += 4) {
        unsigned char bgra[4] = { p->fb[i + 2], p->fb[i + 1], p->fb[i], p->fb[i + 3] };
        ok = fwrite(bgra, 1, 4, f) == 4;
    }
    return fclose(f) == 0 && ok;
}

static Obj *painterCamera(unsigned hPainter)
{
    Obj *p = get(hPainter, K_PAINTER);
    Obj *vs = p ? get(p->vs, K_VIEWSTATE) : NULL;
    return vs ? get(vs->ref, K_CAMERA) : NULL;
}

/* The plane z=0 seen by the parallel camera: the view is centred on the camera, with region
   height / viewport height world units per pixel. */
bool PainterGetIntersectPlZero(unsigned h, int winX, int winY, float *worldX, float *worldY, int wndSrc)
{
    Obj *p = get(h, K_PAINTER), *c = painterCamera(h);
    if (!c || p->h <= 0) return false;
    float perPixel = (c->cam.rgn[3] - c->cam.rgn[1]) / p->h;
    float up = wndSrc ? p->h * 0.5f - winY : winY - p->h * 0.5f;
    *worldX = c->cam.pos[0] + (winX - p->w * 0.5f) * perPixel;
    *worldY = c->cam.pos[1] + up * perPixel;
    return true;
}

/* camera manipulators; only the ortho one's scale calls are made, and both pan with the left
   button */
static unsigned createManip(void)
{
    unsigned h = create(K_MANIP);
    Obj *m = get(h, K_MANIP);
    m->enabled = true;
    m->curScale = 1;
    m->maxScale = FLT_MAX;
    return h;
}
unsigned CreateTrackBallCameraManipulator(void) { return createManip(); }
unsigned CreateOrthoCameraManipulator(void) { return createManip(); }
void RemoveCamManip(unsigned h) { removeObj(h, K_MANIP); }

void CamManipSetRA(unsigned h, unsigned hPainter)
{
    Obj *m = get(h, K_MANIP), *c = painterCamera(hPainter);
    if (!m) return;
    m->painter = hPainter;
    if (c) m->origH = c->cam.rgn[3] - c->cam.rgn[1];
}

void CamManipEnable(unsigned h, int enable)
{
    Obj *m = get(h, K_MANIP);
    if (m) m->enabled = enable != 0;
}

bool CamManipIsEnabled(unsigned h)
{
    Obj *m = get(h, K_MANIP);
    return m && m->enabled;
}

void CamManipSetScaleDelta(unsigned h, float delta)
{
    Obj *m = get(h, K_MANIP);
    if (m) m->scaleDelta = delta;
}

void OrthoCamManipSetMinMaxScale(unsigned h, float minScale, float maxScale)
{
    Obj *m = get(h, K_MANIP);
    if (m) { m->minScale = minScale; m->maxScale = maxScale; }
}

void OrthoCamManipSetOriginalRgnHeight(unsigned h, float height)
{
    Obj *m = get(h, K_MANIP);
    if (m) m->origH = height;
}

/* The camera's region becomes the original height times the scale, centred on the camera. */
void OrthoCamManipSetCurrentScale(unsigned h, float scale)
{
    Obj *m = get(h, K_MANIP);
    if (!m) return;
    m->curScale = scale < m->minScale ? m->minScale : scale > m->maxScale ? m->maxScale : scale;
    Obj *c = painterCamera(m->painter);
    if (!c) return;
    float *rgn = c->cam.rgn;
    float height = m->origH * m->curScale, oldHeight = rgn[3] - rgn[1];
    float width = oldHeight > 0 ? (rgn[2] - rgn[0]) * height / oldHeight : height;
    rgn[0] = -width * 0.5f; rgn[1] = -height * 0.5f; rgn[2] = width * 0.5f; rgn[3] = height * 0.5f;
    m->changed = true;
}

float OrthoCamManipGetCurrentScale(unsigned h)
{
    Obj *m = get(h, K_MANIP);
    return m ? m->curScale : 0;
}

enum { EMOUSE_LEFT = 1 };

static bool mouseButton(unsigned h, int btn, int x, int y, bool down)
{
    Obj *m = get(h, K_MANIP);
    if (!m || !m->enabled) return false;
    if (btn == EMOUSE_LEFT) m->leftDown = down;
    m->lastX = x;
    m->lastY = y;
    return true;
}
bool CamManipMouseButtonDown(unsigned h, int btn, int x, int y) { return mouseButton(h, btn, x, y, true); }
bool CamManipMouseButtonUp(unsigned h, int btn, int x, int y) { return mouseButton(h, btn, x, y, false); }

/* A left drag pans: the camera moves against the mouse, so the content follows it. */
bool CamManipMouseMotion(unsigned h, int x, int y)
{
    Obj *m = get(h, K_MANIP);
    Obj *p = m ? get(m->painter, K_PAINTER) : NULL, *c = m ? painterCamera(m->painter) : NULL;
    if (!m || !m->enabled || !m->leftDown || !c || p->h <= 0) return false;
    float perPixel = (c->cam.rgn[3] - c->cam.rgn[1]) / p->h;
    float dx = (x - m->lastX) * perPixel, dy = (y - m->lastY) * perPixel;
    c->cam.pos[0] -= dx; c->cam.tgt[0] -= dx;
    c->cam.pos[1] += dy; c->cam.tgt[1] += dy;
    m->lastX = x;
    m->lastY = y;
    m->changed = true;
    return true;
}

bool CamManipUpdateFrame(unsigned h)
{
    Obj *m = get(h, K_MANIP);
    bool changed = m && m->enabled && m->changed;
    if (m) m->changed = false;
    return changed;
}
