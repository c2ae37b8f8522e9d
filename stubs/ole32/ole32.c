/*
 * Stand-in for the part of Windows' ole32.dll that the library reaches under Mono:
 * CoCreateInstance of the standard global interface table
 * (CLSID 00000323-0000-0000-C000-000000000046) and nothing else. The table keeps registered
 * interface pointers by cookie for the whole process; its slots follow IGlobalInterfaceTable.cs.
 * Build: gcc -shared -fPIC -o libole32.so ole32.c
 */
#include <pthread.h>
#include <stdint.h>
#include <stdlib.h>
#include <string.h>

typedef int32_t HRESULT;
typedef struct { uint32_t Data1; uint16_t Data2; uint16_t Data3; uint8_t Data4[8]; } GUID;

#define S_OK ((HRESULT)0)
#define E_NOINTERFACE ((HRESULT)0x80004002)
#define E_POINTER ((HRESULT)0x80004003)
#define E_INVALIDARG ((HRESULT)0x80070057)
#define REGDB_E_CLASSNOTREG ((HRESULT)0x80040154)

typedef struct Unknown Unknown;
typedef struct
{
    HRESULT (*QueryInterface)(Unknown *self, const GUID *iid, void **object);
    uint32_t (*AddRef)(Unknown *self);
    uint32_t (*Release)(Unknown *self);
} UnknownVtbl;
struct Unknown { const UnknownVtbl *vtbl; };

typedef struct Entry { uint32_t cookie; Unknown *pointer; struct Entry *next; } Entry;

static const GUID CLSID_StdGlobalInterfaceTable = { 0x00000323, 0, 0, { 0xC0, 0, 0, 0, 0, 0, 0, 0x46 } };
static const GUID IID_IUnknown = { 0x00000000, 0, 0, { 0xC0, 0, 0, 0, 0, 0, 0, 0x46 } };
static const GUID IID_IGlobalInterfaceTable = { 0x00000146, 0, 0, { 0xC0, 0, 0, 0, 0, 0, 0, 0x46 } };

static pthread_mutex_t lock = PTHREAD_MUTEX_INITIALIZER;
static Entry *entries;
static uint32_t lastCookie;

typedef struct
{
    UnknownVtbl unknown;
    HRESULT (*RegisterInterfaceInGlobal)(void *self, Unknown *pointer, const GUID *iid, uint32_t *cookie);
    HRESULT (*RevokeInterfaceFromGlobal)(void *self, uint32_t cookie);
    HRESULT (*GetInterfaceFromGlobal)(void *self, uint32_t cookie, const GUID *iid, void **object);
} TableVtbl;

static struct { const TableVtbl *vtbl; } table;

static HRESULT TableQueryInterface(Unknown *self, const GUID *iid, void **object)
{
    if (memcmp(iid, &IID_IUnknown, sizeof(GUID)) != 0 && memcmp(iid, &IID_IGlobalInterfaceTable, sizeof(GUID)) != 0)
    {
        *object = NULL;
        return E_NOINTERFACE;
    }
    *object = self;
    return S_OK;
}

/* The table is one static object for the process: counting its references changes nothing. */
static uint32_t TableAddRef(Unknown *self) { return 1; }
static uint32_t TableRelease(Unknown *self) { return 1; }

static Entry **Find(uint32_t cookie)
{
    Entry **at = &entries;
    while (*at != NULL && (*at)->cookie != cookie)
    {
        at = &(*at)->next;
    }
    return at;
}

static HRESULT Register(void *self, Unknown *pointer, const GUID *iid, uint32_t *cookie)
{
    Unknown *kept;
    if (pointer == NULL || cookie == NULL)
    {
        return E_POINTER;
    }
    HRESULT hr = pointer->vtbl->QueryInterface(pointer, iid, (void **)&kept);
    if (hr != S_OK)
    {
        return hr;
    }
    Entry *entry = malloc(sizeof(Entry));
    pthread_mutex_lock(&lock);
    entry->cookie = ++lastCookie;
    entry->pointer = kept;
    entry->next = entries;
    entries = entry;
    *cookie = entry->cookie;
    pthread_mutex_unlock(&lock);
    return S_OK;
}

static HRESULT Revoke(void *self, uint32_t cookie)
{
    pthread_mutex_lock(&lock);
    Entry **at = Find(cookie);
    Entry *entry = *at;
    if (entry != NULL)
    {
        *at = entry->next;
    }
    pthread_mutex_unlock(&lock);
    if (entry == NULL)
    {
        return E_INVALIDARG;
    }
    entry->pointer->vtbl->Release(entry->pointer);
    free(entry);
    return S_OK;
}

static HRESULT Get(void *self, uint32_t cookie, const GUID *iid, void **object)
{
    pthread_mutex_lock(&lock);
    Entry *entry = *Find(cookie);
    HRESULT hr = entry == NULL ? E_INVALIDARG : entry->pointer->vtbl->QueryInterface(entry->pointer, iid, object);
    pthread_mutex_unlock(&lock);
    return hr;
}

static const TableVtbl tableVtbl = { { TableQueryInterface, TableAddRef, TableRelease }, Register, Revoke, Get };

HRESULT CoCreateInstance(const GUID *clsid, Unknown *outer, uint32_t context, const GUID *iid, void **object)
{
    if (memcmp(clsid, &CLSID_StdGlobalInterfaceTable, sizeof(GUID)) != 0)
    {
        *object = NULL;
        return REGDB_E_CLASSNOTREG;
    }
    table.vtbl = &tableVtbl;
    return TableQueryInterface((Unknown *)&table, iid, object);
}
