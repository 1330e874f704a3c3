/*
 * coredll.c - stand-in for Windows CE's coredll.dll (the operating system), built to libcoredll.so.
 *
 * Mono resolves DllImport("coredll.dll") / ("coredll") to this library in the exe's folder.
 * Only the entry points that the project imports (or that its own coredll wrappers are expected to
 * import) are here, each doing the plainest thing that lets the caller go on:
 *  - RegisterWindowMessage[W]: one id per name (case-insensitive) from 0xC000 up, the same id for the
 *    same name to every caller in the process (the AmcFunction stand-in asks too).
 *  - Set/GetWindowLong keep per-window values; GWL_WNDPROC (-4) holds the window procedure
 *    (intptr_t proc(void *hwnd, uint32_t msg, intptr_t wParam, intptr_t lParam)) that a form installs.
 *    PostMessage queues the message for a delivery thread; HWND_BROADCAST (0xFFFF) reaches every window
 *    that has a procedure. CallWindowProc answers 0. Other windowing calls answer "no such window" / success.
 *  - Events, message queues and power-notification handles are real waitable handles (pthread cond);
 *    a message queue stays empty (nothing changes power state here).
 *  - GetDiskFreeSpaceEx: statvfs with '\' -> '/'.
 * Strings: Mono passes UTF-8 unless the declaration says CharSet.Unicode, so the string parameters are
 * UTF-8 as the project's declarations give them (also FindWindowW's); UTF-16 is RegisterWindowMessageW's
 * (which the engine stand-in calls).
 * Helper for the engine stand-in: coredll_post(msg, w, l) calls every installed window procedure
 * (one message at a time, serialized with the PostMessage deliveries).
 */
#define _GNU_SOURCE
#pragma GCC diagnostic ignored "-Wunused-parameter"
#include <errno.h>
#include <pthread.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>
#include <sys/statvfs.h>
#include <time.h>

#define EXPORT __attribute__((visibility("default")))
#define GWL_WNDPROC (-4)
#define HWND_BROADCAST ((void *)(intptr_t)0xFFFF)
#define WAIT_OBJECT_0 0u
#define WAIT_TIMEOUT 0x102u
#define WAIT_FAILED 0xFFFFFFFFu
#define ERROR_TIMEOUT 1460

typedef intptr_t (*WNDPROC)(void *, uint32_t, intptr_t, intptr_t);

/* ---- strings: UTF-8 (wide 0) or UTF-16LE (wide 1) in, UTF-8 out */
static void str_in(const void *s, char *out, size_t n, int wide)
{
    size_t o = 0;
    out[0] = 0;
    if (!s || n < 2) return;
    if (wide) {
        const uint16_t *w = s;
        for (; *w && o + 4 < n; w++) {
            uint32_t c = *w;
            if (c >= 0xD800 && c < 0xDC00 && w[1] >= 0xDC00 && w[1] < 0xE000) c = 0x10000 + ((c - 0xD800) << 10) + (*++w - 0xDC00);
            if (c < 0x80) out[o++] = (char)c;
            else if (c < 0x800) { out[o++] = 0xC0 | c >> 6; out[o++] = 0x80 | (c & 63); }
            else if (c < 0x10000) { out[o++] = 0xE0 | c >> 12; out[o++] = 0x80 | (c >> 6 & 63); out[o++] = 0x80 | (c & 63); }
            else { out[o++] = 0xF0 | c >> 18; out[o++] = 0x80 | (c >> 12 & 63); out[o++] = 0x80 | (c >> 6 & 63); out[o++] = 0x80 | (c & 63); }
        }
        out[o] = 0;
    } else {
        snprintf(out, n, "%s", (const char *)s);
    }
}

static struct timespec deadline(int ms)
{
    struct timespec t;
    clock_gettime(CLOCK_MONOTONIC, &t);
    t.tv_sec += ms / 1000;
    t.tv_nsec += (long)(ms % 1000) * 1000000L;
    if (t.tv_nsec >= 1000000000L) { t.tv_sec++; t.tv_nsec -= 1000000000L; }
    return t;
}

static void cond_init(pthread_cond_t *c)
{
    pthread_condattr_t a;
    pthread_condattr_init(&a);
    pthread_condattr_setclock(&a, CLOCK_MONOTONIC);
    pthread_cond_init(c, &a);
    pthread_condattr_destroy(&a);
}

