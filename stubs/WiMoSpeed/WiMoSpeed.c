/* Stand-in for the phone's clock driver WiMoSpeed.dll, a device that does not exist here. The
 * clock is kept in kHz in a small state file (WIMOSPEED_STATE, else the temp folder), so that
 * a shortcut launch is seen by the next start; it starts at 528000 kHz. The load is this
 * machine's, from /proc/stat between two calls. The version strings are the stand-in's own.
 * With WIMOSPEED_UNIDENTIFIED=1 the ROM counts as not identified and WMS_Init fails. */
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

static char state[4096];

static const char *state_path(void)
{
	const char *p = getenv("WIMOSPEED_STATE"), *tmp = getenv("TMPDIR");
	if (p && *p)
		return p;
	snprintf(state, sizeof state, "%s/wimospeed.state", tmp && *tmp ? tmp : "/tmp");
	return state;
}

int WMS_GetCPUSpeed(void)
{
	int khz = 528000;
	FILE *f = fopen(state_path(), "r");
	if (f) {
		if (fscanf(f, "%d", &khz) != 1)
			khz = 528000;
		fclose(f);
	}
	return khz;
}

int WMS_SetCPUSpeed(int value, int div)
{
	FILE *f = fopen(state_path(), "w");
	if (!f)
		return 0;
	fprintf(f, "%d\n", (int)((int64_t)value * 19200 / (div + 1)));
	fclose(f);
	return 1;
}

int WMS_Init(void)
{
	const char *u = getenv("WIMOSPEED_UNIDENTIFIED");
	return !(u && !strcmp(u, "1"));
}

void WMS_DeInit(void)
{
}

static unsigned long long last_busy, last_total;

int WMS_GetCPULoad(void)
{
	unsigned long long v[8] = { 0 }, busy, total, db, dt;
	int i, load = 0;
	FILE *f = fopen("/proc/stat", "r");
	if (!f)
		return 0;
	if (fscanf(f, "cpu %llu %llu %llu %llu %llu %llu %llu %llu", &v[0], &v[1], &v[2], &v[3], &v[4], &v[5], &v[6], &v[7]) != 8) {
		fclose(f);
		return 0;
	}
	fclose(f);
	for (total = 0, i = 0; i < 8; i++)
		total += v[i];
	busy = total - v[3] - v[4];
	db = busy - last_busy;
	dt = total - last_total;
	if (last_total && dt)
		load = (int)(db * 100 / dt);
	last_busy = busy;
	last_total = total;
	return load;
}

/* The text goes into a UTF-16 buffer of 100 characters. */
static int put(uint16_t *text, const char *s)
{
	int i;
	for (i = 0; s[i] && i < 99; i++)
		text[i] = (uint16_t)s[i];
	text[i] = 0;
	return 1;
}

int WMS_OEMXIPVersion(uint16_t *text) { return put(text, "stand-in OS 1.0"); }
int WMS_RadioVersion(uint16_t *text) { return put(text, "stand-in radio 1.0"); }
int WMS_PLL(uint16_t *text) { return put(text, "stand-in PLL"); }
