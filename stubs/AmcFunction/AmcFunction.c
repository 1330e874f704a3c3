/*
 * AmcFunction.c - stand-in for the instrument's measurement engine ("AmcFunction", the device),
 * built to libAmcFunction.so. Entry points: those of src/Welvirix/DFuncs.cs.
 * A plain stand-in, not a rebuilt instrument: it keeps per-area state (E_FUNCTION_AREA, 7 areas) and
 * makes readings from it, in base units (UserToBaseUnits/BaseToUserUnits are the identity):
 *  - measured value: a steady value inside the area's full scale plus a little noise (a READING
 *    command pins it), filtered, then zero, offset, flow (square root), scaling and tare as their settings say;
 *  - sourced value: the output set by AmcSetOutput (channel 0 = IDX_VALUE), nudges, or the running
 *    process (span check, % step, defined step, ramp) advancing with time.
 * Every Amc*Set value comes back from its Amc*Get; AmcSetScalingData refuses (-1) a pair with X1 == X2.
 * Battery, sensor, version, cal date and DUCI answers are plain plausible values.
 * Calibration: one cal range per function (its full scale); AmcSetCalMode(a, type, range) is for the function
 * and direction running in area a and refuses a range the function doesn't have; each point is set
 * (AmcSetCalpoint) and sampled (AmcStartCalSampling: the value applied at it plus a little noise); AmcAcceptCal
 * (in cal mode, every point set sampled, at least 2) makes them area a's cal data, kept in
 * /NANDFlash/AMC/CFiles/AmcData.Cal (text: one line per area, read at start); AmcEndCalMode alone leaves it.
 *
 * Notifications: like the real engine it gets the ids of GFormMessages' message names from coredll's
 * RegisterWindowMessageW and calls the window procedures installed with SetWindowLong(GWL_WNDPROC)
 * through coredll_post, one message at a time, from one engine thread (started by AmcCreate/AmcRun):
 *   AmcCreate               -> WM_MESG_AMCFUNCTION_STATUS(0, ADS_READY_TO_RUN)
 *   AmcSelectFunction(a..)  -> WM_MESG_AMCFUNCTION_STATUS(a, ADS_FUNCTION_CHANGING); after AmcRun also:
 *   AmcRun, and AmcRunFunction/AmcRestartFunction(a..) -> (CHANGING for these two, then ~1 s later)
 *                              WM_MESG_FUNCTION_RANGE_UPDATE(a, decimal places) if a has a function,
 *                              WM_MESG_AMCFUNCTION_STATUS(a, ADS_FUNCTION_READY)
 *   AmcRun                  -> also WM_MESG_SENSOR_CONNECTED(0, SENSOR_ID_P1): the P1 sensor built into the instrument
 *   every 500 ms, per area with a function and no hold: WM_MESG_NEW_READING(a, channel) for channel 0
 *                              (and 3 max, 4 min, 5 average while max/min is on)
 *   AmcZeroReading/AmcResetZero -> WM_MESG_SENSOR_STATUS / WM_MESG_SENSOR_RESET_STATUS(0 = successful, 0)
 *   AmcStartCalSampling     -> ~1 s later WM_MESG_CAL_SAMPLE_DONE(area, 0)
 *   process start/stop/end  -> WM_MESG_FUNCTION_PROCESS_UPDATE(a, 1/0)
 *   switch test toggles     -> WM_MESG_FUNCTION_SWITCH_TEST_UPDATE(a, 0x10 | 1 open / 0 closed), while the switch
 *                              test is on or documenting; AmcSetOperatingMode(1) -> (a, state) for each area
 *   AmcShutdown, AmcExit    -> nothing more: the engine thread stops and what was pending is dropped
 *   AmcCheckCalStatus(a)    -> WM_MESG_CAL_STATUS(a, 1): the area is calibrated
 *
 * Device events for tests and manual tries (sensor connect/disconnect, faults, remote requests,
 * battery critical, ...): one command per line, sent once, in order, by the engine thread:
 *   <MESSAGE_NAME> [w] [l]   e.g. "WM_MESG_SENSOR_DISCONNECTED 0 2" (TERPS; any registered name)
 *   sleep <ms>               wait before the next line
 *   DUCI <text>              text that AmcGetDuciString returns (e.g. before WM_MESG_MEMORY_CMD)
 *   TESTMSG <secs> <text>    text for AmcGetTestMessage;   CAPTION <area> <text>  for AmcGetCaption
 *   BATTERY <percent> <acline 0|1>   (percent -1: no battery fitted, on mains)
 *   READING <area> <value>  pins the measured value; READING <area> lets it go
 *   # comment
 * Inputs: AmcStubCommand(const char *line); AmcStubSendEvent(const char *name, int w, int l);
 * the file named by the environment variable AMC_STUB_EVENTS, read like `tail -f` (lines appended later
 * are sent too).
 * DUCI responses: TransmitResponse keeps what the program sends (and echoes it to stderr);
 * AmcStubTransmitted(char *buf, int size) returns it and clears it.
 *
 * Numbers as the C# side defines them (genie_missing_enums.cs, DViewData, BatteryStatusEx.cs):
 * E_FUNCTION_TYPE picks the full scale (mA, V, mV, pressure, other); E_IO_TYPE 0 measure, 1 source;
 * reading channels as E_DISPLAY_WINDOW_FIELD (0 main, 1 secondary, 2 range, 3 max, 4 min, 5 average,
 * 6 switch opened at, 7 switch closed at, 8 hysteresis); E_AMC_INDEX.IDX_VALUE 0; E_SOURCE_PROCESS_TYPE
 * 0 NULL, 1 NUDGE, 2 SPANCHECK, 3 PC_STEP, 4 DEFINED_STEP, 5 RAMP; E_SWITCH_TEST_STATE 0 Open, 1 Closed;
 * BatteryStatusEx: 22 ushort w-fields, then 7 short i-fields.
 */
#define _GNU_SOURCE
#pragma GCC diagnostic ignored "-Wunused-parameter"
#include <math.h>
#include <pthread.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <time.h>
#include <unistd.h>

extern uint32_t RegisterWindowMessageW(const void *lpString);      /* from libcoredll.so */
extern int coredll_post(uint32_t msg, intptr_t wParam, intptr_t lParam);

#define EXPORT __attribute__((visibility("default")))
#define NAREAS 7
#define NCH 16
#define NIDX 4
#define STRMAX 255                            /* callers pass StringBuilder(256) */

enum { ADS_READY_TO_RUN, ADS_FUNCTION_CHANGING, ADS_FUNCTION_READY, ADS_FULLSCALE_CHANGE, ADS_UNITS_CHANGE,
       ADS_FUNCTION_SHUTTING, ADS_FUNCTION_SHUT, ADS_FAILED_TO_OPEN_PERSISTENT_DATA_FILE, ADS_READY_TO_SHUTDOWN };
