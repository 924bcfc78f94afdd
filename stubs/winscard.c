/* Stand-in for the PC/SC smart-card service winscard.dll (built into libwinscard.so): a reader
 * and card device that this machine lacks. Windows' conventions: pointer-sized handles written
 * through the caller's pointers (on a 64-bit host they use the upper half too), reader names in
 * UTF-16, a list ended by a second null, lengths in characters; releasing a context frees the
 * card handles connected in it. Its settings are environment variables, read at each call:
 *   WINSCARD_READERS  the readers' names, separated by ';' (none when unset or empty)
 *   WINSCARD_CARDS    the names of the readers that hold a card, separated by ';' */
#include <stdint.h>
#include <stdlib.h>
#include <string.h>

#define SCARD_S_SUCCESS 0
#define SCARD_E_INVALID_HANDLE 0x80100003
#define SCARD_E_NO_MEMORY 0x80100006
#define SCARD_E_INSUFFICIENT_BUFFER 0x80100008
#define SCARD_E_UNKNOWN_READER 0x80100009
#define SCARD_E_NO_SMARTCARD 0x8010000C
#define SCARD_E_NO_READERS_AVAILABLE 0x8010002E
#define SCARD_PROTOCOL_T0 1
#define SCARD_PROTOCOL_T1 2
#define MAX_HANDLES 64

/* owners[i] is the context that cards[i] was connected in. */
static uintptr_t contexts[MAX_HANDLES], cards[MAX_HANDLES], owners[MAX_HANDLES];
static uintptr_t nextHandle = UINTPTR_MAX - 0xFFFFFF;

/* The slot holding handle (0 finds a free slot), or NULL. */
static uintptr_t *slot(uintptr_t *table, uintptr_t handle)
{
	for (int i = 0; i < MAX_HANDLES; i++)
		if (table[i] == handle)
			return &table[i];
	return NULL;
}

static int known(uintptr_t *table, uintptr_t handle)
{
	return handle && slot(table, handle);
}

static int take(uintptr_t *table, uintptr_t handle)
{
	if (!known(table, handle))
		return 0;
	*slot(table, handle) = 0;
	return 1;
}

static uintptr_t give(uintptr_t *table)
{
	uintptr_t *free = slot(table, 0);
	return free ? (*free = nextHandle++) : 0;
}

/* Whether name stands in the ';'-separated list of the setting. */
static int listed(const char *setting, const char *name)
{
	const char *list = getenv(setting);
	size_t n = strlen(name);
	while (list && *list) {
		const char *end = strchr(list, ';');
		size_t len = end ? (size_t)(end - list) : strlen(list);
		if (len == n && strncmp(list, name, n) == 0)
			return 1;
		list = end ? end + 1 : NULL;
	}
	return 0;
}

int32_t SCardEstablishContext(uint32_t dwScope, void *reserved1, void *reserved2, uintptr_t *phContext)
{
	uintptr_t handle = give(contexts);
	if (!handle)
		return (int32_t)SCARD_E_INVALID_HANDLE;
	*phContext = handle;
	return SCARD_S_SUCCESS;
}

int32_t SCardReleaseContext(uintptr_t hContext)
{
	if (!take(contexts, hContext))
		return (int32_t)SCARD_E_INVALID_HANDLE;
	for (int i = 0; i < MAX_HANDLES; i++)
		if (owners[i] == hContext)
			cards[i] = 0;
	return SCARD_S_SUCCESS;
}

int32_t SCardListReaders(uintptr_t hContext, void *mszGroups, uint16_t *mszReaders, uint32_t *pcchReaders)
{
	const char *readers = getenv("WINSCARD_READERS");
	uint32_t need;
	if (!known(contexts, hContext))
		return (int32_t)SCARD_E_INVALID_HANDLE;
	if (!readers || !*readers)
		return (int32_t)SCARD_E_NO_READERS_AVAILABLE;
	need = (uint32_t)strlen(readers) + 2;
	if (mszReaders) {
		if (*pcchReaders < need)
			return (int32_t)SCARD_E_INSUFFICIENT_BUFFER;
		for (uint32_t i = 0; i < need - 2; i++)
			mszReaders[i] = readers[i] == ';' ? 0 : (unsigned char)readers[i];
		mszReaders[need - 2] = mszReaders[need - 1] = 0;
	}
	*pcchReaders = need;
	return SCARD_S_SUCCESS;
}

int32_t SCardConnect(uintptr_t hContext, const uint16_t *szReader, int32_t dwShareMode,
	int32_t dwPreferredProtocols, uintptr_t *phCard, uint32_t *pdwActiveProtocol)
{
	uintptr_t card;
	char name[256];
	size_t n = 0;
	if (!known(contexts, hContext))
		return (int32_t)SCARD_E_INVALID_HANDLE;
	while (szReader[n] && n < sizeof name - 1) {
		name[n] = (char)szReader[n];
		n++;
	}
	name[n] = 0;
	if (!listed("WINSCARD_READERS", name))
		return (int32_t)SCARD_E_UNKNOWN_READER;
	if (!listed("WINSCARD_CARDS", name))
		return (int32_t)SCARD_E_NO_SMARTCARD;
	if (!(card = give(cards)))
		return (int32_t)SCARD_E_NO_MEMORY;
	owners[slot(cards, card) - cards] = hContext;
	*phCard = card;
	*pdwActiveProtocol = dwPreferredProtocols & SCARD_PROTOCOL_T1 ? SCARD_PROTOCOL_T1 : SCARD_PROTOCOL_T0;
	return SCARD_S_SUCCESS;
}

int32_t SCardDisconnect(uintptr_t hCard, int32_t dwDisposition)
{
	return take(cards, hCard) ? SCARD_S_SUCCESS : (int32_t)SCARD_E_INVALID_HANDLE;
}
