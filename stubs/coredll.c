/* Stand-in for Windows CE's coredll.dll (built into libcoredll.so): the few calls of the
 * device's shell, storage and kernel that the four parts make. Not the real system; its
 * settings are environment variables, read at each call:
 *   COREDLL_LOG        log of posted messages and memory changes (default coredll.log)
 *   COREDLL_FREE_DISK  free bytes of the "Hard Disk" volume (default 67108864)
 *   COREDLL_MEMORY     bytes of device memory shared by store and RAM (default 134217728)
 *   COREDLL_SMBIOS     the device's SMBIOS string (default 786R5) */
#include <stdarg.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

#define TASKBAR ((void *)0x7a5c)
#define PAGE_SIZE 4096
#define IOCTL_HAL_GET_SMBIOSDATA ((0x101 << 16) | (0x901 << 2))

static long long setting(const char *name, long long fallback)
{
	const char *v = getenv(name);
	return v && *v ? atoll(v) : fallback;
}

static void log_line(const char *format, ...)
{
	const char *path = getenv("COREDLL_LOG");
	FILE *f = fopen(path && *path ? path : "coredll.log", "a");
	va_list args;
	if (!f)
		return;
	va_start(args, format);
	vfprintf(f, format, args);
	va_end(args);
	fclose(f);
}

/* Only the shell's taskbar window is there. */
void *FindWindow(const char *className, const char *windowName)
{
	return className && strcmp(className, "HHTaskBar") == 0 ? TASKBAR : NULL;
}

int PostMessage(void *hWnd, uint32_t msg, intptr_t wParam, intptr_t lParam)
{
	if (hWnd != TASKBAR)
		return 0;
	if (msg == 0x0111)
		log_line("PostMessage HHTaskBar WM_COMMAND %ld %ld\n", (long)wParam, (long)lParam);
	else
		log_line("PostMessage HHTaskBar 0x%04lx %ld %ld\n", (long)msg, (long)wParam, (long)lParam);
	return 1;
}

int GetDiskFreeSpaceEx(const char *dirName, uint64_t *freeAvail, uint64_t *total, uint64_t *free)
{
	uint64_t bytes = (uint64_t)setting("COREDLL_FREE_DISK", 67108864);
	if (!dirName || strcmp(dirName, "Hard Disk") != 0)
		return 0;
	*freeAvail = *free = bytes;
	*total = bytes * 2;
	return 1;
}

/* The store's share of memory, in pages; -1 until the first call gives it half. */
static long storePages = -1;

static long total_pages(void)
{
	long pages = (long)(setting("COREDLL_MEMORY", 134217728) / PAGE_SIZE);
	if (storePages < 0)
		storePages = pages / 2;
	return pages;
}

int GetSystemMemoryDivision(uint32_t *lpdwStorePages, uint32_t *lpdwRamPages, uint32_t *lpdwPageSize)
{
	long pages = total_pages();
	*lpdwStorePages = (uint32_t)storePages;
	*lpdwRamPages = (uint32_t)(pages - storePages);
	*lpdwPageSize = PAGE_SIZE;
	return 1;
}

/* Returns SYSMEM_CHANGED (0), or SYSMEM_FAILED (3) when the store would take all memory. */
uint32_t SetSystemMemoryDivision(uint32_t dwStorePages)
{
	long pages = total_pages();
	if ((long)dwStorePages >= pages)
		return 3;
	log_line("SetSystemMemoryDivision store %ld -> %ld pages of %ld bytes\n", storePages, (long)dwStorePages, PAGE_SIZE);
	storePages = dwStorePages;
	return 0;
}

int KernelIoControl(int code, int *inBuf, int inSize, char *outBuf, int outSize, int *bytesReturned)
{
	const char *smbios = getenv("COREDLL_SMBIOS");
	int n;
	*bytesReturned = 0;
	if (code != IOCTL_HAL_GET_SMBIOSDATA || !outBuf)
		return 0;
	if (!smbios)
		smbios = "786R5";
	n = (int)strlen(smbios);
	if (n > outSize)
		n = outSize;
	memcpy(outBuf, smbios, n);
	*bytesReturned = n;
	return 1;
}