enum { P_NULL, P_NUDGE, P_SPANCHECK, P_PC_STEP, P_DEFINED_STEP, P_RAMP };
enum { CH_MAIN, CH_SECONDARY, CH_RANGE, CH_MAX, CH_MIN, CH_AVERAGE, CH_SW_OPEN, CH_SW_CLOSED, CH_SW_HYST };
enum { M_NEW_READING, M_STATUS, M_RANGE, M_CAL_DONE, M_PROCESS, M_SWITCH, M_ZERO, M_ZERO_RESET, M_COUNT };
static const char *g_msg_names[M_COUNT] = {
    "WM_MESG_NEW_READING", "WM_MESG_AMCFUNCTION_STATUS",
    "WM_MESG_FUNCTION_RANGE_UPDATE", "WM_MESG_CAL_SAMPLE_DONE", "WM_MESG_FUNCTION_PROCESS_UPDATE",
    "WM_MESG_FUNCTION_SWITCH_TEST_UPDATE", "WM_MESG_SENSOR_STATUS", "WM_MESG_SENSOR_RESET_STATUS" };

/* Full scale (measure / source), steady measured value, decimal places: by E_FUNCTION_TYPE kind. */
typedef struct { double lo, hi, slo, shi, steady; int dp; } RANGE;
static const RANGE R_MA = { -55, 55, 0, 24, 12.0, 3 }, R_V = { -30, 30, 0, 10, 10.0, 3 },
    R_MV = { -2000, 2000, 0, 2000, 100.0, 2 }, R_P = { -1, 20, -1, 20, 2.5, 4 }, R_OTHER = { 0, 100, 0, 100, 50.0, 2 };

static const RANGE *range_of(int f)
{
    switch (f) {
    case 1: case 47: return &R_MA;                               /* FUNCTION_MA, MA_24V */
    case 2: case 14: case 31: case 32: case 33: return &R_V;     /* VOLTS, V, VOLTS_10V/24V, V24 */
    case 3: case 20: case 29: case 30: return &R_MV;             /* MV, DFMV, MV_10V/24V */
    case 15: case 17: case 34 ... 46: case 52: return &R_P;      /* P1, IDOS, TERPS and their sums/diffs */
    default: return f > 0 ? &R_OTHER : &R_P;
    }
}

typedef struct { double lo, hi, size; int64_t dwell, travel; int repeat, set; } PDATA;

typedef struct {
    int func, dir, running, units, disp_res, utility, maxmin, maxmin_mode, switchtest, sw_state;
    int tare_on, offset_on, filter_on, flow_on, alarm_on, scaling_on, sealed, overshoot, alarm, tc;
    double lo, hi, steady, tare, offset, zero, band, alarm_lo, alarm_hi, sx1, sy1, sx2, sy2;
    double out[NCH], pin[NCH], held[NCH];
    int out_set[NCH], pin_set[NCH], dp;
    double filt, max, min, sum, sw_open, sw_closed;
    long n;
    double nudge[NIDX];
    int nudge_set[NIDX];
    PDATA span[NIDX], pcstep[NIDX], defstep[NIDX], ramp[NIDX];
    int active, proc_running;
    double proc_t0;
    char caption[64];
} AREA;

typedef struct { int d, m, y; } DATE;
typedef struct { int func, dir, range, n; DATE date; double applied[8], measured[8]; } CALDATA;   /* accepted cal */

static pthread_mutex_t g_lock = PTHREAD_MUTEX_INITIALIZER;
static pthread_once_t g_once = PTHREAD_ONCE_INIT;
static AREA g_area[NAREAS];
static int g_run, g_hold, g_engine, g_quit, g_serial = 612001, g_assy, g_backlight = 80;
static int g_opmode, g_ext_sensor, g_area_of_use, g_usb_mode, g_suppress;
static int g_calmode, g_cal_area, g_cal_type, g_cal_range, g_batt = 85, g_acline, g_test_secs;
static int g_nobatt;                          /* no battery fitted (BATTERY -1 1): on mains only */
static int g_cal_pt, g_cal_set, g_cal_sampled;   /* point being sampled, points set / sampled (bit masks) */
static double g_calpoint[8], g_calsample[8], g_time_delta;
static DATE g_last_cal, g_cal_due;
static CALDATA g_cal[NAREAS];
static char g_duci[256], g_testmsg[256], g_appver[64] = "DK0455 V1.00.00", g_ri[64];
static uint32_t g_ids[M_COUNT];
static double g_ev_wait;
static long g_ev_offset;
static unsigned g_rand = 12345;

#define Q 256
static struct { uint32_t id; int w, l; double due; } g_q[Q];   /* pending messages, in sending order */
static int g_qcount;

static void lock(void) { pthread_mutex_lock(&g_lock); }
static void unlock(void) { pthread_mutex_unlock(&g_lock); }
static double now_s(void) { struct timespec t; clock_gettime(CLOCK_MONOTONIC, &t); return t.tv_sec + t.tv_nsec * 1e-9; }
static double clampd(double v, double lo, double hi) { return v < lo ? lo : v > hi ? hi : v; }
static int put(char *dst, const char *s) { if (dst) snprintf(dst, STRMAX + 1, "%s", s ? s : ""); return 0; }

static uint32_t reg(const char *name)         /* RegisterWindowMessageW with a UTF-16 copy of name */
{
    uint16_t w[128];
    int i;
    for (i = 0; name[i] && i < 127; i++) w[i] = (unsigned char)name[i];
    w[i] = 0;
    return RegisterWindowMessageW(w);
}

static void send_id(uint32_t id, int w, int l, int delay_ms)   /* with g_lock held */
{
    if (!id || g_qcount >= Q) return;
    int i = g_qcount++;
    g_q[i].id = id; g_q[i].w = w; g_q[i].l = l; g_q[i].due = now_s() + delay_ms / 1000.0;
}
static void send(int m, int w, int l, int delay_ms) { if (!g_ids[m]) g_ids[m] = reg(g_msg_names[m]); send_id(g_ids[m], w, l, delay_ms); }

static DATE date_from(time_t t) { struct tm tm; localtime_r(&t, &tm); return (DATE){ tm.tm_mday, tm.tm_mon + 1, tm.tm_year + 1900 }; }

