/*
 * Stand-in for the PCI3300 pressure-measurement board and its driver PCI3300.dll, which are not on
 * this machine. Built into libPCI3300.so, which Mono loads for [DllImport("PCI3300.dll")]. It
 * exports only the functions that class PCI3300 calls and computes every answer from inputs set
 * in the environment, read at each call:
 *   PCI3300_BOARDS          number of boards (default 1)
 *   PCI3300_MODULES         modules on each board (default 2)
 *   PCI3300_CHANNELS        input voltages in volts separated by spaces; value k is the input of
 *                           module k/2, channel k%2 (a channel with no value reads 0 V)
 *   PCI3300_DIGITAL_INPUTS  the 4 digital inputs as a number 0 to 15 (default 0)
 * Functions return 0 on success and a negative code on failure; pc_PCI3300_GetLastError gives the
 * text of the last failure. The board has no trigger line: a trigger mode starts a scan at once.
 */
#include <errno.h>
#include <pthread.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <time.h>

#define MAX_BOARDS 256
#define MAX_MODULES 32

typedef void (*routine_t)(void *handle, unsigned char overflow, uint32_t source, uint32_t mask,
                          void *args, uint32_t argsSize);

struct scan
{
    struct board *board;
    int running;
    int joinable;
    pthread_t thread;
    unsigned char module;
    uint32_t period_ms;
    int continuous;
};

struct board
{
    int opened;
    routine_t routine;
    unsigned char outputs;
    int output_memory;
    struct scan scans[MAX_MODULES];
};

static struct board boards[MAX_BOARDS];
static pthread_mutex_t lock = PTHREAD_MUTEX_INITIALIZER;
static pthread_cond_t stopped = PTHREAD_COND_INITIALIZER;
static char last_error[256] = "";

static short fail(short code, const char *text)
{
    snprintf(last_error, sizeof(last_error), "%s", text);
    return code;
}

static long env_number(const char *name, long fallback)
{
    const char *text = getenv(name);
    return (text != NULL && *text != '\0') ? strtol(text, NULL, 10) : fallback;
}

static long board_count(void)
{
    long count = env_number("PCI3300_BOARDS", 1);
    return count < 0 ? 0 : (count > MAX_BOARDS - 1 ? MAX_BOARDS - 1 : count);
}

static uint32_t module_count(void)
{
    long count = env_number("PCI3300_MODULES", 2);
    return count < 0 ? 0 : (count > MAX_MODULES ? MAX_MODULES : (uint32_t)count);
}

static double channel_input(unsigned char module, unsigned char channel)
{
    const char *text = getenv("PCI3300_CHANNELS");
    char *end;
    double value = 0.0;
    int k;

    for (k = 0; text != NULL && k <= module * 2 + channel; k++)
    {
        value = strtod(text, &end);
        if (end == text)
        {
            return 0.0;
        }
        text = end;
    }
    return value;
}

static struct board *open_board(void *handle)
{
    struct board *board = handle;
    if (board < boards || board >= boards + MAX_BOARDS || board->opened == 0)
    {
        return NULL;
    }
    return board;
}

#define CHECK_BOARD(handle, board) \
    struct board *board = open_board(handle); \
    if (board == NULL) return fail(-1, "Unknown or closed handle")

static short check_module(unsigned char module)
{
    return module < module_count() ? 0 : fail(-3, "Module index out of range");
}

static short check_rate(uint32_t convertingTime)
{
    if (convertingTime == 20 || convertingTime == 40 || convertingTime == 80 || convertingTime == 160)
    {
        return 0;
    }
    return fail(-7, "Converting time must be 20, 40, 80 or 160 Hz");
}

static void sleep_ms(uint32_t ms)
{
    struct timespec time = { ms / 1000, (long)(ms % 1000) * 1000000L };
    while (nanosleep(&time, &time) != 0 && errno == EINTR)
    {
    }
}

/* Keeps bit channel of the whole read into value, when that read succeeded. */
static short one_bit(short error, unsigned char channel, unsigned char *value)
{
    if (error == 0)
    {
        *value = (unsigned char)((*value >> channel) & 1);
    }
    return error;
}

short i_PCI3300_GetNumberOfBoards(unsigned char *pb_NbrOfBoards)
{
    *pb_NbrOfBoards = (unsigned char)board_count();
    return 0;
}

short i_PCI3300_OpenBoardViaIndex(unsigned char b_BoardIndex, void **ph_DeviceHandle)
{
    if (b_BoardIndex >= board_count())
    {
        *ph_DeviceHandle = NULL;
        return fail(-2, "Board index out of range");
    }
    pthread_mutex_lock(&lock);
    boards[b_BoardIndex].opened++;
    pthread_mutex_unlock(&lock);
    *ph_DeviceHandle = &boards[b_BoardIndex];
    return 0;
}

/* Each open counts; the board is closed when every handle given out has been closed. */
short i_PCI3300_CloseBoard(void *h_DeviceHandle)
{
    CHECK_BOARD(h_DeviceHandle, board);
    pthread_mutex_lock(&lock);
    board->opened--;
    pthread_mutex_unlock(&lock);
    return 0;
}