/* ---- registered window messages ------------------------------------------------------------- */
#define MAX_MSGS 1024
static pthread_mutex_t g_msg_lock = PTHREAD_MUTEX_INITIALIZER;
static char *g_msg_names[MAX_MSGS];
static int g_msg_count;

static uint32_t register_message(const void *lpString, int wide)
{
    char name[256];
    uint32_t id = 0;
    str_in(lpString, name, sizeof name, wide);
    if (!name[0]) { errno = 87; return 0; }   /* ERROR_INVALID_PARAMETER */
    pthread_mutex_lock(&g_msg_lock);
    for (int i = 0; i < g_msg_count; i++)
        if (!strcasecmp(g_msg_names[i], name)) { id = 0xC000 + i; break; }
    if (!id && g_msg_count < MAX_MSGS) {
        g_msg_names[g_msg_count] = strdup(name);
        id = 0xC000 + g_msg_count++;
    }
    pthread_mutex_unlock(&g_msg_lock);
    if (!id) errno = 8;                       /* ERROR_NOT_ENOUGH_MEMORY */
    return id;
}
EXPORT uint32_t RegisterWindowMessage(const char *lpString) { return register_message(lpString, 0); }
EXPORT uint32_t RegisterWindowMessageW(const uint16_t *lpString) { return register_message(lpString, 1); }

/* ---- per-window values and window procedures ------------------------------------------------ */
#define MAX_WINVALS 512
static pthread_mutex_t g_win_lock = PTHREAD_MUTEX_INITIALIZER;
static struct { void *hwnd; int index; intptr_t value; } g_win[MAX_WINVALS];
static int g_win_count;

static int win_find(void *hwnd, int index)
{
    for (int i = 0; i < g_win_count; i++)
        if (g_win[i].hwnd == hwnd && g_win[i].index == index) return i;
    return -1;
}

/* dwNewLong is pointer-sized for GWL_WNDPROC (delegate / IntPtr); other callers pass a C# int. */
EXPORT intptr_t SetWindowLong(void *hWnd, int nIndex, intptr_t dwNewLong)
{
    intptr_t old = 0;
    if (nIndex != GWL_WNDPROC) dwNewLong = (int32_t)dwNewLong;
    pthread_mutex_lock(&g_win_lock);
    int i = win_find(hWnd, nIndex);
    if (i < 0 && g_win_count < MAX_WINVALS) {
        i = g_win_count++;
        g_win[i].hwnd = hWnd; g_win[i].index = nIndex; g_win[i].value = 0;
    }
    if (i >= 0) { old = g_win[i].value; g_win[i].value = dwNewLong; }
    pthread_mutex_unlock(&g_win_lock);
    errno = 0;
    return old;
}

EXPORT intptr_t GetWindowLong(void *hWnd, int nIndex)
{
    pthread_mutex_lock(&g_win_lock);
    int i = win_find(hWnd, nIndex);
    intptr_t v = i >= 0 ? g_win[i].value : 0;
    pthread_mutex_unlock(&g_win_lock);
    errno = 0;
    return v;
}

/* Procedures of hWnd, or of every window for HWND_BROADCAST. */
static int procs_of(void *hWnd, void **hwnds, WNDPROC *procs, int max)
{
    int n = 0;
    pthread_mutex_lock(&g_win_lock);
    for (int i = 0; i < g_win_count && n < max; i++)
        if (g_win[i].index == GWL_WNDPROC && g_win[i].value && (hWnd == HWND_BROADCAST || g_win[i].hwnd == hWnd)) {
            hwnds[n] = g_win[i].hwnd;
            procs[n++] = (WNDPROC)g_win[i].value;
        }
    pthread_mutex_unlock(&g_win_lock);
    return n;
}

static pthread_mutex_t g_dispatch_lock;       /* recursive: a procedure may post from inside */
static pthread_once_t g_dispatch_once = PTHREAD_ONCE_INIT;
static void dispatch_init(void)
{
    pthread_mutexattr_t a;
    pthread_mutexattr_init(&a);
    pthread_mutexattr_settype(&a, PTHREAD_MUTEX_RECURSIVE);
    pthread_mutex_init(&g_dispatch_lock, &a);
}

