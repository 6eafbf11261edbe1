/* Stand-in for the phone's imaging COM server (CLSID 327abda8-072b-11d3-9d7b-0000f81ef32e),
 * which Mono reaches through CoCreateInstance of ole32.dll. The factory decodes images with
 * libgdiplus, and the image draws itself, with its alpha channel, on the graphics behind an HDC.
 * Only the slots that the library calls do work; the others hold their place in the vtable. */
#include <stdint.h>
#include <stdlib.h>
#include <string.h>
#include <stdio.h>
#include <unistd.h>

typedef uint32_t HRESULT;
typedef struct { uint32_t d1; uint16_t d2, d3; uint8_t d4[8]; } GUID;
#define S_OK 0
#define E_NOTIMPL 0x80004001u
#define E_NOINTERFACE 0x80004002u
#define E_FAIL 0x80004005u
#define CLASS_E_CLASSNOTAVAILABLE 0x80040111u

int GdipLoadImageFromFile(const uint16_t *file, void **image);
int GdipGetImageWidth(void *image, unsigned *w);
int GdipGetImageHeight(void *image, unsigned *h);
int GdipDisposeImage(void *image);
int GdipCreateFromHDC(void *hdc, void **graphics);
int GdipDeleteGraphics(void *graphics);
int GdipDrawImageRectI(void *graphics, void *image, int x, int y, int w, int h);
int GdipSetInterpolationMode(void *graphics, int mode);

static const GUID IID_IUnknown = { 0, 0, 0, { 0xC0, 0, 0, 0, 0, 0, 0, 0x46 } };
static const GUID CLSID_ImagingFactory = { 0x327abda8, 0x072b, 0x11d3, { 0x9d, 0x7b, 0, 0, 0xf8, 0x1e, 0xf3, 0x2e } };
static const GUID IID_IImagingFactory = { 0x327abda7, 0x072b, 0x11d3, { 0x9d, 0x7b, 0, 0, 0xf8, 0x1e, 0xf3, 0x2e } };
static const GUID IID_IImage = { 0x327abda9, 0x072b, 0x11d3, { 0x9d, 0x7b, 0, 0, 0xf8, 0x1e, 0xf3, 0x2e } };

typedef struct { void **vtbl; int ref; void *img; unsigned w, h; } Image;
typedef struct { void **vtbl; int ref; } Factory;

/* ImageInfo as the library declares it: guid, pixel format, sizes, dpi, flags. */
typedef struct {
	uint32_t guid[4]; uint32_t pixelFormat; uint32_t width, height, tileWidth, tileHeight;
	double xdpi, ydpi; uint32_t flags;
} ImageInfo;

static HRESULT query(void *self, const GUID *riid, void **ppv, const GUID *own)
{
	if (!memcmp(riid, &IID_IUnknown, sizeof(GUID)) || !memcmp(riid, own, sizeof(GUID))) {
		((Factory *)self)->ref++;
		*ppv = self;
		return S_OK;
	}
	*ppv = NULL;
	return E_NOINTERFACE;
}

static uint32_t addref(void *self) { return ++((Factory *)self)->ref; }

static HRESULT img_query(void *self, const GUID *riid, void **ppv) { return query(self, riid, ppv, &IID_IImage); }
static uint32_t img_release(Image *self)
{
	int ref = --self->ref;
	if (ref == 0) {
		GdipDisposeImage(self->img);
		free(self);
	}
	return ref;
}
static HRESULT img_notimpl(void) { return E_NOTIMPL; }
static HRESULT img_info(Image *self, ImageInfo *info, uint32_t *ret)
{
	memset(info, 0, sizeof *info);
	info->width = info->tileWidth = self->w;
	info->height = info->tileHeight = self->h;
	info->xdpi = info->ydpi = 96;
	*ret = 0;
	return S_OK;
}
/* rect holds left, top, right, bottom. */
static HRESULT img_draw(Image *self, void *hdc, const int32_t *rect, void *src, uint32_t *ret)
{
	void *g;
	(void)src;
	if (GdipCreateFromHDC(hdc, &g) != 0)
		return E_FAIL;
	GdipSetInterpolationMode(g, 5); /* nearest neighbour: stretched skins keep their edges */
	GdipDrawImageRectI(g, self->img, rect[0], rect[1], rect[2] - rect[0], rect[3] - rect[1]);
	GdipDeleteGraphics(g);
	*ret = 0;
	return S_OK;
}
static void *image_vtbl[] = { img_query, addref, img_release, img_notimpl, img_info, img_notimpl, img_draw };

static HRESULT load(const uint16_t *file, Image **out)
{
	Image *i = calloc(1, sizeof *i);
	if (GdipLoadImageFromFile(file, &i->img) != 0) {
		free(i);
		*out = NULL;
		return E_FAIL;
	}
	GdipGetImageWidth(i->img, &i->w);
	GdipGetImageHeight(i->img, &i->h);
	i->vtbl = image_vtbl;
	i->ref = 1;
	*out = i;
	return S_OK;
}

static HRESULT fac_query(void *self, const GUID *riid, void **ppv) { return query(self, riid, ppv, &IID_IImagingFactory); }
static uint32_t fac_release(Factory *self)
{
	int ref = --self->ref;
	if (ref == 0)
		free(self);
	return ref;
}
static HRESULT fac_from_file(Factory *self, const uint16_t *file, Image **out, uint32_t *ret)
{
	(void)self;
	*ret = 0;
	return load(file, out);
}
static HRESULT fac_from_buffer(Factory *self, const uint8_t *buf, uint32_t size, int32_t flag, Image **out, uint32_t *ret)
{
	char path[] = "/tmp/imagingXXXXXX";
	uint16_t wpath[sizeof path];
	HRESULT hr;
	size_t i;
	int fd = mkstemp(path);
	(void)self; (void)flag;
	if (fd < 0)
		return E_FAIL;
	if (write(fd, buf, size) != (ssize_t)size) {
		close(fd);
		unlink(path);
		return E_FAIL;
	}
	close(fd);
	for (i = 0; i < sizeof path; i++)
		wpath[i] = (uint16_t)path[i];
	hr = load(wpath, out);
	unlink(path);
	*ret = 0;
	return hr;
}
static void *factory_vtbl[] = { fac_query, addref, fac_release, img_notimpl, fac_from_file, fac_from_buffer };

HRESULT CoCreateInstance(const GUID *clsid, void *outer, uint32_t ctx, const GUID *riid, void **ppv)
{
	Factory *f;
	HRESULT hr;
	(void)outer; (void)ctx;
	if (memcmp(clsid, &CLSID_ImagingFactory, sizeof(GUID))) {
		*ppv = NULL;
		return CLASS_E_CLASSNOTAVAILABLE;
	}
	f = calloc(1, sizeof *f);
	f->vtbl = factory_vtbl;
	hr = fac_query(f, riid, ppv);
	if (hr != S_OK)
		free(f);
	return hr;
}
