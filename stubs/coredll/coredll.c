/* Stand-in for the Windows CE calls that the project imports from coredll.dll. An HDC here is
 * the libgdiplus graphics that Mono's Graphics.GetHdc hands out; the blits read and write the
 * cairo surfaces behind it. There is no taskbar and no shell window manager: FindWindow finds
 * nothing; SetWindowPos places a form's window on the X display that Windows Forms uses.
 * LoadKernelLibrary loads the library lib<name>.so that stands beside the asked-for <name>.dll. */
#include <stdint.h>
#include <stdlib.h>
#include <string.h>
#include <errno.h>
#include <dlfcn.h>
#include <unistd.h>

typedef struct _cairo cairo_t;
typedef struct _cairo_surface cairo_surface_t;
cairo_surface_t *cairo_get_target(cairo_t *cr);
void cairo_surface_flush(cairo_surface_t *s);
void cairo_save(cairo_t *cr);
void cairo_restore(cairo_t *cr);
void cairo_identity_matrix(cairo_t *cr);
void cairo_rectangle(cairo_t *cr, double x, double y, double w, double h);
void cairo_clip(cairo_t *cr);
void cairo_translate(cairo_t *cr, double x, double y);
void cairo_scale(cairo_t *cr, double x, double y);
void cairo_set_source_surface(cairo_t *cr, cairo_surface_t *s, double x, double y);
void cairo_set_operator(cairo_t *cr, int op);
void cairo_paint_with_alpha(cairo_t *cr, double alpha);
#define CAIRO_OPERATOR_SOURCE 1

int GdipCreateFromHDC(void *hdc, void **graphics);
int GdipDeleteGraphics(void *graphics);
int GdipCreateLineBrushI(const int *p1, const int *p2, uint32_t c1, uint32_t c2, int wrap, void **brush);
int GdipFillRectangleI(void *graphics, void *brush, int x, int y, int w, int h);
int GdipDeleteBrush(void *brush);

/* The head of libgdiplus' graphics. */
typedef struct { int backend; cairo_t *ct; } Graphics;

static void blend(void *hdcDest, int x, int y, int w, int h, void *hdcSrc, int xs, int ys, int ws, int hs,
	int op, double alpha)
{
	cairo_t *dct = ((Graphics *)hdcDest)->ct;
	cairo_surface_t *src = cairo_get_target(((Graphics *)hdcSrc)->ct);
	cairo_surface_flush(src);
	cairo_save(dct);
	cairo_identity_matrix(dct);
	cairo_rectangle(dct, x, y, w, h);
	cairo_clip(dct);
	cairo_translate(dct, x, y);
	cairo_scale(dct, (double)w / ws, (double)h / hs);
	cairo_set_source_surface(dct, src, -xs, -ys);
	if (op >= 0)
		cairo_set_operator(dct, op);
	cairo_paint_with_alpha(dct, alpha);
	cairo_restore(dct);
	cairo_surface_flush(cairo_get_target(dct));
}

int BitBlt(void *hdc, int x, int y, int w, int h, void *hdcSrc, int xs, int ys, uint32_t rop)
{
	(void)rop;
	if (!hdc || !hdcSrc || w <= 0 || h <= 0)
		return 0;
	blend(hdc, x, y, w, h, hdcSrc, xs, ys, w, h, CAIRO_OPERATOR_SOURCE, 1.0);
	return 1;
}

/* BLENDFUNCTION: BlendOp, BlendFlags, SourceConstantAlpha, AlphaFormat. */
int AlphaBlend(void *hdc, int x, int y, int w, int h, void *hdcSrc, int xs, int ys, int ws, int hs, uint32_t blend_function)
{
	if (!hdc || !hdcSrc || w <= 0 || h <= 0 || ws <= 0 || hs <= 0)
		return 0;
	blend(hdc, x, y, w, h, hdcSrc, xs, ys, ws, hs, -1, ((blend_function >> 16) & 0xff) / 255.0);
	return 1;
}

typedef struct { int32_t x, y; uint16_t red, green, blue, alpha; } TRIVERTEX;
typedef struct { uint32_t upperLeft, lowerRight; } GRADIENT_RECT;

static uint32_t argb(const TRIVERTEX *v)
{
	return 0xff000000u | (uint32_t)(v->red >> 8) << 16 | (uint32_t)(v->green >> 8) << 8 | (v->blue >> 8);
}