static void area_reset(AREA *A)               /* a new function was selected */
{
    const RANGE *r = range_of(A->func);
    A->lo = A->dir ? r->slo : r->lo; A->hi = A->dir ? r->shi : r->hi; A->steady = r->steady; A->dp = r->dp;
    memset(A->out, 0, sizeof A->out); memset(A->out_set, 0, sizeof A->out_set);
    memset(A->pin_set, 0, sizeof A->pin_set);
    A->out[0] = clampd(0, A->lo, A->hi);
    A->filt = A->steady;
    A->proc_running = 0; A->n = 0; A->sw_state = 1; A->sw_open = A->sw_closed = 0; A->alarm = 0;
}

static void cal_load(void);

static void init(void)
{
    for (int a = 0; a < NAREAS; a++) {
        AREA *A = &g_area[a];
        area_reset(A);
        A->band = 1; A->tc = 2; A->alarm_lo = A->lo; A->alarm_hi = A->hi;
        A->sx1 = A->sy1 = 0; A->sx2 = A->sy2 = 1;
        A->active = P_NUDGE;
    }
    time_t t = time(NULL) - 30 * 86400;
    g_last_cal = date_from(t);
    g_cal_due = date_from(t + 365 * 86400);
    cal_load();
}
static void init_once(void) { pthread_once(&g_once, init); }

/* ---- readings ------------------------------------------------------------------------------- */
static PDATA *pd(PDATA *p, int idx) { return (idx >= 0 && idx < NIDX && p[idx].set) ? &p[idx] : &p[0]; }

/* Value of the running process t seconds after it started; *done when a one-shot process ended. */
static double proc_value(AREA *A, double t, int *done)
{
    PDATA *p;
    *done = 0;
    if (A->active == P_RAMP) {
        p = &A->ramp[0];
        double tr = p->travel > 0 ? p->travel : 1, dw = p->dwell > 0 ? p->dwell : 0, u = fmod(t, 2 * (tr + dw));
        if (!p->repeat && t >= tr + dw) { *done = 1; return p->hi; }
        if (u < tr) return p->lo + (p->hi - p->lo) * u / tr;
        if (u < tr + dw) return p->hi;
        if (u < 2 * tr + dw) return p->hi - (p->hi - p->lo) * (u - tr - dw) / tr;
        return p->lo;
    }
    if (A->active == P_SPANCHECK) {
        p = &A->span[0];
        return ((long)(t / (p->dwell > 0 ? p->dwell : 1)) % 2) ? p->hi : p->lo;
    }
    if (A->active == P_PC_STEP || A->active == P_DEFINED_STEP) { /* up to hi, back down to lo */
        p = A->active == P_PC_STEP ? &A->pcstep[0] : &A->defstep[0];
        double span = p->hi - p->lo, step = A->active == P_PC_STEP ? p->size / 100 * span : p->size;
        if (step <= 0 || step > fabs(span)) step = fabs(span) > 0 ? fabs(span) : 1;
        long n = (long)ceil(fabs(span) / step - 1e-9), k = (long)(t / (p->dwell > 0 ? p->dwell : 1));
        if (n < 1) n = 1;
        if (!p->repeat && k >= 2 * n) { *done = 1; return p->lo; }
        long lvl = k % (2 * n);
        if (lvl > n) lvl = 2 * n - lvl;
        double v = p->lo + (span >= 0 ? 1 : -1) * lvl * step;
        return span >= 0 ? fmin(v, p->hi) : fmax(v, p->hi);
    }
    *done = 1;
    return A->out[0];
}

static double raw_value(AREA *A)              /* before corrections */
{
    if (A->pin_set[0]) return A->pin[0];
    if (A->dir) {
        int done;
        return A->proc_running ? clampd(proc_value(A, now_s() - A->proc_t0, &done), A->lo, A->hi) : A->out[0];
    }
    return A->filt;
}

static double main_value(AREA *A)
{
    double v = raw_value(A), span = A->hi - A->lo;
    if (A->dir) return v;
    v -= A->zero;
    if (A->offset_on) v -= A->offset;
    if (A->flow_on && span > 0) v = A->lo + sqrt(fmax(0, (v - A->lo) / span)) * span;
    if (A->scaling_on && A->sx2 != A->sx1) v = A->sy1 + (v - A->sx1) * (A->sy2 - A->sy1) / (A->sx2 - A->sx1);
    if (A->tare_on) v -= A->tare;
    return v;
}

static double channel_value(AREA *A, int ch)
{
    double v = main_value(A);
    if (ch <= 0 || ch >= NCH) return v;
    if (A->dir && A->out_set[ch]) return A->out[ch];
    switch (ch) {
    case CH_RANGE: return A->hi;
    case CH_MAX: return A->n ? A->max : v;
    case CH_MIN: return A->n ? A->min : v;
    case CH_AVERAGE: return A->n ? A->sum / A->n : v;
    case CH_SW_OPEN: return A->sw_open;
    case CH_SW_CLOSED: return A->sw_closed;
    case CH_SW_HYST: return A->sw_open - A->sw_closed;
    default: return v;
    }
}

static int channel_state(AREA *A)             /* E_CHANNEL_STATE of the raw value */
{
    double r = raw_value(A), eps = (A->hi - A->lo) * 1e-9;
    return r > A->hi + eps ? 1 : r < A->lo - eps ? 2 : 0;
}

static void tick_area(AREA *A, int a, double dt)   /* every 500 ms, g_lock held */
{
    double span = A->hi - A->lo, t = now_s();
    if (!A->dir) {
        g_rand = g_rand * 1103515245u + 12345u;
        double noise = span * (3e-4 * sin(t * 0.7 + a) + 2e-4 * ((g_rand >> 16 & 0x7FFF) / 16383.5 - 1));
        double raw = A->steady + noise;
        if (A->filter_on && fabs(raw - A->filt) <= A->band / 100 * span) A->filt += (raw - A->filt) * dt / (A->tc + dt);
        else A->filt = raw;
    } else if (A->proc_running) {
        int done;
        double v = clampd(proc_value(A, t - A->proc_t0, &done), A->lo, A->hi);
        if (done) { A->out[0] = v; A->proc_running = 0; send(M_PROCESS, a, 0, 0); }
    }
    double v = main_value(A);
    if (A->maxmin) {
        if (!A->n || v > A->max) A->max = v;
        if (!A->n || v < A->min) A->min = v;
        A->sum += v; A->n++;
    }
    if (A->alarm_on) A->alarm = v < A->alarm_lo ? 1 : v > A->alarm_hi ? 2 : 0;
    if (A->switchtest || g_opmode == 1) {    /* switch opens above 60 % of span, closes below 50 % (0x10: an event) */
        if (A->sw_state == 1 && v > A->lo + 0.6 * span) { A->sw_state = 0; A->sw_open = v; send(M_SWITCH, a, 0x11, 0); }
        else if (A->sw_state == 0 && v < A->lo + 0.5 * span) { A->sw_state = 1; A->sw_closed = v; send(M_SWITCH, a, 0x10, 0); }
    }
}