static int deliver(void *hWnd, uint32_t msg, intptr_t w, intptr_t l, intptr_t *result, int serialize)
{
    void *hwnds[64];
    WNDPROC procs[64];
    int n = procs_of(hWnd, hwnds, procs, 64);
    if (serialize) { pthread_once(&g_dispatch_once, dispatch_init); pthread_mutex_lock(&g_dispatch_lock); }
    for (int i = 0; i < n; i++) {
        intptr_t r = procs[i](hwnds[i], msg, w, l);
        if (result) *result = r;
    }
    if (serialize) pthread_mutex_unlock(&g_dispatch_lock);
    return n;
}

/* For the engine: call every installed window procedure with one message; returns how many. */
EXPORT int coredll_post(uint32_t msg, intptr_t wParam, intptr_t lParam)
{
    return deliver(HWND_BROADCAST, msg, wParam, lParam, NULL, 1);
}

/* PostMessage: queued, delivered later by one delivery thread. */
#define POSTQ 256
static pthread_mutex_t g_post_lock = PTHREAD_MUTEX_INITIALIZER;
static pthread_cond_t g_post_cond = PTHREAD_COND_INITIALIZER;
static struct { void *hwnd; uint32_t msg; intptr_t w, l; } g_postq[POSTQ];
static int g_post_head, g_post_count, g_post_thread;

static void *post_thread(void *arg)
{
    for (;;) {
        pthread_mutex_lock(&g_post_lock);
        while (!g_post_count) pthread_cond_wait(&g_post_cond, &g_post_lock);
        __typeof__(g_postq[0]) m = g_postq[g_post_head];
        g_post_head = (g_post_head + 1) % POSTQ;
        g_post_count--;
        pthread_mutex_unlock(&g_post_lock);
        deliver(m.hwnd, m.msg, m.w, m.l, NULL, 1);
    }
    return NULL;
}

EXPORT int PostMessage(void *hWnd, uint32_t Msg, intptr_t wParam, intptr_t lParam)
{
    void *h[1];
    WNDPROC p[1];
    if (!procs_of(hWnd, h, p, 1)) return 0;
    int ok = 0;
    pthread_mutex_lock(&g_post_lock);
    if (!g_post_thread) {
        pthread_t t;
        if (!pthread_create(&t, NULL, post_thread, NULL)) { pthread_detach(t); g_post_thread = 1; }
    }
    if (g_post_thread && g_post_count < POSTQ) {
        int i = (g_post_head + g_post_count++) % POSTQ;
        g_postq[i].hwnd = hWnd; g_postq[i].msg = Msg; g_postq[i].w = wParam; g_postq[i].l = lParam;
        pthread_cond_signal(&g_post_cond);
        ok = 1;
    }
    pthread_mutex_unlock(&g_post_lock);
    return ok;
}

EXPORT intptr_t CallWindowProc(void *lpPrevWndFunc, void *hWnd, uint32_t Msg, intptr_t w, intptr_t l)
{ return 0; }

/* No other top-level windows exist (no task bar, no explorer). */
EXPORT void *FindWindowW(const void *lpClassName, const void *lpWindowName) { return NULL; }
EXPORT int ShowWindow(void *hWnd, int nCmdShow) { return 0; }
EXPORT void *LoadCursor(void *hInstance, intptr_t lpCursorName) { return (void *)(uintptr_t)((uint16_t)lpCursorName | 0x10000); }
static void *g_cursor;
EXPORT void *SetCursor(void *hCursor) { void *old = g_cursor; g_cursor = hCursor; return old; }

/* ---- time, disk ----------------------------------------------------------------------------- */
EXPORT int GetDiskFreeSpaceEx(const void *lpDirectoryName, uint64_t *lpFreeBytesAvailableToCaller,
                              uint64_t *lpTotalNumberOfBytes, uint64_t *lpTotalNumberOfFreeBytes)
{
    char path[1024];
    struct statvfs s;
    str_in(lpDirectoryName, path, sizeof path, 0);
    for (char *p = path; *p; p++) if (*p == '\\') *p = '/';
    if (!path[0]) strcpy(path, "/");
    if (statvfs(path, &s)) { errno = 3; return 0; }           /* ERROR_PATH_NOT_FOUND */
    if (lpFreeBytesAvailableToCaller) *lpFreeBytesAvailableToCaller = (uint64_t)s.f_bavail * s.f_frsize;
    if (lpTotalNumberOfBytes) *lpTotalNumberOfBytes = (uint64_t)s.f_blocks * s.f_frsize;
    if (lpTotalNumberOfFreeBytes) *lpTotalNumberOfFreeBytes = (uint64_t)s.f_bfree * s.f_frsize;
    return 1;
}

