/* Stand-in for the device's proxy utility hpproxyutil.dll (built into libhpproxyutil.so): keeps
 * the browser's proxy setting in a small file of three lines (access type, host:port, bypass
 * list), named by the setting HPPROXY_FILE (default hpproxy.txt), so that getIEproxy reads back
 * what setIEproxy wrote. The proxy and bypass come as UTF-16; getIEproxy fills 8-bit buffers. */
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

#define INTERNET_OPEN_TYPE_DIRECT 1
#define INTERNET_OPEN_TYPE_PROXY 3
#define FIELD 512

static const char *path(void)
{
	const char *p = getenv("HPPROXY_FILE");
	return p && *p ? p : "hpproxy.txt";
}

static void put(FILE *f, const uint16_t *s)
{
	while (s && *s)
		fputc(*s++ & 0xff, f);
	fputc('\n', f);
}

/* A null proxy sets direct access. */
int setIEproxy(const uint16_t *proxy, const uint16_t *bypass)
{
	FILE *f = fopen(path(), "w");
	if (!f)
		return 0;
	fprintf(f, "%d\n", proxy ? INTERNET_OPEN_TYPE_PROXY : INTERNET_OPEN_TYPE_DIRECT);
	put(f, proxy);
	put(f, bypass);
	fclose(f);
	return 1;
}

static void get(FILE *f, char *out)
{
	if (!f || !fgets(out, FIELD, f))
		*out = 0;
	out[strcspn(out, "\n")] = 0;
}

void getIEproxy(char *proxy, char *bypass, int *accessType)
{
	FILE *f = fopen(path(), "r");
	char type[FIELD];
	get(f, type);
	get(f, proxy);
	get(f, bypass);
	*accessType = *type ? atoi(type) : INTERNET_OPEN_TYPE_DIRECT;
	if (f)
		fclose(f);
}