/* ---- device events -------------------------------------------------------------------------- */
static const char *after_word(const char *t) { int m = 0; sscanf(t, "%*s %n", &m); return t + m; }

static void command(const char *line)         /* g_lock held */
{
    char name[128] = "", text[256] = "";
    int n = 0;
    double x = 0, y = 0;
    if (sscanf(line, " %127s %n", name, &n) < 1 || name[0] == '#') return;
    snprintf(text, sizeof text, "%s", line + n);
    text[strcspn(text, "\r\n")] = 0;
    int got = sscanf(text, "%lf %lf", &x, &y);
    if (!strcmp(name, "sleep")) g_ev_wait = now_s() + x / 1000;
    else if (!strcmp(name, "DUCI")) put(g_duci, text);
    else if (!strcmp(name, "TESTMSG")) { g_test_secs = (int)x; put(g_testmsg, after_word(text)); }
    else if (!strcmp(name, "CAPTION") && x >= 0 && x < NAREAS) snprintf(g_area[(int)x].caption, 64, "%s", after_word(text));
    else if (!strcmp(name, "BATTERY")) { g_nobatt = x < 0; g_batt = (int)clampd(x, 0, 100); g_acline = y != 0; }
    else if (!strcmp(name, "READING") && x >= 0 && x < NAREAS) { g_area[(int)x].pin[0] = y; g_area[(int)x].pin_set[0] = got > 1; }
    else send_id(reg(name), (int)x, (int)y, 0);
}

static void poll_events_file(void)            /* g_lock held */
{
    const char *path = getenv("AMC_STUB_EVENTS");
    char line[512];
    if (!path || !*path || now_s() < g_ev_wait) return;
    FILE *f = fopen(path, "r");
    if (!f) return;
    if (fseek(f, g_ev_offset, SEEK_SET) == 0)
        while (now_s() >= g_ev_wait && fgets(line, sizeof line, f) && strchr(line, '\n')) {
            g_ev_offset = ftell(f);
            command(line);
        }
    fclose(f);
}

/* ---- the engine thread ---------------------------------------------------------------------- */
static void *engine(void *arg)
{
    double last = now_s();
    for (;;) {
        struct { uint32_t id; int w, l; } out[Q];
        int n = 0;
        double t = now_s();
        lock();
        if (g_quit) { g_engine = 0; unlock(); break; }
        if (t - last >= 0.5) {
            for (int a = 0; a < NAREAS; a++) {
                AREA *A = &g_area[a];
                if (!A->running) continue;
                tick_area(A, a, t - last);
                if (g_hold) continue;
                send(M_NEW_READING, a, CH_MAIN, 0);
                if (A->maxmin) { send(M_NEW_READING, a, CH_MAX, 0); send(M_NEW_READING, a, CH_MIN, 0); send(M_NEW_READING, a, CH_AVERAGE, 0); }
            }
            last = t;
        }
        poll_events_file();
        int keep = 0;
        for (int i = 0; i < g_qcount; i++)   /* due ones go out in sending order, the rest wait */
            if (g_q[i].due <= t) { out[n].id = g_q[i].id; out[n].w = g_q[i].w; out[n++].l = g_q[i].l; }
            else g_q[keep++] = g_q[i];
        g_qcount = keep;
        unlock();
        for (int i = 0; i < n; i++) coredll_post(out[i].id, out[i].w, out[i].l);   /* no lock held */
        usleep(50000);
    }
    return NULL;
}

static void start_engine(void)                /* g_lock held */
{
    pthread_t t;
    g_quit = 0;
    if (!g_engine && !pthread_create(&t, NULL, engine, NULL)) { pthread_detach(t); g_engine = 1; }
}

EXPORT int AmcStubSendEvent(const char *name, int w, int l)
{
    init_once(); lock();
    uint32_t id = name && *name ? reg(name) : 0;
    send_id(id, w, l, 0);
    start_engine(); unlock();
    return (int)id;
}
EXPORT int AmcStubCommand(const char *line) { init_once(); lock(); if (line) command(line); start_engine(); unlock(); return 0; }

/* ---- life cycle and functions --------------------------------------------------------------- */
#define AREA_FN(decl, ...) EXPORT int decl { if ((unsigned)a >= NAREAS) return -1; init_once(); lock(); AREA *A = &g_area[a]; (void)A; __VA_ARGS__; unlock(); return 0; }
#define GLOBAL_FN(decl, ...) EXPORT int decl { init_once(); lock(); __VA_ARGS__; unlock(); return 0; }

GLOBAL_FN(AmcCreate(void), { start_engine(); for (int m = 0; m < M_COUNT; m++) if (!g_ids[m]) g_ids[m] = reg(g_msg_names[m]); send(M_STATUS, 0, ADS_READY_TO_RUN, 0); })

static void function_ready(int a)             /* g_lock held */
{
    AREA *A = &g_area[a];
    A->running = A->func > 0;
    if (A->running) send(M_RANGE, a, A->dp, 1000);
    send(M_STATUS, a, ADS_FUNCTION_READY, 1000);
}

GLOBAL_FN(AmcRun(void), { start_engine(); g_run = 1; for (int a = 0; a < NAREAS; a++) if (g_area[a].func > 0) function_ready(a);
    send_id(reg("WM_MESG_SENSOR_CONNECTED"), 0, 0, 0); })   /* the instrument's own P1 sensor (E_SENSOR_ID 0) is found */
GLOBAL_FN(AmcExit(void), { g_quit = 1; g_run = 0; g_qcount = 0; })
GLOBAL_FN(AmcShutdown(void), {
    for (int a = 0; a < NAREAS; a++) g_area[a].running = 0;
    g_quit = 1; g_run = 0; g_qcount = 0; })

static void select_function(int a, int f, int dir)   /* g_lock held */
{
    AREA *A = &g_area[a];
    if (A->func != f || A->dir != (dir != 0)) { A->func = f; A->dir = dir != 0; area_reset(A); }
    send(M_STATUS, a, ADS_FUNCTION_CHANGING, 0);
}

AREA_FN(AmcSelectFunction(int a, int iFunc, int iDir), { select_function(a, iFunc, iDir); if (g_run) function_ready(a); })
AREA_FN(AmcRunFunction(int a, int iFunction, int iSourcing), { start_engine(); select_function(a, iFunction, iSourcing); function_ready(a); })
AREA_FN(AmcRestartFunction(int a), { select_function(a, A->func, A->dir); function_ready(a); })
AREA_FN(AmcIgnoreFault(int a), {})
GLOBAL_FN(AmcSetOperatingMode(int mode), { g_opmode = mode;          /* documenting (1): the switch states are reported */
    for (int a = 0; a < NAREAS; a++) if (mode == 1 && g_area[a].func) send(M_SWITCH, a, !g_area[a].sw_state, 0); })