/* ---- waitable handles: events, message queues, power notifications --------------------------- */
enum { H_FREE, H_EVENT, H_QUEUE, H_NOTIFY };
#define MAX_HANDLES 256
typedef struct {
    int kind, refs, manual, signaled;
    unsigned pulses;
    char name[128];
    pthread_cond_t cv;
    unsigned char *q;                         /* queue: maxmsgs slots of (4-byte length + msgsize) */
    uint32_t msgsize, maxmsgs, head, count;
} HOBJ;
static pthread_mutex_t g_h_lock = PTHREAD_MUTEX_INITIALIZER;
static HOBJ g_h[MAX_HANDLES];

#define H2I(h) ((int)(((uintptr_t)(h) - 0x4000) / 4))
#define I2H(i) ((void *)(uintptr_t)(0x4000 + (i) * 4))

static HOBJ *h_get(void *h)                  /* call with g_h_lock held */
{
    uintptr_t v = (uintptr_t)h;
    if (v < 0x4000 || (v & 3) || H2I(h) >= MAX_HANDLES || g_h[H2I(h)].kind == H_FREE) return NULL;
    return &g_h[H2I(h)];
}

static void *h_new(int kind, const char *name)   /* call with g_h_lock held; shares named objects */
{
    if (name && name[0])
        for (int i = 0; i < MAX_HANDLES; i++)
            if (g_h[i].kind == kind && !strcmp(g_h[i].name, name)) { g_h[i].refs++; errno = 183; return I2H(i); }
    for (int i = 0; i < MAX_HANDLES; i++)
        if (g_h[i].kind == H_FREE) {
            HOBJ *o = &g_h[i];
            free(o->q);
            memset(o, 0, sizeof *o);
            o->kind = kind;
            o->refs = 1;
            snprintf(o->name, sizeof o->name, "%s", name ? name : "");
            cond_init(&o->cv);
            errno = 0;
            return I2H(i);
        }
    errno = 4;                                /* ERROR_TOO_MANY_OPEN_FILES */
    return NULL;
}

EXPORT void *CreateEvent(void *lpEventAttributes, int bManualReset, int bInitialState, const void *lpName)
{
    char name[128];
    str_in(lpName, name, sizeof name, 0);
    pthread_mutex_lock(&g_h_lock);
    void *h = h_new(H_EVENT, name);
    HOBJ *o = h_get(h);
    if (o && o->refs == 1) { o->manual = bManualReset; o->signaled = bInitialState; }
    pthread_mutex_unlock(&g_h_lock);
    return h;
}

EXPORT int EventModify(void *hEvent, int func)   /* EVENT_PULSE 1, EVENT_RESET 2, EVENT_SET 3 */
{
    pthread_mutex_lock(&g_h_lock);
    HOBJ *o = h_get(hEvent);
    int ok = o && o->kind == H_EVENT && func >= 1 && func <= 3;
    if (ok) {
        if (func == 2) o->signaled = 0;
        else {
            if (func == 1) o->pulses++;     /* pulse: releases the current waiters only */
            else o->signaled = 1;
            pthread_cond_broadcast(&o->cv);
        }
    }
    pthread_mutex_unlock(&g_h_lock);
    if (!ok) errno = 6;                       /* ERROR_INVALID_HANDLE */
    return ok;
}

EXPORT int CloseHandle(void *hObject)
{
    pthread_mutex_lock(&g_h_lock);
    HOBJ *o = h_get(hObject);
    if (o && --o->refs <= 0) { o->kind = H_FREE; o->name[0] = 0; pthread_cond_broadcast(&o->cv); }
    pthread_mutex_unlock(&g_h_lock);
    if (!o) errno = 6;
    return o != NULL;
}