/* mode 0 runs left to right, mode 1 top to bottom. */
int GradientFill(void *hdc, const TRIVERTEX *v, uint32_t nv, const GRADIENT_RECT *mesh, uint32_t nm, uint32_t mode)
{
	void *g, *brush;
	uint32_t i;
	if (mode > 1 || GdipCreateFromHDC(hdc, &g) != 0)
		return 0;
	for (i = 0; i < nm; i++) {
		const TRIVERTEX *a, *b;
		int p1[2], p2[2];
		if (mesh[i].upperLeft >= nv || mesh[i].lowerRight >= nv)
			continue;
		a = &v[mesh[i].upperLeft];
		b = &v[mesh[i].lowerRight];
		p1[0] = a->x; p1[1] = a->y;
		p2[0] = mode ? a->x : b->x; p2[1] = mode ? b->y : a->y;
		if (p1[0] == p2[0] && p1[1] == p2[1])
			continue;
		if (GdipCreateLineBrushI(p1, p2, argb(a), argb(b), 3, &brush) == 0) {
			GdipFillRectangleI(g, brush, a->x, a->y, b->x - a->x, b->y - a->y);
			GdipDeleteBrush(brush);
		}
	}
	GdipDeleteGraphics(g);
	return 1;
}

typedef struct _XDisplay Display;
typedef unsigned long Window;
Display *XOpenDisplay(const char *name);
int XDefaultScreen(Display *d);
int XDisplayWidth(Display *d, int screen);
int XDisplayHeight(Display *d, int screen);
int XQueryTree(Display *d, Window w, Window *root, Window *parent, Window **children, unsigned int *n);
int XFree(void *data);
int XMoveResizeWindow(Display *d, Window w, int x, int y, unsigned int width, unsigned int height);
int XRaiseWindow(Display *d, Window w);
int XMapWindow(Display *d, Window w);
int XFlush(Display *d);

/* The X display that Windows Forms shows its windows on, opened once. */
static Display *display(void)
{
	static Display *d;
	if (!d)
		d = XOpenDisplay(NULL);
	return d;
}

#define SM_CXSCREEN 0
#define SM_CYSCREEN 1
int GetSystemMetrics(int index)
{
	Display *d = display();
	if (!d || (index != SM_CXSCREEN && index != SM_CYSCREEN))
		return 0;
	return index == SM_CXSCREEN ? XDisplayWidth(d, XDefaultScreen(d)) : XDisplayHeight(d, XDefaultScreen(d));
}

void *FindWindow(const char *className, const char *windowName)
{
	(void)className; (void)windowName;
	return NULL;
}

int GetWindowRect(void *hwnd, int32_t *rect)
{
	(void)hwnd; (void)rect;
	return 0;
}

#define SWP_SHOWWINDOW 0x40
/* A form's handle is an X window inside a top-level window, a child of the root, whose bounds
 * Windows Forms follows: that one is placed, sized and raised (HWND_TOP), and mapped when asked. */
int SetWindowPos(void *hwnd, int after, int x, int y, int cx, int cy, uint32_t flags)
{
	Display *d = display();
	Window w = (Window)hwnd, root, parent, *children;
	unsigned int n;
	(void)after;
	if (!d || cx <= 0 || cy <= 0)
		return 0;
	for (;;) {
		if (!XQueryTree(d, w, &root, &parent, &children, &n))
			return 0;
		if (children)
			XFree(children);
		if (parent == root)
			break;
		w = parent;
	}
	XMoveResizeWindow(d, w, x, y, (unsigned int)cx, (unsigned int)cy);
	XRaiseWindow(d, w);
	if (flags & SWP_SHOWWINDOW)
		XMapWindow(d, w);
	XFlush(d);
	return 1;
}

void *CreateWindowEx(uint32_t exStyle, const char *className, const char *windowName, uint32_t style,
	int x, int y, int w, int h, void *parent, void *menu, void *instance, void *param)
{
	(void)exStyle; (void)className; (void)windowName; (void)style; (void)x; (void)y; (void)w; (void)h;
	(void)parent; (void)menu; (void)instance; (void)param;
	return malloc(1);
}

#define ERROR_FILE_NOT_FOUND 2
#define ERROR_BAD_EXE_FORMAT 193
/* The name arrives as a narrow string with backslashes; "dir\x.dll" loads dir/libx.so. */
void *LoadKernelLibrary(const char *name)
{
	char path[4096], *base, *dot;
	size_t n = 0;
	void *h;
	while (name[n] && n < sizeof path - 8) {
		path[n] = name[n] == '\\' ? '/' : name[n];
		n++;
	}
	path[n] = 0;
	base = strrchr(path, '/');
	base = base ? base + 1 : path;
	dot = strrchr(base, '.');
	if (dot && !strcmp(dot, ".dll")) {
		memmove(base + 3, base, (size_t)(dot - base));
		memcpy(base, "lib", 3);
		strcpy(base + 3 + (dot - base), ".so");
	}
	if (access(path, F_OK) != 0) {
		errno = ERROR_FILE_NOT_FOUND;
		return NULL;
	}
	h = dlopen(path, RTLD_NOW);
	if (!h)
		errno = ERROR_BAD_EXE_FORMAT;
	return h;
}