GLOBAL_FN(AmcSetExtSensorType(int type), g_ext_sensor = type)

EXPORT int AmcGetReading(int a, int ch, double *v)
{
    if ((unsigned)a >= NAREAS || !v) return 3;   /* CHANNEL_NO_OUTPUT */
    init_once(); lock();
    AREA *A = &g_area[a];
    *v = g_hold && ch >= 0 && ch < NCH ? A->held[ch] : channel_value(A, ch);
    int st = A->func > 0 ? channel_state(A) : (A->dir ? 3 : 4);
    unlock();
    return st;
}
AREA_FN(AmcGetSwitchTestReading(int a, int ch, double *v), { if (v) *v = ch == 0 ? A->sw_open : A->sw_closed; })
AREA_FN(AmcSetUnits(int a, int u), A->units = u)
AREA_FN(AmcZeroReading(int a), { A->zero = raw_value(A); send(M_ZERO, 0, 0, 500); })    /* ZERO_SUCCESSFUL */
AREA_FN(AmcResetZero(int a), { A->zero = 0; send(M_ZERO_RESET, 0, 0, 500); })          /* RESET_ZERO_SUCCESSFUL */

/* process settings (tare, offset, filter, flow, alarm, scaling) */
AREA_FN(AmcSetTareOn(int a, int s), A->tare_on = s)
AREA_FN(AmcSetTareData(int a, double v), A->tare = v)
AREA_FN(AmcSetOffsetOn(int a, int s), A->offset_on = s)
AREA_FN(AmcSetOffsetData(int a, double v), A->offset = v)
AREA_FN(AmcSetFilterOn(int a, int s), A->filter_on = s)
AREA_FN(AmcSetFilterData(int a, double band, int tc), { A->band = band; A->tc = tc > 0 ? tc : 0; })
AREA_FN(AmcSetFlowOn(int a, int s), A->flow_on = s)
AREA_FN(AmcSetAlarmOn(int a, int s), { A->alarm_on = s; if (!s) A->alarm = 0; })
AREA_FN(AmcSetAlarmData(int a, double lo, double hi), { A->alarm_lo = lo; A->alarm_hi = hi; })
AREA_FN(AmcResetAlarm(int a), A->alarm = 0)
AREA_FN(AmcSetScalingOn(int a, int s), A->scaling_on = s)
EXPORT int AmcSetScalingData(int a, double x1, double y1, double x2, double y2)   /* a pair with x1 == x2 is refused */
{
    if ((unsigned)a >= NAREAS || x1 == x2) return -1;
    init_once(); lock(); AREA *A = &g_area[a]; A->sx1 = x1; A->sy1 = y1; A->sx2 = x2; A->sy2 = y2; unlock();
    return 0;
}
AREA_FN(AmcResetTolerance(int a), {})
AREA_FN(AmcCheckCalStatus(int a), send_id(reg("WM_MESG_CAL_STATUS"), a, 1, 0))   /* 1: the area is calibrated */
AREA_FN(AmcResendProcessValues(int a), {})
AREA_FN(AmcSetDisplayResolution(int a, int digits), A->disp_res = digits)
AREA_FN(AmcSetOvershootSuppression(int a, int s), A->overshoot = s)
AREA_FN(AmcSetSealedGauge(int a, int s), A->sealed = s)
AREA_FN(AmcGetParameter(int a, int idx, double *v, int copy), {  /* E_FFB_PARAMETER_INDEX: URV, LRV, mA, PV, %range */
    double pv = main_value(A), pc = A->hi > A->lo ? (pv - A->lo) / (A->hi - A->lo) : 0;
    if (v) *v = idx == 0 ? A->hi : idx == 1 ? A->lo : idx == 2 ? 4 + 16 * pc : idx == 3 ? pv : idx == 4 ? 100 * pc : 0; })

/* utilities */
AREA_FN(AmcSetMaxMin(int a, int s), { if (s && !A->maxmin) { A->n = 0; A->sum = 0; } A->maxmin = s; })
AREA_FN(AmcResetMaxMin(int a), { A->n = 0; A->sum = 0; })
AREA_FN(AmcSetMaxMinMode(int a, int m), A->maxmin_mode = m)
AREA_FN(AmcSetSwitchTest(int a, int s), { if (s && !A->switchtest) { A->sw_state = 1; A->sw_open = A->sw_closed = 0; } A->switchtest = s; })
AREA_FN(AmcGetUtility(int a, int *s), { if (s) *s = A->utility; })

EXPORT int AmcSetHold(int s)
{
    init_once(); lock();
    if (s && !g_hold)
        for (int a = 0; a < NAREAS; a++)
            for (int ch = 0; ch < NCH; ch++) g_area[a].held[ch] = channel_value(&g_area[a], ch);
    g_hold = s != 0;
    unlock();
    return 0;
}
GLOBAL_FN(AmcClearHold(void), g_hold = 0)

/* ---- outputs and source processes ----------------------------------------------------------- */
AREA_FN(AmcSetOutput(int a, int ch, double v), {
    if (ch == 0) A->out[0] = clampd(v, A->lo, A->hi);
    else if (ch > 0 && ch < NCH) { A->out[ch] = v; A->out_set[ch] = 1; } })

static double nudge_step(AREA *A) { return A->nudge_set[0] && A->nudge[0] != 0 ? fabs(A->nudge[0]) : (A->hi - A->lo) / 100; }
AREA_FN(AmcSetpointNudgeUp(int a), A->out[0] = clampd(A->out[0] + nudge_step(A), A->lo, A->hi))
AREA_FN(AmcSetpointNudgeDown(int a), A->out[0] = clampd(A->out[0] - nudge_step(A), A->lo, A->hi))
AREA_FN(AmcSetNudgeData(int a, double v, int i), { if (i >= 0 && i < NIDX) { A->nudge[i] = v; A->nudge_set[i] = 1; } })
AREA_FN(AmcGetNudgeData(int a, double *v, int i), { if (v) *v = (i >= 0 && i < NIDX && A->nudge_set[i]) ? A->nudge[i] : A->nudge_set[0] ? A->nudge[0] : nudge_step(A); })