static int h_ready(HOBJ *o) { return o->kind == H_EVENT ? o->signaled : o->kind == H_QUEUE ? o->count > 0 : 0; }

/* Waits with g_h_lock held; returns 1 when o became ready (or was pulsed), 0 on timeout or close. */
static int h_wait(HOBJ *o, int ms)
{
    struct timespec t = deadline(ms < 0 ? 0 : ms);
    int kind = o->kind;
    unsigned pulses = o->pulses;
    while (o->kind == kind && !h_ready(o) && o->pulses == pulses) {
        if (ms < 0) pthread_cond_wait(&o->cv, &g_h_lock);
        else if (pthread_cond_timedwait(&o->cv, &g_h_lock, &t) == ETIMEDOUT) break;
    }
    return o->kind == kind && (h_ready(o) || o->pulses != pulses);
}

EXPORT uint32_t WaitForSingleObject(void *hHandle, int dwMilliseconds)
{
    uint32_t r;
    pthread_mutex_lock(&g_h_lock);
    HOBJ *o = h_get(hHandle);
    if (!o) { errno = 6; r = WAIT_FAILED; }
    else {
        r = h_wait(o, dwMilliseconds) ? WAIT_OBJECT_0 : WAIT_TIMEOUT;
        if (r == WAIT_OBJECT_0 && o->kind == H_EVENT && !o->manual) o->signaled = 0;
    }
    pthread_mutex_unlock(&g_h_lock);
    return r;
}

typedef struct { uint32_t dwSize, dwFlags, dwMaxMessages, cbMaxMessage; int32_t bReadAccess; } MSGQUEUEOPTIONS;

EXPORT void *CreateMsgQueue(const void *lpszName, const MSGQUEUEOPTIONS *lpOptions)
{
    char name[128];
    str_in(lpszName, name, sizeof name, 0);
    pthread_mutex_lock(&g_h_lock);
    void *h = h_new(H_QUEUE, name);
    HOBJ *o = h_get(h);
    if (o && !o->q) {
        o->maxmsgs = lpOptions && lpOptions->dwMaxMessages ? lpOptions->dwMaxMessages : 16;
        o->msgsize = lpOptions && lpOptions->cbMaxMessage ? lpOptions->cbMaxMessage : 256;
        o->q = calloc(o->maxmsgs, 4 + o->msgsize);
    }
    pthread_mutex_unlock(&g_h_lock);
    return h;
}

EXPORT int ReadMsgQueue(void *hMsgQ, void *lpBuffer, uint32_t cbBufferSize, uint32_t *lpNumberOfBytesRead,
                        int dwTimeout, uint32_t *pdwFlags)
{
    int ok = 0;
    pthread_mutex_lock(&g_h_lock);
    HOBJ *o = h_get(hMsgQ);
    if (!o || o->kind != H_QUEUE) errno = 6;
    else if (!h_wait(o, dwTimeout)) errno = ERROR_TIMEOUT;
    else {
        unsigned char *slot = o->q + (size_t)o->head * (4 + o->msgsize);
        uint32_t len;
        memcpy(&len, slot, 4);
        if (len > cbBufferSize) errno = 122;  /* ERROR_INSUFFICIENT_BUFFER */
        else {
            if (lpBuffer) memcpy(lpBuffer, slot + 4, len);
            if (lpNumberOfBytesRead) *lpNumberOfBytesRead = len;
            if (pdwFlags) *pdwFlags = 0;
            o->head = (o->head + 1) % o->maxmsgs;
            o->count--;
            ok = 1;
        }
    }
    pthread_mutex_unlock(&g_h_lock);
    return ok;
}

/* Nothing changes power state here, so the queue gets no notifications. */
EXPORT void *RequestPowerNotifications(void *hMsgQ, uint32_t Flags)
{
    pthread_mutex_lock(&g_h_lock);
    void *h = h_get(hMsgQ) ? h_new(H_NOTIFY, NULL) : NULL;
    pthread_mutex_unlock(&g_h_lock);
    if (!h) errno = 6;
    return h;
}

/* ---- misc system ---------------------------------------------------------------------------- */
EXPORT int RegFlushKey(void *hKey) { return 0; }
EXPORT void TouchCalibrate(void) { fprintf(stderr, "coredll: TouchCalibrate (nothing to calibrate)\n"); }