const char *pc_PCI3300_GetLastError(void *h_DeviceHandle)
{
    (void)h_DeviceHandle;
    return last_error;
}

short i_PCI3300_GetNumberOfModules(void *deviceHandle, uint32_t *numberOfModules)
{
    CHECK_BOARD(deviceHandle, board);
    *numberOfModules = module_count();
    return 0;
}

short i_PCI3300_SetBoardIntRoutine(void *h_DeviceHandle, routine_t interruptFunction)
{
    CHECK_BOARD(h_DeviceHandle, board);
    pthread_mutex_lock(&lock);
    board->routine = interruptFunction;
    pthread_mutex_unlock(&lock);
    return 0;
}

short i_PCI3300_ResetBoardIntRoutine(void *h_DeviceHandle)
{
    return i_PCI3300_SetBoardIntRoutine(h_DeviceHandle, NULL);
}

short i_PCI3300_ConvertAnalogToPressure(double analogValue, double sensorOffset, double sensorSensibility, double *pressureValue)
{
    if (sensorSensibility == 0.0)
    {
        return fail(-8, "Sensor sensibility cannot be 0");
    }
    *pressureValue = (analogValue * 1000.0 - sensorOffset) / sensorSensibility;
    return 0;
}

short i_PCI3300_InitPressureChannel(void *deviceHandle, unsigned char channel)
{
    CHECK_BOARD(deviceHandle, board);
    return channel <= 1 ? 0 : fail(-4, "Channel must be 0 or 1");
}

short i_PCI3300_Read1PressureChannel(void *deviceHandle, unsigned char moduleIndex, unsigned char channelMask, unsigned char gain, uint32_t dataFormat, double offsetVoltage, double sensorSensibility, uint32_t convertingTime, unsigned char interrupt, double *channelValue)
{
    short error;
    double value;
    routine_t routine;
    CHECK_BOARD(deviceHandle, board);

    if ((error = check_module(moduleIndex)) != 0 || (error = i_PCI3300_InitPressureChannel(deviceHandle, channelMask)) != 0
        || (error = check_rate(convertingTime)) != 0)
    {
        return error;
    }
    if (gain > 7)
    {
        return fail(-5, "Gain index must be 0 to 7");
    }
    if (dataFormat > 1)
    {
        return fail(-6, "Data format must be 0 (volts) or 1 (pressure)");
    }

    sleep_ms(1000 / convertingTime);
    value = channel_input(moduleIndex, channelMask);
    if (dataFormat == 1 && (error = i_PCI3300_ConvertAnalogToPressure(value, offsetVoltage, sensorSensibility, &value)) != 0)
    {
        return error;
    }
    *channelValue = value;

    pthread_mutex_lock(&lock);
    routine = board->routine;
    pthread_mutex_unlock(&lock);
    if (interrupt == 1 && routine != NULL)
    {
        routine(deviceHandle, 0, 1, 1u << moduleIndex, &value, 1);
    }
    return 0;
}

/* Waits one scan period at a time while the module scans, and hands both channels to the routine. */
static void *scan_thread(void *argument)
{
    struct scan *scan = argument;
    struct board *board = scan->board;
    struct timespec deadline;
    double values[2];
    routine_t routine;

    pthread_mutex_lock(&lock);
    while (scan->running)
    {
        clock_gettime(CLOCK_REALTIME, &deadline);
        deadline.tv_sec += scan->period_ms / 1000;
        deadline.tv_nsec += (long)(scan->period_ms % 1000) * 1000000L;
        if (deadline.tv_nsec >= 1000000000L)
        {
            deadline.tv_sec++;
            deadline.tv_nsec -= 1000000000L;
        }
        while (scan->running && pthread_cond_timedwait(&stopped, &lock, &deadline) != ETIMEDOUT)
        {
        }
        if (!scan->running)
        {
            break;
        }
        values[0] = channel_input(scan->module, 0);
        values[1] = channel_input(scan->module, 1);
        routine = board->routine;
        pthread_mutex_unlock(&lock);
        if (routine != NULL)
        {
            routine(board, 0, 1u << 1, 1u << scan->module, values, 2);
        }
        pthread_mutex_lock(&lock);
        scan->running = scan->running && scan->continuous;
    }
    pthread_mutex_unlock(&lock);
    return NULL;
}

/* Stops the scan and, unless called from the scan's own routine, waits for its thread to end. */
static void stop_scan(struct scan *scan)
{
    pthread_mutex_lock(&lock);
    scan->running = 0;
    pthread_cond_broadcast(&stopped);
    if (scan->joinable && !pthread_equal(scan->thread, pthread_self()))
    {
        scan->joinable = 0;
        pthread_mutex_unlock(&lock);
        pthread_join(scan->thread, NULL);
        return;
    }
    pthread_mutex_unlock(&lock);
}