static void pset(PDATA *p, int i, double lo, double hi, int64_t dwell, int64_t travel, double size, int rep)
{
    if (i < 0 || i >= NIDX) return;
    p[i] = (PDATA){ lo, hi, size, dwell, travel, rep, 1 };
}
AREA_FN(AmcSetRampData(int a, double lo, double hi, int travel, int dwell, int rep, int i), pset(A->ramp, i, lo, hi, dwell, travel, 0, rep))
AREA_FN(AmcSetPCStepData(int a, double lo, double hi, int dwell, double size, int rep, int i), pset(A->pcstep, i, lo, hi, dwell, 0, size, rep))
AREA_FN(AmcSetDefStepData(int a, double lo, double hi, int dwell, double size, int rep, int i), pset(A->defstep, i, lo, hi, dwell, 0, size, rep))
AREA_FN(AmcSetSpanCheckData(int a, double lo, double hi, int dwell, int i), pset(A->span, i, lo, hi, dwell, 0, 0, 1))
AREA_FN(AmcGetSpanCheckData(int a, double *lo, double *hi, int64_t *dwell, int i), {
    PDATA *p = pd(A->span, i); *lo = p->lo; *hi = p->hi; *dwell = p->dwell; })
AREA_FN(AmcGetPCStepData(int a, double *lo, double *hi, int64_t *dwell, double *size, int *rep, int i), {
    PDATA *p = pd(A->pcstep, i); *lo = p->lo; *hi = p->hi; *dwell = p->dwell; *size = p->size; *rep = p->repeat; })
AREA_FN(AmcGetDefStepData(int a, double *lo, double *hi, int64_t *dwell, double *size, int *rep, int i), {
    PDATA *p = pd(A->defstep, i); *lo = p->lo; *hi = p->hi; *dwell = p->dwell; *size = p->size; *rep = p->repeat; })
AREA_FN(AmcGetRampData(int a, double *lo, double *hi, int64_t *travel, int64_t *dwell, int *rep, int i), {
    PDATA *p = pd(A->ramp, i); *lo = p->lo; *hi = p->hi; *travel = p->travel; *dwell = p->dwell; *rep = p->repeat; })

static void stop_process(AREA *A, int a)      /* g_lock held */
{
    if (!A->proc_running) return;
    A->out[0] = raw_value(A);
    A->proc_running = 0;
    send(M_PROCESS, a, 0, 0);
}
AREA_FN(AmcSetActiveProcess(int a, int p), { stop_process(A, a); A->active = p; })
AREA_FN(AmcRunActiveProcess(int a), {
    if (A->dir && A->active >= P_SPANCHECK && A->active <= P_RAMP) {
        stop_process(A, a);
        A->proc_running = 1; A->proc_t0 = now_s();
        send(M_PROCESS, a, 1, 0);
    } })
AREA_FN(AmcStopActiveProcess(int a), stop_process(A, a))

/* ---- ranges and resolution ------------------------------------------------------------------ */
EXPORT int AmcGetChannelFullScale(int f, int io, int ch, double *mn, double *mx)
{
    const RANGE *r = range_of(f);
    if (mn) *mn = io == 1 ? r->slo : r->lo;
    if (mx) *mx = io == 1 ? r->shi : r->hi;
    return 0;
}
EXPORT int AmcGetChannelBaseFullScale(int f, int io, int ch, double *mn, double *mx) { return AmcGetChannelFullScale(f, io, ch, mn, mx); }
AREA_FN(AmcGetChannelBestResolution(int a, int *dp), *dp = A->dp)
AREA_FN(AmcGetChannelBestRealResolution(int a, int ch, int *dp), { *dp = A->dp; })
EXPORT int AmcGetChannelResolution(int f, int io, int *dp) { if (dp) *dp = range_of(f)->dp; return 0; }
EXPORT int UserToBaseUnits(int type, int units, double user, double *base) { if (base) *base = user; return 0; }
EXPORT int BaseToUserUnits(int type, int units, double base, double *user) { if (user) *user = base; return 0; }

/* ---- sensor information (the same plausible sensor for every function type) ----------------- */
EXPORT int AmcGetSensorBrandPositiveFullScale(int f, char *s) { return put(s, "20"); }
EXPORT int AmcGetSensorBrandType(int f, char *s) { return put(s, "G"); }
EXPORT int AmcGetSensorBrandUnits(int f, char *s) { return put(s, "bar"); }
EXPORT int AmcGetSensorSerialNumber(int f, uint32_t *v) { if (v) *v = 1041000 + (uint32_t)(f & 0xFF); return 0; }
EXPORT int AmcGetSensorBooterVersion(int f, char *s) { return put(s, "DK0408 V01.00.03"); }
EXPORT int AmcGetSensorModelNumber(int f, char *s) { return put(s, "IDOS-620"); }
EXPORT int AmcGetSensorApplicationVersion(int f, char *s) { return put(s, "DK0409 V02.04.00"); }
EXPORT int AmcGetSensorType(int f, uint16_t *v) { if (v) *v = 2; return 0; }   /* E_PRESSURE_SENSOR_TYPE.Gauge */
EXPORT int AmcUpgradeSensorApplicationSoftware(int f) { return 0; }

EXPORT int AmcGetSoftwareVersion(int comp, char *s)    /* E_SOFTWARE_COMPONENT 1..7 */
{
    static const char *v[] = { "DK0000 V1.00.00", "DK0452 V1.02.00", "DK0453 V1.05.00", "DK0454 V1.08.00",
                               NULL, "DK0456 V1.10.00", "DK0457 V1.01.00", "DK0458 V1.00.00" };
    init_once(); lock();
    put(s, comp == 4 ? g_appver : comp > 0 && comp < 8 ? v[comp] : v[0]);
    unlock();
    return 0;
}
GLOBAL_FN(AmcSetApplicationVersion(const char *s), if (s) snprintf(g_appver, sizeof g_appver, "%s", s))
GLOBAL_FN(AmcSetDuciRiResponse(const char *s), if (s) snprintf(g_ri, sizeof g_ri, "%s", s))

/* ---- power ---------------------------------------------------------------------------------- */
static int batt_flag(void) { return g_nobatt ? 0x80 : (g_batt > 66 ? 1 : g_batt > 20 ? 0 : g_batt > 5 ? 2 : 4) | (g_acline && g_batt < 100 ? 8 : 0); }
static int batt_mv(void) { return 6000 + g_batt * 24; }   /* 2-cell Li-ion pack */

EXPORT void AmcGetBatteryState(int *pct, int *rechargeable, int *acline, int *flag)
{
    init_once(); lock();
    if (pct) *pct = g_batt;
    if (rechargeable) *rechargeable = 1;
    if (acline) *acline = g_acline;
    if (flag) *flag = batt_flag();
    unlock();
}

EXPORT int AmcGetStandardBatteryStatus(void *status)  /* SYSTEM_POWER_STATUS_EX2, 56 bytes */
{
    unsigned char *b = status;
    uint32_t u[9];
    if (!b) return -1;
    init_once(); lock();
    memset(b, 0, 56);
    b[0] = (unsigned char)g_acline; b[1] = (unsigned char)batt_flag(); b[2] = (unsigned char)g_batt;
    u[0] = g_batt * 216; u[1] = 21600;                  /* life time, full life time (s) */
    memcpy(b + 4, u, 8);
    b[13] = 0x80; b[14] = 255;                          /* no backup battery */
    u[0] = u[1] = 0xFFFFFFFF;
    memcpy(b + 16, u, 8);
    u[0] = batt_mv(); u[1] = (uint32_t)(g_acline ? 500 : -350); u[2] = u[1]; u[3] = 5000; u[4] = 1250; u[5] = 250; u[6] = 0;
    memcpy(b + 24, u, 28);
    b[52] = 4;                                          /* BATTERY_CHEM_LION */
    unlock();
    return 0;
}

EXPORT int AmcGetExtendedBatteryStatus(int *io, void *status)
{
    int16_t w[29];
    if (!status) return -1;
    init_once(); lock();
    int rm = 44 * g_batt, cur = g_acline ? 500 : -350;
    int16_t v[29] = { 0x0080, 0x0520, 0x0329, 0x00A0, (int16_t)g_batt, 2981, (int16_t)batt_mv(),    /* w fields */
                      (int16_t)(g_acline ? 0x0100 : 0x0001), 4400, 4400, (int16_t)rm, 4400,
                      (int16_t)(g_acline ? 65535 : rm * 60 / 350), 4400, 4400, (int16_t)rm, (int16_t)rm, 2990, 42,
                      (int16_t)g_batt, 96, 0x1A2B,
                      0, (int16_t)cur, -10, -1000, (int16_t)(cur * batt_mv() / 1000), -120, 2 };       /* i fields */
    memcpy(w, v, sizeof w);
    if (io) *io = 2 | (g_acline ? 1 : 0);      /* IS_BATT_VALID | IS_DC_VALID */
    memcpy(status, w, sizeof w);
    unlock();
    return 0;
}
EXPORT int AmcGetBatteryVolts(int *mv, int *rechargeable) { init_once(); if (mv) *mv = batt_mv(); if (rechargeable) *rechargeable = 1; return 0; }
EXPORT void AmcTestBatterySha1(int *result) { if (result) *result = 1; }
GLOBAL_FN(AmcSuppressPowerDown(int s), g_suppress = s)
GLOBAL_FN(AmcSetUSBMode(int mode, int makeDefault, int forced), { g_usb_mode = mode; })

/* ---- instrument identity, backlight, time --------------------------------------------------- */
GLOBAL_FN(AmcSetSerialNumber(int v), g_serial = v)
GLOBAL_FN(AmcSetAssemblyId(int v), g_assy = v)
GLOBAL_FN(AmcSetAreaOfUse(int v), g_area_of_use = v)
GLOBAL_FN(AmcGetBacklight(int *pct), if (pct) *pct = g_backlight)
GLOBAL_FN(AmcSetBacklight(int pct), g_backlight = (int)clampd(pct, 0, 100))

typedef struct { uint16_t wYear, wMonth, wDayOfWeek, wDay, wHour, wMinute, wSecond, wMilliseconds; } SYSTEMTIME;

/* the instrument's clock keeps running while the program is off: its offset from the system clock is kept
 * in $HOME/.AmcClock (the sandbox's private HOME), read at the first GetTimeAndDate */
static void clock_file(char *path, size_t n) { const char *h = getenv("HOME"); snprintf(path, n, "%s/.AmcClock", h ? h : "/tmp"); }

EXPORT uint32_t GetTimeAndDate(SYSTEMTIME *st)
{
    static int loaded;
    struct timespec ts;
    struct tm tm;
    if (!st) return 0;
    if (!loaded) { char p[512]; FILE *f; loaded = 1; clock_file(p, sizeof p); if ((f = fopen(p, "r"))) { if (fscanf(f, "%lf", &g_time_delta) != 1) g_time_delta = 0; fclose(f); } }
    clock_gettime(CLOCK_REALTIME, &ts);
    time_t t = ts.tv_sec + (time_t)g_time_delta;
    localtime_r(&t, &tm);
    *st = (SYSTEMTIME){ tm.tm_year + 1900, tm.tm_mon + 1, tm.tm_wday, tm.tm_mday, tm.tm_hour, tm.tm_min, tm.tm_sec, ts.tv_nsec / 1000000 };
    return 1;
}
EXPORT uint32_t SetTimeAndDate(SYSTEMTIME *st)     /* kept as an offset from the system clock */
{
    struct tm tm = { 0 };
    if (!st) return 0;
    tm.tm_year = st->wYear - 1900; tm.tm_mon = st->wMonth - 1; tm.tm_mday = st->wDay;
    tm.tm_hour = st->wHour; tm.tm_min = st->wMinute; tm.tm_sec = st->wSecond; tm.tm_isdst = -1;
    time_t t = mktime(&tm);
    if (t == (time_t)-1) return 0;
    g_time_delta = (double)(t - time(NULL));
    { char p[512]; FILE *f; clock_file(p, sizeof p); if ((f = fopen(p, "w"))) { fprintf(f, "%.0f\n", g_time_delta); fclose(f); } }
    return 1;
}

/* ---- calibration ---------------------------------------------------------------------------- */
static void date_st(DATE d, SYSTEMTIME *st) { memset(st, 0, sizeof *st); st->wYear = d.y; st->wMonth = d.m; st->wDay = d.d; }
GLOBAL_FN(AmcGetCalDueData(int *d, int *m, int *y), { *d = g_cal_due.d; *m = g_cal_due.m; *y = g_cal_due.y; })
GLOBAL_FN(AmcSetCalDueData(int d, int m, int y), g_cal_due = (DATE){ d, m, y })
GLOBAL_FN(AmcGetLastCalData(int *d, int *m, int *y), { *d = g_last_cal.d; *m = g_last_cal.m; *y = g_last_cal.y; })
GLOBAL_FN(AmcSetLastCalData(int d, int m, int y), g_last_cal = (DATE){ d, m, y })
GLOBAL_FN(AmcGetSensorCalDate(int f, int dir, int calType, SYSTEMTIME *st), { if (st) date_st(g_last_cal, st); })
#define CAL_FILE "/NANDFlash/AMC/CFiles/AmcData.Cal"   /* \NANDFlash\AMC\CFiles\AmcData.Cal, the engine's cal data */