short i_PCI3300_InitAndStartScanModuleAcquisition(void *deviceHandle, unsigned char moduleIndex, uint32_t convertingTime, unsigned char delayMode, uint16_t delayTime, uint16_t delayUnit, unsigned char acquisitionMode, unsigned char extTriggerMode)
{
    short error;
    struct scan *scan;
    CHECK_BOARD(deviceHandle, board);

    if ((error = check_module(moduleIndex)) != 0 || (error = check_rate(convertingTime)) != 0)
    {
        return error;
    }
    if (delayMode > 1 || delayUnit > 1 || acquisitionMode > 1 || extTriggerMode > 3)
    {
        return fail(-10, "Delay mode, delay unit, acquisition mode or trigger mode out of range");
    }
    scan = &board->scans[moduleIndex];
    pthread_mutex_lock(&lock);
    if (scan->running)
    {
        pthread_mutex_unlock(&lock);
        return fail(-9, "Module is already scanning");
    }
    pthread_mutex_unlock(&lock);
    stop_scan(scan);

    scan->board = board;
    scan->module = moduleIndex;
    scan->continuous = acquisitionMode;
    scan->period_ms = 2000 / convertingTime + (delayMode ? delayTime * (delayUnit ? 1000u : 1u) : 0);
    scan->running = 1;
    scan->joinable = 1;
    if (pthread_create(&scan->thread, NULL, scan_thread, scan) != 0)
    {
        scan->running = scan->joinable = 0;
        return fail(-11, "Scan thread could not be started");
    }
    return 0;
}

short i_PCI3300_StopScanModuleAcquisition(void *deviceHandle, unsigned char moduleIndex)
{
    short error;
    CHECK_BOARD(deviceHandle, board);
    if ((error = check_module(moduleIndex)) != 0)
    {
        return error;
    }
    stop_scan(&board->scans[moduleIndex]);
    return 0;
}

short i_PCI3300_GetModuleAcquisitionStatus(void *deviceHandle, unsigned char moduleIndex, uint32_t *status)
{
    short error;
    CHECK_BOARD(deviceHandle, board);
    if ((error = check_module(moduleIndex)) != 0)
    {
        return error;
    }
    pthread_mutex_lock(&lock);
    *status = board->scans[moduleIndex].running ? 1 : 0;
    pthread_mutex_unlock(&lock);
    return 0;
}

short i_PCI3300_Read4DigitalInputs(void *deviceHandle, unsigned char *value)
{
    CHECK_BOARD(deviceHandle, board);
    *value = (unsigned char)(env_number("PCI3300_DIGITAL_INPUTS", 0) & 15);
    return 0;
}

short i_PCI3300_Read1DigitalInput(void *deviceHandle, unsigned char channel, unsigned char *value)
{
    return one_bit(channel > 3 ? fail(-4, "Digital input channel must be 0 to 3") : i_PCI3300_Read4DigitalInputs(deviceHandle, value), channel, value);
}

/* With the output memory off, outputs switched on replace those that were on; with it on, they add. */
short i_PCI3300_Set3DigitalOutputsOn(void *deviceHandle, unsigned char mask)
{
    CHECK_BOARD(deviceHandle, board);
    if (mask > 7)
    {
        return fail(-4, "Digital output mask must be 0 to 7");
    }
    board->outputs = board->output_memory ? (unsigned char)(board->outputs | mask) : mask;
    return 0;
}

short i_PCI3300_Set3DigitalOutputsOff(void *deviceHandle, unsigned char mask)
{
    CHECK_BOARD(deviceHandle, board);
    if (mask > 7)
    {
        return fail(-4, "Digital output mask must be 0 to 7");
    }
    if (!board->output_memory)
    {
        return fail(-12, "Outputs can only be switched off with the output memory on");
    }
    board->outputs = (unsigned char)(board->outputs & ~mask);
    return 0;
}

short i_PCI3300_Set1DigitalOutputOn(void *deviceHandle, unsigned char channel)
{
    return channel > 2 ? fail(-4, "Digital output channel must be 0 to 2") : i_PCI3300_Set3DigitalOutputsOn(deviceHandle, (unsigned char)(1 << channel));
}

short i_PCI3300_Set1DigitalOutputOff(void *deviceHandle, unsigned char channel)
{
    return channel > 2 ? fail(-4, "Digital output channel must be 0 to 2") : i_PCI3300_Set3DigitalOutputsOff(deviceHandle, (unsigned char)(1 << channel));
}

short i_PCI3300_SetDigitalOutputMemoryOn(void *deviceHandle)
{
    CHECK_BOARD(deviceHandle, board);
    board->output_memory = 1;
    return 0;
}

short i_PCI3300_SetDigitalOutputMemoryOff(void *deviceHandle)
{
    CHECK_BOARD(deviceHandle, board);
    board->output_memory = 0;
    return 0;
}

short i_PCI3300_Get3DigitalOutputsStatus(void *deviceHandle, unsigned char *outputsStatus)
{
    CHECK_BOARD(deviceHandle, board);
    *outputsStatus = board->outputs;
    return 0;
}

short i_PCI3300_Get1DigitalOutputStatus(void *deviceHandle, unsigned char channel, unsigned char *outputsStatus)
{
    return one_bit(channel > 2 ? fail(-4, "Digital output channel must be 0 to 2") : i_PCI3300_Get3DigitalOutputsStatus(deviceHandle, outputsStatus), channel, outputsStatus);
}