static void cal_load(void)                    /* one line per calibrated area, as cal_save writes it */
{
    char line[1024];
    FILE *f = fopen(CAL_FILE, "r");
    if (!f) return;
    while (fgets(line, sizeof line, f)) {
        CALDATA c = { 0 };
        int a, n = 0, k = 0;
        char *p = line;
        if (sscanf(p, "%d %d %d %d %d %d %d %d%n", &a, &c.func, &c.dir, &c.range, &c.date.d, &c.date.m, &c.date.y, &c.n, &n) < 8 ||
            (unsigned)a >= NAREAS || c.n < 0 || c.n > 8) continue;
        for (p += n; k < c.n && sscanf(p, "%lf %lf%n", &c.applied[k], &c.measured[k], &n) == 2; k++) p += n;
        if (k == c.n) g_cal[a] = c;
    }
    fclose(f);
}

static int cal_save(void)                     /* g_lock held */
{
    FILE *f = fopen(CAL_FILE, "w");
    if (!f) return -1;
    fprintf(f, "# area function direction range day month year points, then applied measured for each point\n");
    for (int a = 0; a < NAREAS; a++) {
        CALDATA *c = &g_cal[a];
        if (!c->n) continue;
        fprintf(f, "%d %d %d %d %d %d %d %d", a, c->func, c->dir, c->range, c->date.d, c->date.m, c->date.y, c->n);
        for (int k = 0; k < c->n; k++) fprintf(f, " %.9g %.9g", c->applied[k], c->measured[k]);
        fprintf(f, "\n");
    }
    return fclose(f);
}

static int cal_ranges(int f) { return f > 0 ? 1 : 0; }   /* one cal range (the full scale) per function */
EXPORT int AmcGetNumCalRanges(int a, int f, int dir) { return (unsigned)a < NAREAS ? cal_ranges(f) : 0; }
AREA_FN(AmcGetCalRange(int a, int f, int dir, int range, double *mn, double *mx), {
    if (range < 0 || range >= cal_ranges(f)) { unlock(); return -1; }
    AmcGetChannelFullScale(f, dir, 0, mn, mx); })
AREA_FN(AmcSetCalMode(int a, int calType, int range), {     /* for the function and direction running in a */
    if (range < 0 || range >= cal_ranges(A->func)) { unlock(); return -1; }
    g_calmode = 1; g_cal_area = a; g_cal_type = calType; g_cal_range = range; g_cal_set = g_cal_sampled = 0; })
EXPORT int AmcGetCalMode(void) { return g_calmode; }
GLOBAL_FN(AmcEndCalMode(void), { g_calmode = 0; g_cal_set = g_cal_sampled = 0; })   /* not accepted: cal data stays */
GLOBAL_FN(AmcSetCalpoint(int pt, double v), if (pt >= 0 && pt < 8) { g_calpoint[pt] = v; g_cal_pt = pt; g_cal_set |= 1 << pt; g_cal_sampled &= ~(1 << pt); })
GLOBAL_FN(AmcStartCalSampling(void), {    /* measures the value applied at the point: it plus a little noise */
    if (!g_calmode || !(g_cal_set & 1 << g_cal_pt)) { unlock(); return -1; }
    AREA *A = &g_area[g_cal_area];
    g_rand = g_rand * 1103515245u + 12345u;
    g_calsample[g_cal_pt] = g_calpoint[g_cal_pt] + (A->hi - A->lo) * 2e-4 * ((g_rand >> 16 & 0x7FFF) / 16383.5 - 1);
    g_cal_sampled |= 1 << g_cal_pt;
    send(M_CAL_DONE, g_cal_area, 0, 1000); })
GLOBAL_FN(AmcAcceptCal(void), {           /* the sampled points become the area's cal data, kept in CAL_FILE */
    AREA *A = &g_area[g_cal_area];
    CALDATA c = { A->func, A->dir, g_cal_range, 0 }, old = g_cal[g_cal_area];
    if (!g_calmode || __builtin_popcount(g_cal_set) < 2 || g_cal_sampled != g_cal_set) { unlock(); return -1; }
    for (int pt = 0; pt < 8; pt++)
        if (g_cal_set & 1 << pt) { c.applied[c.n] = g_calpoint[pt]; c.measured[c.n++] = g_calsample[pt]; }
    time_t t = time(NULL);
    c.date = g_last_cal = date_from(t);
    g_cal_due = date_from(t + 365 * 86400);
    g_cal[g_cal_area] = c;
    if (cal_save()) { g_cal[g_cal_area] = old; unlock(); return -1; } })
GLOBAL_FN(AmcQueryNumCalPoints(int *mn, int *mx), { *mn = 2; *mx = g_cal_area >= 2 && g_cal_area <= 4 ? 5 : 2; })
GLOBAL_FN(AmcTranslateCalData(void), {})

/* ---- DUCI / remote -------------------------------------------------------------------------- */
GLOBAL_FN(AmcGetDuciString(char *s), put(s, g_duci))
GLOBAL_FN(AmcGetTestMessage(int *secs, char *s), { if (secs) *secs = g_test_secs; put(s, g_testmsg); })
AREA_FN(AmcGetCaption(int a, char *s), put(s, A->caption))
EXPORT int ExecuteCommand(const char *cmd) { return 0; }
EXPORT int QueryReadyForCommand(void) { return 1; }
/* DUCI responses go out on the serial port: here they are kept (the last 64 KiB) for AmcStubTransmitted and
 * echoed to stderr. DFuncs passes a byte[] with no length and no terminator; Mono passes a byte[] as the
 * address of its first element, with the element count in the 32-bit word 8 bytes before it (MonoArray's
 * max_length, after a NULL bounds pointer): read there, else up to a NUL. */
static char g_tx[65536];
static size_t g_txlen;
EXPORT int TransmitResponse(const char *s)
{
    if (!s) return -1;
    const void *bounds;
    uint32_t n;
    memcpy(&bounds, s - 16, sizeof bounds);
    memcpy(&n, s - 8, sizeof n);
    size_t len = (!bounds && n <= 1 << 20) ? n : strnlen(s, 4096);
    lock();
    if (len > sizeof g_tx - 1) len = sizeof g_tx - 1;
    if (g_txlen + len > sizeof g_tx - 1) g_txlen = 0;
    memcpy(g_tx + g_txlen, s, len);
    g_txlen += len;
    g_tx[g_txlen] = 0;
    unlock();
    fprintf(stderr, "AmcFunction TransmitResponse: %.*s\n", (int)len, s);
    return 0;
}
/* What TransmitResponse sent since the last call (NUL-terminated, cut to size); returns its length. */
EXPORT int AmcStubTransmitted(char *dst, int size)
{
    lock();
    int n = (int)g_txlen;
    if (dst && size > 0) { if (n > size - 1) n = size - 1; memcpy(dst, g_tx, n); dst[n] = 0; }
    g_txlen = 0;
    unlock();
    return n;
}
EXPORT int AmcLockTransmission(void) { return 0; }
EXPORT int AmcUnlockTransmission(void) { return 0; }
